/*
 * A hit object that flies horizontally at a speed that crosses one view width in PassDuration
 * seconds. On leaving the view area it jumps back by the view width plus its own collider width,
 * wrapping to the other side. One frame later it disables itself if it has not re-entered. Reset
 * returns it to its starting local position, disabled and active.
 */
using UnityEngine;
using System.Collections;

public class Jet : HitObject
{
	public float PassDuration;
	private float _speed;
	private float _xTranslateValue;
	private bool _isInView;
	private GameObject _gameObject;
	private Vector3 _resetPos;
	
	protected override void Awake()
	{
		base.Awake();
		_gameObject = gameObject;
		_resetPos = _transform.localPosition; 
	}

	protected override void Start()
	{
		base.Start();
		Vector3 viewArea = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, 0)) - Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0));
		// The jump opposes Update's movement. For example, a 640-wide view and a 64-wide collider
		// give -704.
		_xTranslateValue = -(viewArea.x + GetComponent<BoxCollider2D>().size.x);
		_speed = viewArea.x / PassDuration;
	}
	
	public override void onGameState(GameState state)
	{
		base.onGameState(state);
		switch (state)
		{
			case GameState.Game:
				if (_isInView){
					enabled = true;
				}
				break;
            case GameState.WaitForReset:
                _transform.localPosition = _resetPos;
                enabled = false;
                _gameObject.SetActive(true);
                break;
		}
	}
	
	void Update()
	{
		_transform.Translate(_speed * Time.deltaTime, 0, 0);
	}
	
	void OnTriggerEnter2D(Collider2D c)
	{
        if (!c)
        {
            return;
        }
		if (c.CompareTag(GameScene.Instance.ViewAreaTag))
		{
			_isInView = true;
			// During pause or reset, entering only records visibility; the switch to Game enables
			// it later.
			if (CoreManager.Instance.CurrentState == GameState.GamePause || CoreManager.Instance.CurrentState == GameState.WaitForReset)
			{
				return;
			}
			enabled = true;
		}
	}
	
	void OnTriggerExit2D(Collider2D c)
	{
		if (c.CompareTag(GameScene.Instance.ViewAreaTag)){
            if (_isInView)
            {
                _isInView = false;
                if (CoreManager.Instance.CurrentState != GameState.WaitForReset)
                {
                    _transform.Translate(_xTranslateValue, 0, 0);
                    StartCoroutine(iCheckVisibility());
                }
            }
		}
	}
	
	private IEnumerator iCheckVisibility()
	{
		// Waiting one frame lets the trigger entry caused by the wrap jump set _isInView again
		// before the check.
		yield return null;
		if (!_isInView)
		{
			enabled = false;
		}
	}
	
	public override bool OnBulletHit()
	{
		base.OnBulletHit();
		crash();
        return !ShopManager.Instance.IsItemEnabled(ShopItems.MultiCrash);
	}
	
	public override void OnFighterHit()
	{
		GameScene.Instance.Score += Score;
		crash();
	}
	
	private void crash()
	{
		_isInView = false;
		GameScene.Instance.CrashPool.Ready(_transform.position, _transform.rotation, CoreManager.Vector3One);
		_gameObject.SetActive(false);
	}

	protected override void OnTouch(Collider2D collider2D)
	{
		base.OnBulletHit();
		crash();
	}
}
