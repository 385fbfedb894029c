/*
 * Base for objects that can be shot, flown into or touch-killed. A bullet hit adds the object's
 * Score to the game and plays a sound. Clicks or touches on its own collider go to the subclass
 * OnTouch, but only when the TouchKill shop item is on and the object is enabled.
 */
using UnityEngine;

public abstract class HitObject : PauseableObject
{
	public int Score;
	protected Transform _transform;
    private Collider2D _collider2D;
    
    protected abstract void OnTouch(Collider2D collider2D);
	public abstract void OnFighterHit();

    protected virtual void Awake()
    {
        _transform = transform;
        _collider2D = collider2D;
    }

    protected override void Start()
    {
        base.Start();
        InputManager.Instance.OnMouseOrTouchEvent += OnMouseOrTouchEvent;
        // Starts disabled; subclasses enable it from view-area triggers, and the touch handler
        // ignores disabled objects.
        enabled = false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        InputManager.Instance.OnMouseOrTouchEvent -= OnMouseOrTouchEvent;
    }

    public virtual bool OnBulletHit()
    {
        GameScene.Instance.Score += Score;
        AudioManager.Instance.PlaySFX(3, 1f);
        return true;
    }

    private void OnMouseOrTouchEvent(Collider2D collider2D, MouseOrTouchEvent mouseOrTouchEvent)
    {
        if (ShopManager.Instance.IsItemEnabled(ShopItems.TouchKill))
        {
            if (enabled){
                if (collider2D == _collider2D){
                    if (mouseOrTouchEvent.type == MouseOrTouchType.Click || mouseOrTouchEvent.type == MouseOrTouchType.Touch)
                    {
                        // A touch kill during WaitForReset also starts the game.
                        if (CoreManager.Instance.CurrentState == GameState.WaitForReset)
                        {
                            CoreManager.Instance.SetState(GameState.Game);
                        }
                        OnTouch(collider2D);
                    }
                }
            }
        } 
    }
}
