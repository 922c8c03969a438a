/*
 * Provides a floating move joystick whose base jumps to the touch point within a clamped box and
 * whose knob follows drags within 80 units. Press, drag and release handlers keep touchPos (the
 * base centre) and deltaPosition (the accumulated finger position) in a 1280-wide UI space. Update
 * steers the player from the difference between them and sends throttled move requests. Every
 * release path puts both values back on Origin, which makes Update stop the player.
 */
using UnityEngine;

public class JoystackTouchCc : MonoBehaviour
{
    public GameObject joyBg;
    public GameObject joyStick;

    private Vector2 Origin;

    private Vector2 touchPos;
    private Vector2 deltaPosition;
    private bool _drag;
    private float dis;
    /// <summary>
    /// Knob travel radius and dead zone, in the 1280-wide reference units used by OnTouchStart.
    /// </summary>
    private float MoveMaxDistance = 80;
    private float ActiveMoveDistance = 10;
    private float angle;
    private Vector3 MovePosiNorm;
    private NpcControl playerCc;
    private Vector2 sendPos;

    private float moveTime;

    void Awake()
    {
        // Origin is read in Awake, so joyBg must be assigned before the component wakes.
        Origin = joyBg.transform.localPosition;
        EventTriggerListener.Get(gameObject).onDown = OnTouchStart;
        EventTriggerListener.Get(gameObject).onUp = OnTouchCancle;
        EventTriggerListener.Get(gameObject).onDrag = OnDrag;
        EventTriggerListener.Get(gameObject).onDragOut = OnDragOut;
    }

    void Start()
    {
        moveTime = 0;
    }

    void OnTouchStart(GameObject go, Vector2 pos)
    {

        if (!this.enabled) return;
        // Screen pixels are scaled by 1280/Screen.width and recentred. On a 1920-wide screen,
        // (480,540) becomes (320,360) - (640,360) = (-320,0). Both axes use the width-based
        // factor.
        touchPos = pos * (1280 / (float)Screen.width) - new Vector2(640, 360);
        deltaPosition = touchPos;
        joyStick.transform.localPosition = touchPos;
        // The base is clamped to x in [-470,-170] and y in [-180,180], but the knob and
        // deltaPosition keep the raw touch. A touch at (100,50) puts the base at (-170,50), giving
        // an offset of 270, so Update starts moving without any drag.
        float _x = Mathf.Max(Mathf.Min(-170, touchPos.x), -470);
        float _y = Mathf.Max(Mathf.Min(180, touchPos.y), -180);
        touchPos = new Vector2(_x, _y);
        joyBg.transform.localPosition = touchPos;
    }

    void OnTouchCancle(GameObject go)
    {
        _drag = false;
        touchPos = Origin;
        deltaPosition = touchPos;
        joyBg.transform.localPosition = Origin;
        joyStick.transform.localPosition = Origin;
    }

    void Update()
    {
        if (Vector3.Distance(deltaPosition, touchPos) > ActiveMoveDistance)
        {
            // Only the direction of the unclamped finger offset is used. Its length only needs to
            // exceed the 10-unit dead zone.
            MovePosiNorm = (deltaPosition - touchPos).normalized;
            MovePosiNorm = new Vector3(MovePosiNorm.x, 0, MovePosiNorm.y);
            if (playerCc != null)
            {
                if (StaticData.GameOpnMode == 1)//手机状态下 转动角色
                {
                    // In this mode the character also faces the stick direction, in degrees from
                    // +Z toward +X.
                    angle = Mathf.Atan2(MovePosiNorm.x, MovePosiNorm.z) * Mathf.Rad2Deg;
                    playerCc.setRotateDir(angle);
                }
                // Unlike the rotate angle, the move angle stays in radians within (-π, π] and is
                // passed on without shifting into [0, 2π).
                angle = Mathf.Atan2(MovePosiNorm.z, MovePosiNorm.x) ;
                playerCc.setMoveDir(angle);
                if (!StaticData.isGuidance)
                {
                    // During guidance the player is steered locally, but moveTime does not
                    // accumulate and no move requests are sent.
                    moveTime += Time.deltaTime;
                    if (moveTime > 0.3f)
                    {
                        moveTime = 0;
                        sendPos = playerCc.GetPos()
                            + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * 0.9f;
                        Msg m_msg = SendMsgMng.Get().GetMsg((int)PT.SEND_MOVE);
                        m_msg.BeginPack();
                        m_msg.PackFloat(sendPos.x);
                        m_msg.PackFloat(sendPos.y);
                        m_msg.EndPack();
                        m_msg.Send();
                    }
                }
            }
        }
        else
        {
            MovePosiNorm = Vector3.zero;
            // Runs each frame the player still reports moving after the stick is centred, so the
            // stop position is sent from here.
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
        // deltaPosition stays unclamped, and only the knob's display is limited to 80 units from
        // the base.
        deltaPosition += delta;
        dis = Vector3.Distance(deltaPosition, touchPos);
        if (dis >= MoveMaxDistance)
        {
            Vector3 v3 = (deltaPosition - touchPos).normalized;
            v3 *= MoveMaxDistance;
            joyStick.transform.localPosition = new Vector3(v3.x + touchPos.x, v3.y + touchPos.y, 0);
        }
        else
        {
            joyStick.transform.localPosition = new Vector3(deltaPosition.x, deltaPosition.y, 0);
        }
    }

    void OnDragOut(GameObject go)
    {
        _drag = false;
        touchPos = Origin;
        deltaPosition = touchPos;
        joyBg.transform.localPosition = Origin;
        joyStick.transform.localPosition = Origin;
    }

    public void setPlayer(GameObject go)
    {
        playerCc = go.GetComponent<NpcControl>();
    }
    /// <summary>
    /// Performs the same reset as a release, for use by other code.
    /// </summary>
    public void TouchCancle()
    {
        _drag = false;
        touchPos = Origin;
        deltaPosition = touchPos;
        joyBg.transform.localPosition = Origin;
        joyStick.transform.localPosition = Origin;
    }
}
