/*
 * Base for touch-driven UI elements. It subscribes to the input manager and passes the subclass
 * only the events that hit its own 2D collider. Each forwarded event flips _cancel and schedules a
 * check one frame later that flips it back. When a check finds _cancel set and the copied event
 * was Down or Move, it sends a Cancel copy of that event.
 */
using System.Collections;
using UnityEngine;

public abstract class UI_BaseClass : MonoBehaviour {
    
    public int Id;
    public int SecondId;
	public bool Enable = true;

    private Collider2D _collider2D;
    private bool _cancel;
    /// <summary>
    /// Reused copy of the latest forwarded event, so a Cancel sent later carries its position and
    /// touch index.
    /// </summary>
    private MouseOrTouchEvent _cancelEvent = new MouseOrTouchEvent();

    protected virtual void Start()  {
        _collider2D = collider2D;
        InputManager.Instance.OnMouseOrTouchEvent += OnMouseOrTouchEvent;
    }

    // Hiding the object stops its pending checks, or starts none, so no toggle is left to undo.
    private void OnEnable() {
        _cancel = false;
    }

    private void OnDestroy() {
        InputManager.Instance.OnMouseOrTouchEvent -= OnMouseOrTouchEvent;
    }

    private void OnMouseOrTouchEvent(Collider2D collider2D, MouseOrTouchEvent mouseOrTouchEvent) {
		if (Enable && collider2D == _collider2D) {
            OnMouseOrTouchSimpleEvent(mouseOrTouchEvent);
            _cancel = !_cancel;
            _cancelEvent.type = mouseOrTouchEvent.type;
            _cancelEvent.pos =  mouseOrTouchEvent.pos;
            _cancelEvent.mouseOrTouchIndex = mouseOrTouchEvent.mouseOrTouchIndex;
            // A coroutine cannot start on an inactive object, so no check is scheduled while the
            // object is hidden.
            if (gameObject.activeInHierarchy) {
                StartCoroutine(checkCancel());
            }
        }
    }

    private IEnumerator checkCancel() {
        yield return null;
        if (_cancel) {
            if (_cancelEvent.type == MouseOrTouchType.Down || 
                _cancelEvent.type == MouseOrTouchType.Move) {
                // Up and other event types never produce a Cancel.
                _cancelEvent.type = MouseOrTouchType.Cancel;
                OnMouseOrTouchSimpleEvent(_cancelEvent);
            }
        }
        _cancel = !_cancel;
    }

    protected abstract void OnMouseOrTouchSimpleEvent(MouseOrTouchEvent mouseOrTouchEvent);
}
