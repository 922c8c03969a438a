/*
 * Uses a second on-screen stick to aim the player and trigger attacks. Presses and drags move and
 * clamp the stick exactly as the move stick does. Each frame, Update turns the stick's offset into
 * a rotation angle. Pulling past a fixed attack distance switches the player into attack state
 * once, until a release, drag-out or external cancel switches it back. Nothing here sends network
 * messages.
 */
using UnityEngine;

public class JoystackRotateCc : MonoBehaviour
{
    private Vector3 Origin;
    private Vector3 deltaPos;

    private Vector2 deltaPosition;
    private bool _drag;
    private float dis;

    /// <summary>
    /// Radius the stick may travel from Origin. Attacks need an offset above ActiveAttackDistance,
    /// so they can only start if this radius exceeds 10.
    /// </summary>
    [SerializeField] private float MoveMaxDistance;

    [HideInInspector]
    public Vector3 FiexdMovePosiNorm;
    [HideInInspector]
    public Vector3 MovePosiNorm;
    [SerializeField] private float ActiveMoveDistance = 1.0f;

    private NpcControl playerCc;

    private bool isAttackActice;

    /// <summary>
    /// Offset beyond which an attack begins, measured in the same local units as the stick clamp.
    /// </summary>
    private float ActiveAttackDistance = 10;

    private float angle;

    void Awake()
    {
        EventTriggerListener.Get(gameObject).onDrag = OnDrag;
        EventTriggerListener.Get(gameObject).onDragOut = OnDragOut;
        EventTriggerListener.Get(gameObject).onDown = OnRotateStart;
        EventTriggerListener.Get(gameObject).onUp = OnRotateCancle;
    }

	void Start () {
        Origin = transform.localPosition;
	}
	
	void Update ()
    {
        //转动角度
        if (Vector3.Distance(transform.localPosition, Origin) > ActiveMoveDistance)
        {
            MovePosiNorm = (transform.localPosition - Origin).normalized;
            MovePosiNorm = new Vector3(MovePosiNorm.x, 0, MovePosiNorm.y);
            if (playerCc != null)
            {
                // Angle is measured from +Z toward +X, in degrees within (-180, 180]. A stick
                // pushed right gives (1,0,0), which yields 90°.
                angle = Mathf.Atan2(MovePosiNorm.x, MovePosiNorm.z) * Mathf.Rad2Deg;
                playerCc.setRotateDir(angle);
            }
        }
        else
        {
            MovePosiNorm = Vector3.zero;
        }

        //攻击
        if (!isAttackActice && Vector3.Distance(transform.localPosition, Origin) > ActiveAttackDistance)
        {
            // isAttackActice latches, so SetAttackState(true) fires once per pull rather than
            // every frame.
            isAttackActice = true;
            if (playerCc != null)
            {
                playerCc.SetAttackState(true);
            }
        }
    }

    void OnDrag(GameObject go, Vector2 delta)
    {
        // The guidance hook runs before the enabled check, so it fires even while this component
        // is disabled.
        if (StaticData.isGuidance)
        {
            GuidanceControl.GetInstance().btn_rotate_imageClockEvent();
        }
        if (!this.enabled) return;

        if (!_drag)
        {
            _drag = true;
        }

        // Accumulates raw drag deltas. Only the displayed stick is clamped to MoveMaxDistance.
        deltaPosition += delta;
        dis = Vector3.Distance(deltaPosition, Origin);
        if (dis >= MoveMaxDistance)
        {
            Vector3 v3 = (new Vector3(deltaPosition.x, deltaPosition.y, 0) - Origin).normalized;
            v3 *= MoveMaxDistance;
            transform.localPosition = v3 + Origin;
        }
        else
        {
            transform.localPosition = new Vector3(deltaPosition.x, deltaPosition.y, 0);
        }
    }

    void OnDragOut(GameObject go)
    {
        _drag = false;
        transform.localPosition = Origin;
        deltaPosition = Origin;
        // Releasing ends an active attack, as TouchCancle does.
        if (isAttackActice)
        {
            isAttackActice = false;
            if (playerCc != null)
            {
                playerCc.SetAttackState(false);
            }
        }
    }

    void OnRotateStart(GameObject go, Vector2 pos)
    {
        if (!this.enabled) return;

        // Places the stick under the pointer and seeds deltaPosition with that local position for
        // later drags.
        transform.position = pos;
        deltaPosition = transform.localPosition;
    }

    void OnRotateCancle(GameObject go)
    {
        _drag = false;
        transform.localPosition = Origin;
        deltaPosition = Origin;
        // Attack state is cleared only if it was set, so a short tap sends no
        // SetAttackState(false).
        if (isAttackActice)
        {
            isAttackActice = false;
            if (playerCc != null)
            {
                playerCc.SetAttackState(false);
            }
        }
    }
    public void setPlayer(GameObject go)
    {
        playerCc = go.GetComponent<NpcControl>();
    }
    /// <summary>
    /// Allows other code to force the same reset as a pointer release, including ending an attack.
    /// </summary>
    public void TouchCancle()
    {
        OnRotateCancle(gameObject);
    }
}
