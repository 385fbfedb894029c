using UnityEngine;

/// <summary>
/// down on press, hold on every frame while pressed, up on release, leaved when a press is
/// dropped. Down, Move and Cancel are UI_BaseClass's names; a tap counts once, on release, for
/// HitObject's Click and Touch.
/// </summary>
public enum MouseOrTouchType
{
    down, hold, up, leaved,
    Down = down,
    Move = hold,
    Cancel = leaved,
    Click = up,
    Touch = up
}

/// <summary>
/// One pointer event as InputManager sends it: pos is the world point under the pointer in the
/// camera that saw the collider.
/// </summary>
public class MouseOrTouchEvent
{
    public MouseOrTouchType type;
    public Vector2 pos;
    public int mouseOrTouchIndex;
}
