/*
 * Sends rescue-skill press and release messages for a target id set from outside. Touch down on
 * this object sends a Click message, and touch up or drag-out sends UnClick. When the UWP flag is
 * off, the right mouse button does the same, but only for the instance whose local x is exactly
 * 511. rescueState pairs the two messages so each press sends one Click and one UnClick.
 */
using UnityEngine;

public class RescueSkillCc : MonoBehaviour
{
    /// <summary>
    /// True between a sent Click and its UnClick. It stops a held mouse button from resending Click
    /// every frame.
    /// </summary>
    private bool rescueState;

    private long aimGid;

    void Start()
    {
        EventTriggerListener.Get(gameObject).onDown = OnTouchStart;
        EventTriggerListener.Get(gameObject).onUp = OnTouchCancle;
        EventTriggerListener.Get(gameObject).onDragOut = OnDragOut;
    }

    void OnDragOut(GameObject go)
    {
        CancleSkill();
    }

    void OnTouchStart(GameObject go, Vector2 pos)
    {
        UseSkill();
    }

    void OnTouchCancle(GameObject go)
    {
        CancleSkill();
    }

    void Update()
    {

        if (!StaticData.isWhichUWP)//Window端模拟技能输入
        {
            if (Input.GetMouseButton(1))
            {
                // GetMouseButton is true every frame while the button is held. UseSkill's guard
                // reduces that to one Click message.
                if (transform.transform.localPosition.x == 511)
                {
                    UseSkill();
                }
            }

            if (Input.GetMouseButtonUp(1))
            {
                if (transform.transform.localPosition.x == 511)
                {
                    CancleSkill();
                }
            }
        }
    }

    private void UseSkill()
    {
        if (!rescueState)
        {
            rescueState = true;
            // The message carries the Click state, a skill value of 5 and the current target id,
            // in that order.
            Msg m_msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.UseSkill);
            m_msg.BeginPack();
            m_msg.PackByte((byte)MsgConst.SkillState.Click);
            m_msg.PackInt16(5);
            m_msg.PackInt64(this.aimGid);
            m_msg.EndPack();
            m_msg.Send();
        }
    }

    private void CancleSkill()
    {
        // UnClick is sent only after a Click, so a release without a prior press sends nothing.
        if (rescueState)
        {
            rescueState = false;
            Msg m_msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.UseSkill);
            m_msg.BeginPack();
            m_msg.PackByte((byte)MsgConst.SkillState.UnClick);
            m_msg.PackInt16(5);
            m_msg.PackInt64(this.aimGid);
            m_msg.EndPack();
            m_msg.Send();
        }
    }

    public void GetSkillState(byte _state)
    {
        // Only 0 and 4 are accepted silently. Any other value is logged as an error, and the
        // method changes no state.
        switch (_state)
        {
            case 0://不可以
                break;
            case 4://可以
                break;
            default:
                Debug.LogError("_state=" + _state);
                break;

        }
    }
    /// <summary>
    /// The id is read at send time, so changing it between press and release makes the UnClick
    /// carry the new id.
    /// </summary>
    public void SetAimGid(long _gid)
    {
        this.aimGid = _gid;
    }
}
