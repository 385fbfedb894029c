/*
 * A hit object that can be destroyed only while the HouseTreeCrash shop item is on; otherwise
 * bullet, fighter and touch hits add no score and leave it in place. On each reset it reactivates,
 * with enabled restored from whether it was inside the view area.
 */
using UnityEngine;

public class HouseTree : HitObject
{
    private bool _isInViewArea;

	protected GameObject _gameObject;

    protected override void Awake()
    {
        base.Awake();
        _gameObject = gameObject;
    }

    public override void onGameState(GameState state)
    {
        base.onGameState(state);
		
        switch (state)
        {
            case GameState.WaitForReset:
                enabled = _isInViewArea;
                _gameObject.SetActive(true);
                break;
        }
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag(GameScene.Instance.ViewAreaTag))
        {
            _isInViewArea = enabled = true;
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (c.CompareTag(GameScene.Instance.ViewAreaTag))
        {
            _isInViewArea = enabled = false;
        }
    }

    public override bool OnBulletHit()
    {
        if (ShopManager.Instance.IsItemEnabled(ShopItems.HouseTreeCrash))
        {
            base.OnBulletHit();
            crash();
            return !ShopManager.Instance.IsItemEnabled(ShopItems.MultiCrash);
        }
        // Without the item this still returns true, the value the base method returns, but no
        // score is added.
        return true;
    }

    public override void OnFighterHit()
    {
        if (ShopManager.Instance.IsItemEnabled(ShopItems.HouseTreeCrash))
        {
            GameScene.Instance.Score += Score;
            crash();
        }
    }

    private void crash()
    {
        // Clearing the flag means the next reset leaves it disabled until it re-enters the view
        // area.
        _isInViewArea = false;
        GameScene.Instance.CrashPool.Ready(_transform.position, _transform.rotation, CoreManager.Vector3One);
        _gameObject.SetActive(false);
    }

    protected override void OnTouch(Collider2D collider2D)
    {
        if (ShopManager.Instance.IsItemEnabled(ShopItems.HouseTreeCrash))
        {
            base.OnBulletHit();
            crash();
        }
    }
}
