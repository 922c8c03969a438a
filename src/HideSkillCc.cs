/*
 * Drives a two-phase skill button: the first phase sends HideSkill and the second sends
 * ExplosionSkill, chosen by skillState. A press sends Click when neither a cooldown nor a cast is
 * running, and a release or drag-out sends UnClick while a cast is running. Server replies come in
 * through GetSkillState, which starts or ends the cast timer, and through GetSkillEffect, which
 * switches phase. A hide effect moves the button to the explosion phase, and an explosion effect
 * starts a 15-second cooldown and returns it to the hide phase. Update runs both timers and the
 * im_cdState fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class HideSkillCc : MonoBehaviour {

    private int skillState = 0; //0: 隐身状态  1: 爆炸状态
    /// <summary>
    /// While true, every press, release and drag-out is ignored.
    /// </summary>
    private bool cdState = false;
    /// <summary>
    /// Set only by server replies, not by a local press, so presses made before the reply arrives
    /// each send a Click.
    /// </summary>
    private bool gastState = false;

    /// <summary>
    /// dtTime counts down during the cooldown and up during a cast; stateTime is the full length of
    /// whichever is running.
    /// </summary>
    private float dtTime;
    private float stateTime;
    
    private Image im_skillCD;
    void Start()
    {
        EventTriggerListener.Get(this.gameObject).onDown = OnTouchStart;
        EventTriggerListener.Get(this.gameObject).onUp = OnTouchCancle;
        EventTriggerListener.Get(this.gameObject).onDragOut = OnDragOut;

        im_skillCD = transform.FindChild("im_cdState").GetComponent<Image>();

    }
    // Update is called once per frame
    void Update () {


        // The fill shrinks in step with the cooldown: 15 seconds in, it reaches 0, and at 7.5
        // seconds it is 0.5.
        if (cdState)
        {
            dtTime -= Time.deltaTime;
            if (dtTime < 0)
            {
                dtTime = 0f;
                cdState = false;
            }
            im_skillCD.fillAmount = dtTime / stateTime;

        }
        else if (gastState)
        {
            // The cast ends on its own after stateTime, which is 1 second for hide and 0.5 seconds
            // for explosion, even if no Recover message arrives.
            dtTime += Time.deltaTime;
            if (dtTime > stateTime)
            {
                dtTime = 0;
                gastState = false;
            }
        }

        // The space bar drives only the button placed at x 375. OnTouchStart runs once when the
        // key goes down, as a touch does, and sends only while no cast is in progress.
        if (!StaticData.isWhichUWP)
        {
            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (transform.localPosition.x == 375)
                {
                    OnTouchStart(this.gameObject, new Vector2(1, 1));
                }
            }

            if (Input.GetKeyUp(KeyCode.Space))
            {
                if (transform.localPosition.x == 375)
                {
                    OnTouchCancle(this.gameObject);
                }
            }
        }

    }

    void OnDragOut(GameObject go)
    {
        if (cdState)
        { return; }
        // During a cast, drag-out sends UnClick for the skill of the current phase, the same as a
        // release does.
        if (gastState)
        {
            if (skillState == 0)
            {
                Msg msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.UseSkill);
                msg.BeginPack();
                msg.PackByte((byte)MsgConst.SkillState.UnClick);
                msg.PackInt16((short)MsgConst.SkillId.HideSkill);
                msg.EndPack();
                msg.Send();
            }
            else if (skillState == 1)
            {
                Msg msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.UseSkill);
                msg.BeginPack();
                msg.PackByte((byte)MsgConst.SkillState.UnClick);
                msg.PackInt16((short)MsgConst.SkillId.ExplosionSkill);
                msg.EndPack();
                msg.Send();
            }

        }
        
    }
    void OnTouchStart(GameObject go, Vector2 pos)
    {
        if (cdState)
        { return; }
        // Only starts a cast when none is running; the server's Handle reply is what marks the
        // cast as started.
        if(!gastState)
        {
            if (skillState == 0)
            {
                Msg msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.UseSkill);
                msg.BeginPack();
                msg.PackByte((byte)MsgConst.SkillState.Click);
                msg.PackInt16((short)MsgConst.SkillId.HideSkill);
                msg.EndPack();
                msg.Send();
            }
            else if (skillState == 1)
            {
                Msg msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.UseSkill);
                msg.BeginPack();
                msg.PackByte((byte)MsgConst.SkillState.Click);
                msg.PackInt16((short)MsgConst.SkillId.ExplosionSkill);
                msg.EndPack();
                msg.Send();
            }
            
        }
    }
    void OnTouchCancle(GameObject go) 
    {
        if (cdState)
        { return; }
        if (gastState)
        {
            if (skillState == 0)
            {
                Msg msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.UseSkill);
                msg.BeginPack();
                msg.PackByte((byte)MsgConst.SkillState.UnClick);
                msg.PackInt16((short)MsgConst.SkillId.HideSkill);
                msg.EndPack();
                msg.Send();
            }
            else if (skillState == 1)
            {
                Msg msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.UseSkill);
                msg.BeginPack();
                msg.PackByte((byte)MsgConst.SkillState.UnClick);
                msg.PackInt16((short)MsgConst.SkillId.ExplosionSkill);
                msg.EndPack();
                msg.Send();
            }
            
        }
    }

    //接受开始技能/停止施法的消息
    public void GetSkillState(byte _state, short _skillId)
    {
        // Handle starts the local cast timer: 1 second for HideSkill and 0.5 seconds for any other
        // skill id, which also clears the fill.
        if (_state == (byte)MsgConst.SkillState.Handle)
        {
            if (_skillId == (short)MsgConst.SkillId.HideSkill)
            {
                gastState = true; dtTime = 0; stateTime = 1f;
            }
            else
            {
                gastState = true; dtTime = 0; stateTime = 0.5f;
                im_skillCD.fillAmount = 0;
            }
            
        }
        else if (_state == (byte)MsgConst.SkillState.Recover)
        {
            gastState = false;
            dtTime = 0; 
            stateTime = 0;
            im_skillCD.fillAmount = 0;
        }
        else if(_state == (byte)MsgConst.SkillState.Ret_isCasting)
        {
            Debug.LogError("正在施法中");
        }
        else if (_state == (byte)MsgConst.SkillState.Ret_Hiding)
        {
            Debug.LogError("已经隐身");
            gastState = false;
            dtTime = 0; 
            stateTime = 0;
            im_skillCD.fillAmount = 0;
        }
        else if (_state == (byte)MsgConst.SkillState.Ret_NotHide)
        {
            Debug.LogError("未隐身");
            gastState = false;
            dtTime = 0; 
            stateTime = 0;
            im_skillCD.fillAmount = 0;
        }
        else if (_state == (byte)MsgConst.SkillState.Ret_InCd)
        {
            Debug.LogError("CD 中");
            
        }
    }

    //点击技能开启隐身特效，爆炸特效 （消息）
    public void GetSkillEffect(short skillId)
    {
        // After the hide effect, the next press sends ExplosionSkill. gastState is left as it is,
        // so a cast already running continues.
        if (skillId == (short)MsgConst.SkillId.HideSkill)
        {
            //隐身
            skillState = 1;
            dtTime = 0;
            stateTime = 0;
            im_skillCD.fillAmount = 0;

        }
        else if (skillId == (short)MsgConst.SkillId.ExplosionSkill)
        {
            //爆炸
            cdState = true;
            gastState = false;
            dtTime = 15;
            stateTime = 15;
            skillState = 0;
            im_skillCD.fillAmount = 1;
        }
    }

}
