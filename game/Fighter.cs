/*
 * Moves the player's jet on each frame of Game. Key, tilt and stick inputs add up to a throttle
 * and a steer, each clamped to −1..1. The throttle sets how fast the parent camera climbs, and the
 * steer slides the jet sideways within HorizontalLimit. Fuel drains over time and refills while
 * the list of overlapping fuel triggers is not empty. Every crash path ends in crash, which spawns
 * the explosion, hides and disables the jet and reports to GameScene; the WaitForReset state event
 * undoes it, and OnFire leaves that state for Game.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's jet, a child of the game camera: in Game it carries the camera up the map,
/// steers sideways, fires its one bullet, burns fuel and crashes on enemies, banks and an empty
/// tank. WaitForReset puts it back at its start, fuelled and enabled.
/// </summary>
public class Fighter : MonoBehaviour
{
    public float Speed = 200f;
    public float MinSpeed = 100f;
    public float MaxSpeed = 400f;
    public float SteerSpeed = 250f;
    public float HorizontalLimit = 300f;
    public float MaxFuel = 100f;
    public float FuelDrain = 4f;
    public float FuelFill = 30f;
    public float Fuel;
    /// <summary>
    /// Stick values are clamped to ±RetroControlClampValue and divided by it: with a clamp of 50,
    /// an x of 25 adds 0.5 to steer and an x of 80 adds 1.
    /// </summary>
    public float RetroControlClampValue = 50f;
    public Vector2 RetroControlValue;
    public Bullet MyBullet;

    [HideInInspector]
    public bool Left, Right, Up, Down;
    [HideInInspector]
    public bool AutoFireBullet, FixedSpeed;
    [HideInInspector]
    public bool IsHorizontalAccEnabled, IsVerticalAccEnabled, IsRetroConrol, IsHorizontalAnalogControl;

    private Transform _transform;
    private Transform _cameraTr;
    private Vector3 _startPos;
    private Animation2D _animation2D;
    private int _animationIndex;
    private readonly List<Collider2D> _fuelCollidersList = new List<Collider2D>();

    /************************************************/
    public int AnimationIndex
    {
        get { return _animationIndex; }
        set
        {
            _animationIndex = value;
            _animation2D.SetFrame(value, 0);
        }
    }
    /************************************************/
    void Awake()
    {
        _transform = transform;
        // Update moves this parent, so the jet must sit under the camera and only its own local x
        // carries the steering.
        _cameraTr = _transform.parent;
        _startPos = _transform.localPosition;
        _animation2D = GetComponent<Animation2D>();
        Fuel = MaxFuel;
    }
    /************************************************/
    void Start()
    {
        CoreManager.Instance.OnGameStateEvent += onGameState;
        MyBullet.gameObject.SetActive(false);
    }
    /************************************************/
    void OnDestroy()
    {
        CoreManager.Instance.OnGameStateEvent -= onGameState;
    }
    /************************************************/
    private void onGameState(GameState state)
    {
        if (state == GameState.WaitForReset)
        {
            _transform.localPosition = _startPos;
            Fuel = MaxFuel;
            _fuelCollidersList.Clear();
            MyBullet.gameObject.SetActive(false);
            _animation2D.Visibility = true;
            enabled = true;
        }
    }
    /************************************************/
    void Update()
    {
        if (CoreManager.Instance.CurrentState != GameState.Game)
        {
            return;
        }
        // Up and Down held together cancel to 0; tilt and stick are added on top and the sum is
        // clamped below, so Up plus a 0.4 tilt still gives 1.
        float throttle = (Up ? 1 : 0) - (Down ? 1 : 0);
        float steer = (Right ? 1 : 0) - (Left ? 1 : 0);
        if (IsVerticalAccEnabled)
        {
            throttle += Input.acceleration.y;
        }
        if (IsHorizontalAccEnabled)
        {
            steer += Input.acceleration.x;
        }
        if (IsRetroConrol || IsHorizontalAnalogControl)
        {
            steer += Mathf.Clamp(RetroControlValue.x, -RetroControlClampValue, RetroControlClampValue) / RetroControlClampValue;
        }
        if (IsRetroConrol)
        {
            throttle += Mathf.Clamp(RetroControlValue.y, -RetroControlClampValue, RetroControlClampValue) / RetroControlClampValue;
        }
        throttle = FixedSpeed ? 0 : Mathf.Clamp(throttle, -1, 1);
        steer = Mathf.Clamp(steer, -1, 1);

        // Full throttle flies at MaxSpeed, none at Speed, full brake at MinSpeed.
        float speed = Speed + throttle * (throttle > 0 ? MaxSpeed - Speed : Speed - MinSpeed);
        // With the defaults, a throttle of 0.5 gives 200 + 0.5 × 200 = 300 units a second and −0.5
        // gives 200 − 0.5 × 100 = 150; FixedSpeed keeps it at Speed.
        _cameraTr.Translate(0, speed * Time.deltaTime, 0);
        Vector3 pos = _transform.localPosition;
        pos.x = Mathf.Clamp(pos.x + steer * SteerSpeed * Time.deltaTime, -HorizontalLimit, HorizontalLimit);
        _transform.localPosition = pos;

        // FuelX2 halves the drain: at the default 4 a second a full tank of 100 lasts 25 s, or 50
        // s with the item.
        Fuel -= FuelDrain * Time.deltaTime * (ShopManager.Instance.IsItemEnabled(ShopItems.FuelX2) ? 0.5f : 1f);
        if (_fuelCollidersList.Count > 0)
        {
            // Over a depot the net gain is FuelFill less the drain, 26 a second with the defaults,
            // capped at MaxFuel.
            Fuel = Mathf.Min(Fuel + FuelFill * Time.deltaTime, MaxFuel);
        }
        if (Fuel <= 0)
        {
            crash();
            return;
        }
        if (AutoFireBullet)
        {
            OnFire();
        }
    }
    /************************************************/
    public void OnFire()
    {
        // A fire press while waiting for a reset starts the run first, so the same press can also
        // launch the bullet.
        if (CoreManager.Instance.CurrentState == GameState.WaitForReset)
        {
            CoreManager.Instance.SetState(GameState.Game);
        }
        // One bullet at a time: a new shot waits until the bullet object is inactive again.
        if (CoreManager.Instance.CurrentState == GameState.Game && enabled && !MyBullet.gameObject.activeSelf)
        {
            MyBullet.transform.localPosition = _transform.localPosition;
            MyBullet.gameObject.SetActive(true);
        }
    }
    /************************************************/
    public void CheckBulletHitCollider(Collider2D c)
    {
        // A depot destroyed under the fighter sends no exit, so it is forgotten here.
        _fuelCollidersList.Remove(c);
    }
    /************************************************/
    void OnTriggerEnter2D(Collider2D c)
    {
        if (!enabled)
        {
            return;
        }
        HitObject hitObject = c.GetComponent<HitObject>();
        if (hitObject != null)
        {
            hitObject.OnFighterHit();
        }
        // Walls crash the jet only without NoGround; colliders with other tags get only the
        // HitObject call above.
        if (c.CompareTag(GameScene.Instance.FuelTag))
        {
            _fuelCollidersList.Add(c);
        }
        else if (c.CompareTag(GameScene.Instance.HitObjectTag) ||
                 (c.CompareTag(GameScene.Instance.WallTag) && !ShopManager.Instance.IsItemEnabled(ShopItems.NoGround)))
        {
            crash();
        }
    }
    /************************************************/
    void OnTriggerExit2D(Collider2D c)
    {
        _fuelCollidersList.Remove(c);
    }
    /************************************************/
    private void crash()
    {
        GameScene.Instance.CrashPool.Ready(_transform.position, Quaternion.identity, CoreManager.Vector3One);
        _animation2D.Visibility = false;
        // Disabling stops Update and makes OnTriggerEnter2D return, so there is no second crash
        // until WaitForReset enables the jet again.
        enabled = false;
        GameScene.Instance.OnFighterCrash();
    }
    /************************************************/
}
