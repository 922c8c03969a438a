/*
 * Turns pointer presses and drags on this stick object into a player movement direction and
 * periodic network move requests. The press handler moves the stick under the pointer, and the
 * drag handler adds each drag delta and clamps the stick to a circle around its rest position.
 * Update reads the stick's offset each frame, steers the player with it, and sends a target point
 * about every 0.3 seconds. When the stick returns inside the dead zone, it stops the player and
 * sends the player's current position.
 */
using UnityEngine;

public class JoystackMoveCc : MonoBehaviour
{
    private Vector3 Origin;
    private Vector3 deltaPos;
    private Vector2 deltaPosition;
    private bool _drag;
    private float dis;

    /// <summary>
    /// Radius, in local units, that the stick may travel from Origin while dragged.
    /// </summary>
    [SerializeField] private float MoveMaxDistance;
    /// <summary>
    /// Dead zone: offsets of this size or smaller count as no input in Update.
    /// </summary>
    [SerializeField] private float ActiveMoveDistance = 1.0f;
    [HideInInspector] public Vector3 FiexdMovePosiNorm;
    [HideInInspector] public Vector3 MovePosiNorm;

    private NpcControl playerCc;
    private Vector2 sendPos;

    private float angle;
    private float lastAngle;
    private float moveTime;

    /// <summary>
    /// Handlers are registered in Awake, so they are in place before Start records Origin.
    /// </summary>
    void Awake()
    {
        EventTriggerListener.Get(gameObject).onDrag = OnDrag;
        EventTriggerListener.Get(gameObject).onDragOut = OnDragOut;
        EventTriggerListener.Get(gameObject).onDown = OnMoveStart;
        EventTriggerListener.Get(gameObject).onUp = OnMoveCancle;
    }

    void Start()
    {
        // Rest position of the stick. Drag clamping and both reset handlers measure from it.
        Origin = transform.localPosition;
        moveTime = 0;
    }

    void Update()
    {
        if (Vector3.Distance(transform.localPosition, Origin) > ActiveMoveDistance)
        {
            MovePosiNorm = (transform.localPosition - Origin).normalized;
            // The stick moves in the UI's XY plane, and this maps screen Y onto world Z for a
            // ground-plane direction.
            MovePosiNorm = new Vector3(MovePosiNorm.x, 0, MovePosiNorm.y);
            if (playerCc != null)
            {
                // Example: stick pulled straight down gives (0,0,-1), atan2(-1,0) = -90°, which
                // becomes 270° and is passed as about 4.712 rad.
                angle = Mathf.Atan2(MovePosiNorm.z, MovePosiNorm.x) * Mathf.Rad2Deg;
                if (angle < 0)
                {
                    angle += 360;
                }
                playerCc.setMoveDir(angle * Mathf.Deg2Rad);

                // Move requests are throttled to one per 0.3 s of accumulated steering time.
                moveTime += Time.deltaTime;
                if (moveTime > 0.3f)
                {
                    moveTime = 0;
                    // Target point is 0.9 units ahead along the stick direction; at 270° that is
                    // the player's position plus (0,-0.9).
                    sendPos = playerCc.GetPos()
                        + new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad)) * 0.9f;
                    Msg m_msg = SendMsgMng.Get().GetMsg((int)PT.SEND_MOVE);
                    m_msg.BeginPack();
                    m_msg.PackFloat(sendPos.x);
                    m_msg.PackFloat(sendPos.y);
                    m_msg.EndPack();
                    m_msg.Send();
                }
            }
        }
        else
        {
            MovePosiNorm = Vector3.zero;
            // Stop is sent whenever the player still reports moving. moveTime is not reset here,
            // so the next drag's first request can come sooner than 0.3 s.
            if (playerCc != null && playerCc.isMoving)
            {
                playerCc.stopMove();
                sendPos = playerCc.GetPos();
                Msg m_msg = SendMsgMng.Get().GetMsg((int)PT.SEND_MOVE);
                m_msg.BeginPack();
                m_msg.PackFloat(sendPos.x);
                m_msg.PackFloat(sendPos.y);
                m_msg.EndPack();
                m_msg.Send();
            }
        }
    }

    void OnDrag(GameObject go, Vector2 delta)
    {
        if (!this.enabled) return;

        if (!_drag)
        {
            _drag = true;
        }

        // deltaPosition keeps the unclamped sum of drags. Only the displayed stick is clamped:
        // with MoveMaxDistance 50 and an offset of (60,80), the stick sits at (30,40) from Origin.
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
    }

    void OnMoveStart(GameObject go, Vector2 pos)
    {
        if (!this.enabled) return;

        // Snaps the stick to the pointer's world position, then mirrors that into local space so
        // later drag deltas start from where the finger landed.
        transform.position = pos;
        deltaPosition = transform.localPosition;
    }

    void OnMoveCancle(GameObject go)
    {
        _drag = false;
        transform.localPosition = Origin;
        deltaPosition = Origin;
    }
    /// <summary>
    /// playerCc stays null if the object has no NpcControl, and Update then skips all steering and
    /// sending.
    /// </summary>
    public void setPlayer(GameObject go)
    {
        playerCc = go.GetComponent<NpcControl>();
    }
}
