/*
 * Hides the aimGo canvas when a press on this object is released; the press itself does nothing.
 */
using UnityEngine;

public class TouchHideCanvas : MonoBehaviour
{
    public Canvas aimGo;

    // Use this for initialization
    void Start()
    {
        EventTriggerListener.Get(gameObject).onDown = OnTouchDown;
        EventTriggerListener.Get(gameObject).onUp = OnTouchUp;
    }

    void OnTouchDown(GameObject go, Vector2 pos)
    {
    }

    void OnTouchUp(GameObject go)
    {
        aimGo.enabled = false;
    }
}
