using UnityEngine;

/// <summary>
/// Turns the pointer into down, hold and up events for every collider under it, seen through
/// each camera of InputCamerasArr, while EnableInput is set. A touch reaches here as the mouse,
/// as Unity simulates the mouse with the first touch.
/// </summary>
public class InputManager : MonoBehaviour
{
    public Camera[] InputCamerasArr;
    public bool EnableInput = true;

    public delegate void MouseOrTouchEventHandler(Collider2D collider2D, MouseOrTouchEvent mouseOrTouchEvent);
    public event MouseOrTouchEventHandler OnMouseOrTouchEvent;

    private static InputManager _reference;

    public static InputManager Instance
    {
        get { return _reference; }
    }

    void Awake()
    {
        _reference = this;
    }

    void Update()
    {
        if (!EnableInput)
        {
            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            send(MouseOrTouchType.down);
        }
        else if (Input.GetMouseButton(0))
        {
            send(MouseOrTouchType.hold);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            send(MouseOrTouchType.up);
        }
    }

    private void send(MouseOrTouchType type)
    {
        foreach (Camera cam in InputCamerasArr)
        {
            Vector2 pos = cam.ScreenToWorldPoint(Input.mousePosition);
            foreach (Collider2D c in Physics2D.OverlapPointAll(pos, cam.cullingMask))
            {
                if (OnMouseOrTouchEvent != null)
                {
                    OnMouseOrTouchEvent(c, new MouseOrTouchEvent { type = type, pos = pos, mouseOrTouchIndex = 0 });
                }
            }
        }
    }
}
