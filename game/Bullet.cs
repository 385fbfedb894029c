using UnityEngine;

/// <summary>
/// The fighter's one bullet, a child of the game camera: flies up while active and is free
/// again when it leaves the top of the view or is used up on a hit object.
/// </summary>
public class Bullet : MonoBehaviour
{
    public SpriteRenderer MySpriteRenderer;
    public float Speed = 1000f;
    public float TopLimit = 500f;

    private Transform _transform;

    /************************************************/
    void Awake()
    {
        _transform = transform;
    }
    /************************************************/
    void Update()
    {
        if (CoreManager.Instance.CurrentState != GameState.Game)
        {
            return;
        }
        _transform.Translate(0, Speed * (ShopManager.Instance.IsItemEnabled(ShopItems.SpeedX2) ? 2 : 1) * Time.deltaTime, 0);
        if (_transform.localPosition.y > TopLimit)
        {
            gameObject.SetActive(false);
        }
    }
    /************************************************/
    void OnTriggerEnter2D(Collider2D c)
    {
        if ((GameScene.Instance.HitObjectLayer.value & (1 << c.gameObject.layer)) == 0)
        {
            return;
        }
        HitObject hitObject = c.GetComponent<HitObject>();
        if (hitObject != null)
        {
            // True uses the bullet up; false (MultiCrash, NoFuelCrash) lets it fly on.
            bool isUsed = hitObject.OnBulletHit();
            if (!c.gameObject.activeSelf)
            {
                GameScene.Instance.MyFighter.CheckBulletHitCollider(c);
            }
            if (isUsed)
            {
                gameObject.SetActive(false);
            }
        }
    }
    /************************************************/
}
