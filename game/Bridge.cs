/*
 * A hit object that, when shot, flown into or touch-killed, spawns two crash effects at fixed
 * offsets below it, starts asynchronous map loading, saves the current score as the last score and
 * deactivates itself. It is enabled only while its trigger overlaps the view area.
 */
using UnityEngine;

public class Bridge : HitObject
{
    private Vector3 _leftCrashPos, _rightCrashPos;

    protected override void Awake()
    {
        base.Awake();
        // Both crash points are computed once from the starting position, so moving the bridge
        // afterwards does not move them.
        _leftCrashPos = _transform.position + new Vector3(-51.2f, -3283.2f);
        _rightCrashPos = _transform.position + new Vector3(51.2f, -3283.2f);             
    }

    void OnTriggerEnter2D(Collider2D c)
    {
        if (!c)
        {
            return;
        }
        if (c.CompareTag(GameScene.Instance.ViewAreaTag))
        {
            enabled = true;
        }
    }

    void OnTriggerExit2D(Collider2D c)
    {
        if (c.CompareTag(GameScene.Instance.ViewAreaTag))
        {
            enabled = false;
        }
    }

    public override bool OnBulletHit()
    {
        base.OnBulletHit();
        crash();
        // The return value is false only when the MultiCrash shop item is on.
        return !ShopManager.Instance.IsItemEnabled(ShopItems.MultiCrash);
    }

    public override void OnFighterHit()
    {
        GameScene.Instance.Score += Score;
        crash();
    }

    private void crash()
    {
        GameScene.Instance.CrashPool.Ready(_leftCrashPos, Quaternion.identity, CoreManager.Vector3One);
        GameScene.Instance.CrashPool.Ready(_rightCrashPos, Quaternion.identity, CoreManager.Vector3One);
        MapManager.Instance.LoadAsyncMaps();
        GameScene.Instance.LastScore = GameScene.Instance.Score;
        gameObject.SetActive(false);
    }

    protected override void OnTouch(Collider2D collider2D)
    {
        base.OnBulletHit();
        crash();
    }
}
