/*
 * A hit object that bullets destroy unless the NoFuelCrash shop item is on. It reactivates on
 * every level reset and remembers whether it is inside the view area, so that reset can restore
 * the matching enabled state.
 */
using UnityEngine;

public class Fuel : HitObject
{
	private GameObject _gameObject;
	private bool _isInViewArea;

	protected override void Awake()
	{
		base.Awake();
		_gameObject =this.gameObject;
	}
	
	public override void onGameState(GameState state)
	{
		base.onGameState(state);
		switch (state)
		{
		case GameState.WaitForReset:
			// The object may have been hidden while still in view, so enabled is restored from the
			// remembered view-area flag before it is shown again.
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
        if (!ShopManager.Instance.IsItemEnabled(ShopItems.NoFuelCrash))
        {
            base.OnBulletHit();
            GameScene.Instance.CrashPool.Ready(_transform.position, Quaternion.identity, CoreManager.Vector3One);
            // Clearing the flag means the next reset leaves the fuel disabled until it re-enters
            // the view area.
            _isInViewArea = false;
            _gameObject.SetActive(false);
            return !ShopManager.Instance.IsItemEnabled(ShopItems.MultiCrash);
        }
        return false;
	}
	
	public override void OnFighterHit()
	{
	}

	protected override void OnTouch(Collider2D collider2D)
    {
        base.OnBulletHit();
        // A touch kill also passes the collider to the fighter's bullet-hit check before the fuel
        // is removed.
        GameScene.Instance.MyFighter.CheckBulletHitCollider(collider2D);
        GameScene.Instance.CrashPool.Ready(_transform.position, Quaternion.identity, CoreManager.Vector3One);
        _isInViewArea = false;
        _gameObject.SetActive(false);
    }
	
}
