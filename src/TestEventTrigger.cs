/*
 * Event-trigger handlers let a UI element be dragged across the Canvas. While it is dragged, it
 * sits under a helper object placed first among the Canvas children. On release it returns to the
 * Canvas, snaps to the centre and logs what the pointer ray hit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TestEventTrigger: MonoBehaviour
{

    private Vector3 oriPos;
    private RectTransform rt;

    void Start()
    {
        rt = GetComponent<RectTransform>();
    }

    public void OnClick()
    {
        Debug.Log("OnClick");
    }

    public void OnDrag(BaseEventData eventData)
    {
        PointerEventData e = eventData as PointerEventData;
        Vector2 pos = Vector2.zero;
        // Maps screen pixels to a 1280x720 layout, so on a 1920x1080 screen a pointer at (960,
        // 540) gives (640, 360).
        pos.x = e.position.x * (1280f / Screen.width);
        pos.y = e.position.y * (720f / Screen.height);
        rt.anchoredPosition = pos;
    }

    public void OnDragOut(BaseEventData eventData)
    {
        Debug.Log("OnDragOut");
    }

    public void OnDragBegin(BaseEventData eventData)
    {
        Debug.Log("OnDragBegin");
        GameObject emptyGo = GameObject.Find("EmptyGo");
        if (emptyGo == null)
        {
            emptyGo = new GameObject("EmptyGo");
            emptyGo.AddComponent<RectTransform>();
            emptyGo.transform.SetParent(GameObject.Find("Canvas").transform);
        }
        // As the first sibling, the helper and the dragged element under it are drawn before the
        // other Canvas children, so those children cover it.
        emptyGo.GetComponent<RectTransform>().SetAsFirstSibling();
        transform.SetParent(emptyGo.transform);
    }

    public void OnDragEnd(BaseEventData eventData)
    {
        Debug.Log("OnDragEnd");

        transform.SetParent(GameObject.Find("Canvas").transform);
        rt.anchoredPosition = new Vector2(640f, 360f);

        PointerEventData e = eventData as PointerEventData;
        // This is empty when the ray hit nothing, so none of the name checks match.
        string rayName = e.pointerCurrentRaycast.gameObject == null ? "" : e.pointerCurrentRaycast.gameObject.name;

        Debug.Log("rayName=" + rayName);

        if (rayName == "Im1")
        {
            Debug.Log("Im1=");
        }
        else if (rayName == "Im2")
        {
            Debug.Log("Im2=");
        }
        else if (rayName == "Im3")
        {
            Debug.Log("Im3=");
        }
    }
}
