using UnityEngine;

/// <summary>
/// Frames of one animation, shown in turn.
/// </summary>
[System.Serializable]
public class SpriteAnimation
{
    public Sprite[] FramesArr;
}

/// <summary>
/// Sprite animation on the object's SpriteRenderer: SetFrame shows one frame of one animation,
/// Play steps through the current animation every FrameDuration seconds until Stop.
/// </summary>
public class Animation2D : MonoBehaviour
{
    public SpriteAnimation[] AnimationsArr;
    public float FrameDuration = 0.1f;

    private SpriteRenderer _spriteRenderer;
    private int _animationIndex;
    private int _frameIndex;
    private float _frameTime;
    private bool _isPlaying;

    public bool Visibility
    {
        get { return _spriteRenderer.enabled; }
        set { _spriteRenderer.enabled = value; }
    }

    public int CurrentFrameIndex
    {
        get { return _frameIndex; }
    }

    void Awake()
    {
        _spriteRenderer = GetComponent<SpriteRenderer>();
        SetFrame(0, 0);
    }

    void Update()
    {
        if (_isPlaying)
        {
            _frameTime += Time.deltaTime;
            if (_frameTime >= FrameDuration)
            {
                _frameTime -= FrameDuration;
                SetFrame(_animationIndex, (_frameIndex + 1) % AnimationsArr[_animationIndex].FramesArr.Length);
            }
        }
    }

    public void SetFrame(int animation, int frame)
    {
        _animationIndex = animation;
        _frameIndex = frame;
        _spriteRenderer.sprite = AnimationsArr[animation].FramesArr[frame];
    }

    public void SetColor(Color color)
    {
        _spriteRenderer.color = color;
    }

    public void Play()
    {
        _isPlaying = true;
    }

    public void Stop()
    {
        _isPlaying = false;
    }
}
