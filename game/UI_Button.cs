/*
 * Forwards every event that hits this button's collider to UI_Manager and passes the button itself
 * as the sender.
 */
using UnityEngine;

public class UI_Button : UI_BaseClass {

    public GameObject RelatedObject;
    
    protected override void OnMouseOrTouchSimpleEvent(MouseOrTouchEvent mouseOrTouchEvent) {
        UI_Manager.Instance.ReceiveMouseTouchEvent(this, mouseOrTouchEvent);
    }
}
