/*
 * Turns presses and releases of its UI image into paired UseSkill messages for the cure skill: a
 * press sends Click and a release or drag-out sends UnClick, each carrying the target gid set
 * through SetAimGid. Outside UWP, holding the right mouse button does the same, but only for the
 * button at local x 511. cureState makes sure each press sends one Click and a release sends at
 * most one UnClick. The image stays at half alpha while the skill is held.
 */
using UnityEngine;
using UnityEngine.UI;

public class CureSkillCc : MonoBehaviour
{
    private bool cureState = false;

    private long aimGid = 0;

    private Image im_cure;

    void Start()
    {
        EventTriggerListener.Get(this.gameObject).onDown = OnTouchStart;
        EventTriggerListener.Get(this.gameObject).onUp = OnTouchCancle;
        EventTriggerListener.Get(this.gameObject).onDragOut = OnDragOut;

        im_cure = GetComponent<Image>();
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
	// Update is called once per frame
	void Update ()
	{
        if (!StaticData.isWhichUWP)
        {
            if (Input.GetMouseButton(1))
            {
                // GetMouseButton is true on every frame the button is held, so the cureState check
                // in UseSkill is what keeps this to a single Click.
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
        if (!cureState)
        {
            cureState = true;
            Msg msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.UseSkill);
            msg.BeginPack();
            msg.PackByte((byte)MsgConst.SkillState.Click);
            msg.PackInt16((short)MsgConst.SkillId.CureSkill);
            // aimGid stays 0 until SetAimGid is called, so a press before that sends 0 as the
            // target.
            msg.PackInt64(aimGid);
            msg.EndPack();
            msg.Send();
            im_cure.color = new Color(1, 1, 1, 0.5f);
        }
        
    }
    private void CancleSkill()
    {
        if (cureState)
        {
            cureState = false;
            Msg msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.UseSkill);
            msg.BeginPack();
            msg.PackByte((byte)MsgConst.SkillState.UnClick);
            msg.PackInt16((short)MsgConst.SkillId.CureSkill);
            msg.PackInt64(aimGid);
            msg.EndPack();
            msg.Send();
            im_cure.color = new Color(1, 1, 1, 1);
        }
        
    }

    public void SetAimGid(long _gid)
    {
        aimGid = _gid;
    }
}
