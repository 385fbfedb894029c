/*
 * An enemy that stays at its placed position, moves sideways once in view, turns at walls and
 * crashes when hit. Entering the view area enables it and schedules a start after a random delay
 * through WaitManager. Each schedule carries a new token, so only the latest one starts movement.
 * The Loading state restores position and facing and stops movement, and Playing schedules a start
 * for ships already in view. A crash spawns an effect from the scene's pool and deactivates the
 * object until the next Loading.
 */
using UnityEngine;

public class ShipHeli : HitObject
{

    							public float Speed;
                                public Vector3 CrashScale;

                                /// <summary>
                                /// Token for scheduled starts. Raising it makes any earlier pending
                                /// start void.
                                /// </summary>
                                private int _startMoveCount;
                                private bool _isRight;
                                private bool _isRightOnStart;
    							private bool _isMoving;
                                private bool _isInViewArea;
                                private Vector3 _resetPos;
                                private Quaternion _leftDirRotation;
                                private Quaternion _rightDirRotation;

                                private Animation2D _animation2D;
                                protected GameObject _gameObject;
		
    /************************************************/
    protected override void Awake()
	{
		base.Awake();
        _gameObject = gameObject;
		_resetPos = _transform.localPosition;
		_animation2D = GetComponent<Animation2D>();
		// Facing is read from the placed rotation: y rotation 0 means right, anything else means
		// left.
		_isRight = _isRightOnStart = _transform.localRotation.eulerAngles.y == 0.0f;
		_leftDirRotation = Quaternion.Euler(new Vector3(0, 180, 0));
		_rightDirRotation = Quaternion.Euler(new Vector3(0, 0, 0));
	}
    /************************************************/
    protected virtual void Update()
	{
		if (_isMoving){
			// Translate works in local space, so the 180-degree y rotation of the left facing
			// reverses travel with the same positive Speed.
			_transform.Translate(Speed * Time.deltaTime, 0, 0);
        }

	}
	/************************************************/
	public override void onGameState(GameState state) 
	{	
		base.onGameState(state);
        switch (state) {
            case GameState.Playing:
                // Ships with zero or negative Speed never get a start scheduled.
                if (Speed > 0.0f && _isInViewArea) {
                    WaitManager.Instance.Wait(Random.Range(0.0f, GameScene.Instance.MaxEnemyMoveDelay),
                                              startMove, ++_startMoveCount);
                }
                break;
            case GameState.Loading:
                _transform.localPosition = _resetPos;
                setDir(_isRightOnStart);
        		_isMoving = false;
                // Turns off Update for ships outside the view, and the view trigger turns it back
                // on.
                enabled = _isInViewArea;
                // Brings back a ship that was deactivated by a crash in the previous run.
                _gameObject.SetActive(true);
                break;
        }
	}
	/************************************************/
	private void startMove(int count)
	{	
        // Ignores stale callbacks whose count no longer matches after a newer schedule, and
        // callbacks that arrive while the ship is disabled, such as after leaving view.
        if (_startMoveCount == count && enabled) {
            _isMoving = true;
        }
    }
	/************************************************/
	private void OnTriggerEnter2D(Collider2D c)
	{	
        if (!c) return;
		if (c.CompareTag(GameScene.Instance.ViewAreaTag)) {
            if (_animation2D){
                _animation2D.Play();
            }
            enabled = _isInViewArea = true;
			// During Loading no start is scheduled here, since the Playing state schedules one for
			// ships in view.
			if (CoreManager.Instance.CurrentState != GameState.Loading && Speed > 0.0f) {
				WaitManager.Instance.Wait(Random.Range(0.0f, GameScene.Instance.MaxEnemyMoveDelay),
    	        startMove, ++_startMoveCount);
			}
        }
        else if (c.CompareTag(GameScene.Instance.WallTag)) {
            // Each wall contact flips the facing.
            setDir(!_isRight);
        }
    }
    /************************************************/
    private void OnTriggerExit2D(Collider2D c)
    {
        if (c.CompareTag(GameScene.Instance.ViewAreaTag)) {
            if (_animation2D){
                _animation2D.Stop();
            }
            // Turning off Update leaves the ship still where it is until it comes back into view.
            _isInViewArea = enabled = false;
        }
    }
    /************************************************/
	private void setDir(bool right)
	{	
        // Writes the rotation only when the facing actually changes.
        if (_isRight == right) return;
        _isRight = right;
        _transform.localRotation = right ? _rightDirRotation : _leftDirRotation;
    }
	/************************************************/
    public override bool OnBulletHit()
    {
        base.OnBulletHit();
        crash();
        // Returns false when the MultiCrash shop item is enabled and true otherwise.
        return !ShopManager.Instance.IsItemEnabled(ShopItems.MultiCrash);
    }
    /************************************************/
    public override void OnFighterHit()
    {
        // Contact with the fighter adds Score here directly and does not go through
        // base.OnBulletHit.
        GameScene.Instance.Score += Score;
        crash();
    }
    /************************************************/
    private void crash()
    {
    	if (_animation2D){
            _animation2D.Stop();
    	}
        // Cleared so a later Playing state schedules no start for a ship that has crashed.
        _isInViewArea = false;
        GameScene.Instance.CrashPool.Ready(_transform.position, 
                                           _transform.rotation, CrashScale);
        _gameObject.SetActive(false);
    }
    /************************************************/
    protected override void OnTouch(Collider2D collider2D)
    {
		// A touch is handled like a bullet hit, with the base handling and then a crash, but no
		// value is returned.
		base.OnBulletHit();
		crash();
    }

}
