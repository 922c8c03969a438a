/*
 * Forwards the EventSystem's pointer callbacks on the object it sits on to four public delegate
 * fields. Each handler passes the object and, for down and drag, a vector, and does nothing while
 * its delegate is unassigned. Scripts obtain the component through Get, which adds it only when
 * the object lacks one.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Hands the pointer events of one object on to delegates that the scripts assign.
/// </summary>
public class EventTriggerListener : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler, IPointerExitHandler
{
    public delegate void VectorDelegate(GameObject go, Vector2 pos);
    public delegate void VoidDelegate(GameObject go);
    public VectorDelegate onDown;
    public VoidDelegate onUp;
    public VectorDelegate onDrag;
    public VoidDelegate onDragOut;

    /// <summary>
    /// Calling Get twice on one object returns the same listener, so all scripts that use it on
    /// that object share one set of delegate fields.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(gameObject, eventData.position);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(gameObject);
    }

    public void OnDrag(PointerEventData eventData)
    {
        // onDrag receives the pointer's movement since the previous drag event, not its screen
        // position as onDown does.
        if (onDrag != null) onDrag(gameObject, eventData.delta);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onDragOut != null) onDragOut(gameObject);
    }
}
