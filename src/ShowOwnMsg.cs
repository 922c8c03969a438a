/*
 * Drives the in-match HUD for the local player: joystick visibility and layout, picked-up cards, a
 * five-row score board, a weapon-swap button, and special-skill buttons with a 30-second flash
 * cooldown. Start wires up only the parts for the current StaticData.GameChooseMode (0 score
 * board, 1 weapon swap, 2 hide and flash buttons), and later calls assume that setup. Other game
 * code pushes state in through the public methods, while OnClickFlash and onChangeWpn send
 * messages out through SendMsgMng. Skill buttons are shown or hidden by moving them between
 * on-screen positions and an off-screen x of 800, not by deactivating them.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ShowOwnMsg : MonoBehaviour
{
    private SettingUI settingUI;  
    public GameObject cptMsg;
    public Text T_num1;
    public Text T_num2;
    //卡片相关
    public Image[] im_cardIcon;
    private GameObject[] cardParGo;
    //积分相关
    public GameObject scoreMsg;
    private Text T_ownGride;
    private Text T_ownName;
    private Text T_ownScore;
    private Text[] T_scoreName;
    private Text[] T_scoreNum;
    //用来处理卡片的个数
    private int cardUseNum=0;
    /// <summary>
    /// 9 marks the player as outside the five shown rows; ResetHighScore restores it, and
    /// UpdateHighScore treats any value above 5 as unranked.
    /// </summary>
    private int ownRankNum = 9;
    private int[] scoreNum;
    private string[] scoreName;
    //移动+攻击遥控杆
    public GameObject joyMoveStick;
    public GameObject joyRotateStick;
    public GameObject fireStick;
    private Image wpnStick;
    private Image fireBtn;
    //瞬间闪回
    public Transform btn_flash;
    public Transform btn_hide;
    private Image im_flashCD;
    private GameObject im_hideShow1;
    private GameObject im_hideShow2;
    //防御、攻击/治疗
    public Transform btn_cure;
    public Transform btn_rescure;
    //闪现,每30秒可以使用一次
    private bool isFlashUsed;
    private float flashCDTime;
    //切换武器
    public GameObject btn_changeWpn;
    private Image im_newWpn;
    /// <summary>
    /// Ids of the equipped and the spare weapon in mode 1; 0 in nextWpnId means no spare, and
    /// UpdateWpnStick swaps the two.
    /// </summary>
    private int nowWpnId;
    private int nextWpnId;

    /// <summary>
    /// Cached on the first SetOpnToSelf call; SetJoyState uses them, so it needs SetOpnToSelf to
    /// have run first.
    /// </summary>
    private JoystackTouchCc joyTouchCc;
    private JoystackRotateCc joyRotateCc;
    private FireCc fireCc;
    // Use this for initialization
    void Start()
    {
        // Without the isWhichUWP flag the three sticks are shrunk to zero scale, so they stay
        // active but invisible, and Update takes the Space key for flash instead.
        if (!StaticData.isWhichUWP)
        {
            joyMoveStick.transform.localScale = Vector3.zero;
            joyRotateStick.transform.localScale = Vector3.zero;
            fireStick.transform.localScale = Vector3.zero;
        }
        else
        {
            joyMoveStick.transform.localScale = Vector3.one;
            joyRotateStick.transform.localScale = Vector3.one;
            fireStick.transform.localScale = Vector3.one;
        }
        AudioControl.GetInstance().playBGMAudio();
        //更新武器
        wpnStick = joyRotateStick.transform.FindChild("RotateControl").GetComponent<Image>();
        fireBtn = fireStick.GetComponent<Image>();
        //更新卡片
        cardParGo = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Each card slot is the grandparent of its icon; im_cardIcon needs at least 10
            // entries.
            cardParGo[i] = im_cardIcon[i].transform.parent.parent.gameObject;
        }
        //更新设置
        UpdateOpnMode();
        //积分
        if (StaticData.GameChooseMode == 0)
        {
            scoreMsg.SetActive(true);
            T_ownGride = scoreMsg.transform.FindChild("T_ownGride").GetComponent<Text>();
            T_ownName = scoreMsg.transform.FindChild("T_ownName").GetComponent<Text>();
            T_ownScore = scoreMsg.transform.FindChild("T_ownScore").GetComponent<Text>();
            T_scoreName = new Text[5];
            T_scoreNum = new Text[5];
            for (int i=1;i<6;i++)
            {
                T_scoreName[i - 1] = scoreMsg.transform.FindChild("T_scoreName"+i).GetComponent<Text>();
                T_scoreNum[i - 1] = scoreMsg.transform.FindChild("T_scoreNum"+i).GetComponent<Text>();
            }
            scoreNum = new int[5];
            scoreName = new string[5];
            ResetHighScore();
        }
        else if (StaticData.GameChooseMode == 1)
        {
            cptMsg.SetActive(true);
            nowWpnId = StaticData.roles_wpnChoose1[StaticData.role_now - 1];
            nextWpnId = StaticData.roles_wpnChoose2[StaticData.role_now - 1];
            // A spare weapon puts the swap button on screen at y -110 with the spare's icon;
            // without one the button sits at y -1000, off screen.
            if (nextWpnId != 0)
            {
                int ListId = 0;
                if (StaticData.roles_wpnChoose2[StaticData.role_now - 1] < 10000)
                {
                    // Ids under 10000 give the list number directly, so 3005 / 1000 = 3; larger
                    // ids go through role_weaponAll's ListId.
                    ListId = StaticData.roles_wpnChoose2[StaticData.role_now - 1] / 1000;
                }
                else
                {
                    ListId = StaticData.role_weaponAll[StaticData.roles_wpnChoose2[StaticData.role_now - 1]].ListId / 1000;
                }
                im_newWpn = btn_changeWpn.transform.FindChild("im_newWpn").GetComponent<Image>();
                btn_changeWpn.transform.localPosition = new Vector3(360, -110, 0);
                im_newWpn.sprite = MyTools.LoadSprite("pic/weaponIcon/im_changeWpn" + ListId);
            }
            else
            {
                btn_changeWpn.transform.localPosition = new Vector3(360, -1000, 0);
            }
        }else if (StaticData.GameChooseMode == 2)
        {
            im_flashCD = btn_flash.FindChild("im_cdState").GetComponent<Image>();
            im_hideShow1 = btn_hide.FindChild("im_skill1").gameObject;
            im_hideShow2 = btn_hide.FindChild("im_skill2").gameObject;
            // im_flashCD is assigned only here, in mode 2, and Update, UseSkill type 3 and
            // SetSpecicalSkillShow id 2 all read it.
            im_hideShow2.SetActive(false);
        }
    }

    private void Update()
    {
        //闪现的CD
        if (isFlashUsed)
        {
            // The fill drains from 1 to 0 over 30 seconds; 12 seconds in, flashCDTime is 18 and
            // fillAmount is 0.6.
            flashCDTime -= Time.deltaTime;
            im_flashCD.fillAmount = flashCDTime / 30;
            if (flashCDTime < 0)
            {
                flashCDTime = 0;
                isFlashUsed = false;
                im_flashCD.fillAmount = 0;
            }
        }
        if (!StaticData.isWhichUWP && Input.GetKeyDown(KeyCode.Space))
        {
            // x 375 is the position SetSpecicalSkillShow gives the flash button when the skill is
            // granted, so Space works only while that button is shown.
            if (btn_flash.localPosition.x == 375)
            {
                OnClickFlash();
            }
        }
    }

    /// <summary>
    /// 切换操作模式
    /// </summary>
    public void UpdateOpnMode()
    {
        // Operation mode 0 puts the rotate stick at y -240 and the fire stick at y -480; any other
        // mode swaps the two heights and keeps each x.
        if (StaticData.GameOpnMode == 0)
        {
            Vector3 vec = joyRotateStick.transform.localPosition;
            vec.y = -240;
            joyRotateStick.transform.localPosition = vec;
            vec = fireStick.transform.localPosition;
            vec.y = -480;
            fireStick.transform.localPosition = vec;
        }
        else
        {
            Vector3 vec = joyRotateStick.transform.localPosition;
            vec.y = -480;
            joyRotateStick.transform.localPosition = vec;
            vec = fireStick.transform.localPosition;
            vec.y = -240;
            fireStick.transform.localPosition = vec;
        }
    }

    /// <summary>
    /// 将遥控杆对准自己的角色
    /// </summary>
    /// <param name="self"></param>
    public void SetOpnToSelf(GameObject self)
    {
        // Each controller is found once and cached, then pointed at the given player before all
        // three sticks are activated.
        if (joyTouchCc == null)
        {
            joyTouchCc = joyMoveStick.transform.FindChild("TouchArea").GetComponent<JoystackTouchCc>();
        }
        joyTouchCc.setPlayer(self);
        if (joyRotateCc == null)
        {
            joyRotateCc = joyRotateStick.transform.FindChild("RotateControl").GetComponent<JoystackRotateCc>();
        }
        joyRotateCc.setPlayer(self);
        if (fireCc == null)
        {
            fireCc = fireStick.GetComponent<FireCc>();
        }
        fireCc.setPlayer(self);
        SetJoyState(true);
    }

    /// <summary>
    /// 设置遥控杆
    /// </summary>
    /// <param name="_state"></param>
    public void SetJoyState(bool _state)
    {
        // Turning off first cancels any touch in progress on each stick, then deactivates all
        // three; turning on only activates them.
        if (!_state)
        {
            joyTouchCc.TouchCancle();
            joyRotateCc.TouchCancle();
            fireCc.TouchCancle();
        }
        joyMoveStick.SetActive(_state);
        joyRotateStick.SetActive(_state);
        fireStick.SetActive(_state);
    }

    /// <summary>
    /// 更新玩家控制区域
    /// </summary>
    /// <param name="_wpnId"></param>
    public void UpdateWpnStick(int _wpnId)
    {
        // The operation sprite comes from the weapon's list number, found the same way as in
        // Start, and is used for both the rotate stick and the fire button.
        int ListId=0;
        if(_wpnId < 10000)
        {
            ListId = _wpnId / 1000;
        }
        else
        {
            ListId = StaticData.role_weaponAll[_wpnId].ListId / 1000;
        }
        //更新摇杆武器
        wpnStick.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnOprt"+ListId);
        wpnStick.SetNativeSize();
        fireBtn.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnOprt" + ListId);
        fireBtn.SetNativeSize();
        // In mode 1, a weapon other than the current one swaps current and spare: with now 1001
        // and spare 2003, a call with 2003 leaves now 2003, spare 1001, and the swap button
        // showing list 1.
        if(StaticData.GameChooseMode == 1 && _wpnId != nowWpnId)
        {
            int lastId = nextWpnId;
            nextWpnId = nowWpnId;
            nowWpnId = lastId;
            if (nextWpnId != 0)
            {
                if (nextWpnId < 10000)
                {
                    ListId = nextWpnId / 1000;
                }
                else
                {
                    ListId = StaticData.role_weaponAll[nextWpnId].ListId / 1000;
                }
                im_newWpn.sprite = MyTools.LoadSprite("pic/weaponIcon/im_changeWpn" + ListId);
            }
        }
    }

    /// <summary>
    /// 拾取一张卡片
    /// </summary>
    public void UpdateCard(short _id)
    {
        // Fills the next free slot in order; once 10 slots are filled, further cards are ignored.
        if (cardUseNum < 10)
        {
            string picPath = "pic/cardIcon/im_cardIcon" + _id;
            Sprite sp = MyTools.LoadSprite(picPath);
            im_cardIcon[cardUseNum].sprite = sp;
            cardParGo[cardUseNum].SetActive(true);
            cardUseNum++;
        }
    }

    /// <summary>
    /// 放弃一张卡片
    /// </summary>
    /// <param name="_id"></param>
    public void DeleteCard(int _id)
    {
        // With one card left, slot 0 is hidden whatever _id is.
        if (cardUseNum == 1)
        {  
            cardParGo[0].SetActive(false);
            cardUseNum--;
        }
        else
        {
            // Later sprites move one slot left and the last filled slot is hidden: deleting index
            // 1 of 4 copies slots 2 and 3 into 1 and 2, hides slot 3 and leaves 3 cards.
            for (int index = _id; index < cardUseNum - 1; index++)
            {
                cardParGo[index].SetActive(true);
                im_cardIcon[index].sprite = im_cardIcon[index + 1].sprite;
            }
            cardParGo[cardUseNum - 1].SetActive(false);
            cardUseNum--;
        }
    }

    /// <summary>
    /// 重置自身UI显示
    /// </summary>
    public void ResetOwnMsgShow()
    {
        // Clears cards and scores only in mode 0, the only mode whose score texts Start looks up.
        if (StaticData.GameChooseMode == 0)
        {
            cardUseNum = 0;
            for (int i = 0; i < 10; i++)
            {
                cardParGo[i].SetActive(false);
            }
            //重置积分
            ResetHighScore();
        }
        
    }

    /// <summary>
    /// 更新积分
    /// </summary>
    public void UpdateHighScore(int nowExpNum)
    {
        //现在排名在4~9
        if (ownRankNum>5)
        {
            // Walks upward from the last row while the score is strictly higher, so ownIndex ends
            // at the highest row beaten in an unbroken run; a tie does not count.
            int ownIndex = ownRankNum;
            for (int i = 4; i >= 0;i--)
            {
                if(nowExpNum > scoreNum[i])
                {
                    ownIndex = i;
                }else
                {
                    break;
                }
            }
            // With rows 50, 40, 30, 20, 10 and a score of 35, ownIndex is 2: rows 3 and 4 take the
            // old rows 2 and 3, the player goes into row 2, and the rank becomes 3. If the last
            // row is not beaten, nothing is inserted and the rank stays above 5.
            if(ownIndex < 5)
            {
                for(int i = 4; i > ownIndex; i--)
                {
                    scoreName[i] = scoreName[i-1];
                    scoreNum[i] = scoreNum[i-1];
                }
                scoreName[ownIndex] = StaticData.PlayerName;
                scoreNum[ownIndex] = nowExpNum;
                ownRankNum = ownIndex + 1;
            }
        }
        else
        {
            // Already ranked: the player's own row takes the new score, then swaps upward while it
            // is strictly higher than the row above, lowering ownRankNum at each step; rank 3 with
            // 50 and 40 above and a new 45 ends at rank 2.
            scoreNum[ownRankNum - 1] = nowExpNum;
            for (int i = ownRankNum-1;i>0;i--)
            {
                if(nowExpNum > scoreNum[i - 1])
                {
                    scoreName[i] = scoreName[i - 1];
                    scoreNum[i] = scoreNum[i - 1];
                    scoreName[i - 1] = StaticData.PlayerName;
                    scoreNum[i - 1] = nowExpNum;
                    ownRankNum--;
                }else
                {
                    break;
                }
            }
        }
        // Every row, the own score and the rank are redrawn after each call; after ResetHighScore,
        // an unranked player's rank shows 9.
        for (int i = 0; i < 5; ++i)
        {
            T_scoreName[i].text = scoreName[i];
            T_scoreNum[i].text = scoreNum[i].ToString();
        }
        T_ownScore.text = nowExpNum.ToString();
        T_ownGride.text = ownRankNum.ToString();
    }

    /// <summary>
    /// 重置积分
    /// </summary>
    public void ResetHighScore()
    {
        // Uses the score texts and arrays that Start creates only in mode 0; the own name comes
        // from StaticData.PlayerName.
        T_ownGride.text = "0";
        T_ownName.text = StaticData.PlayerName;
        T_ownScore.text = "0";
        for (int i = 1; i < 6; ++i)
        {
            T_scoreName[i - 1].text = string.Empty;
            T_scoreNum[i - 1].text = string.Empty;
            scoreNum[i - 1] = 0;
            scoreName[i - 1] = string.Empty;
        }
        ownRankNum = 9;
    }

    /// <summary>
    /// The settings canvas is loaded from Resources and instantiated on first use, then reused; the
    /// popup sound plays only on that first creation, and the button sound plays on every call.
    /// </summary>
    public void onSetting()
    {
        if (settingUI == null)
        {
            GameObject pre = Resources.Load("Prefabs/UI/SettingCanvas", typeof(GameObject)) as GameObject;
            GameObject go = GameObject.Instantiate(pre) as GameObject;
            go.name = "SettingCanvas";
            settingUI = go.GetComponent<SettingUI>();
            AudioControl.GetInstance().playWhichAudio(go.gameObject, "ui_dlg_popup");
        }
        AudioControl.GetInstance().playWhichAudio(GameObject.Find("MainCanvas/btn_setting").gameObject, "ui_button_push");
        settingUI.ShowUI();
    }

    public void GetRankMsg(byte _ownRank, int _ownScore, byte _ownKill, byte _num, String[] _scoreName, int[] _sNum, byte[] _killNum)
    {
        // A rank of 0 leaves the own rank and texts unchanged; otherwise the own score text shows
        // _ownKill.
        if (_ownRank != 0)
        {
            ownRankNum = _ownRank;
            T_ownScore.text = _ownKill.ToString();
            T_ownGride.text = _ownRank.ToString();
        }
      
        for (int i = 0; i < 5; ++i)
        {
            // Up to _num rows, at most 5, take the given names and kill counts; the remaining rows
            // are emptied and their numbers zeroed.
            if (i < _num)
            {
                scoreName[i] = _scoreName[i];
                scoreNum[i] = _killNum[i];
                T_scoreName[i].text = scoreName[i];
                T_scoreNum[i].text = scoreNum[i].ToString();
            }
            else
            {
                scoreName[i] = string.Empty;
                scoreNum[i] = 0;
                T_scoreName[i].text = scoreName[i];
                T_scoreNum[i].text = string.Empty;
            }
        }
    }

    public void UpdateGroupKill(byte kill1, byte kill2)
    {
        T_num1.text = kill1.ToString();
        T_num2.text = kill2.ToString();
    }
    /// <summary>
    /// 使用技能冷却状态
    /// </summary>
    /// <param name="_state">0为使用 1为CD</param>
    public void UseSkill(byte _state,byte _type)
    {
        // Any _state other than 0 does nothing for every type. Type 1 shows im_skill2 instead of
        // im_skill1, type 2 shows im_skill1 again, and type 3 starts the 30-second flash cooldown.
        switch(_type)
        {
            case 1:
                if(_state == 0)
                {
                    im_hideShow1.SetActive(false);
                    im_hideShow2.SetActive(true);
                }
                break;
            case 2:
                if(_state == 0)
                {
                    im_hideShow1.SetActive(true);
                    im_hideShow2.SetActive(false);
                }
                break;
            case 3:
                if(_state == 0)
                {
                    AudioControl.GetInstance().playWhichAudio(base.gameObject, "adv_skill_hidden");
                    isFlashUsed = true;
                    flashCDTime = 30;
                }
                break;
        }
    }

    /// <summary>
    /// 赋予角色专属技能
    /// </summary>
    /// <param name="_state">True获得技能,False减少技能</param>
    /// <param name="_id">1隐身，2闪现，3治疗，4防御增强</param>
    public void SetSpecicalSkillShow(bool _state,int _id)
    {
        // Granted skills sit at (375, -125) and removed ones at (800, -40). Ids 3 and 4 instead
        // trade places along x with the rotate and fire sticks: btn_cure or btn_rescure takes x
        // 511 while the sticks move to 800, and they switch back when the skill is removed.
        switch(_id)
        {
            case 1:
                if(_state)
                {
                    btn_hide.localPosition = new Vector3(375, -125, 0);
                }
                else
                {
                    btn_hide.localPosition = new Vector3(800, -40, 0);
                }
                break;
            case 2:
                if (_state)
                {
                    btn_flash.localPosition = new Vector3(375, -125, 0);
                    // Clearing the fill hides any cooldown overlay, but isFlashUsed and
                    // flashCDTime are left as they are.
                    im_flashCD.fillAmount = 0;
                }
                else
                {
                    btn_flash.localPosition = new Vector3(800, -40, 0);
                    im_flashCD.fillAmount = 0;
                }
                break;
            case 3:
                if (_state)
                {
                    Vector3 vRot = joyRotateStick.transform.localPosition;
                    Vector3 vFire = fireStick.transform.localPosition;
                    vRot.x = 800;
                    vFire.x = 800;
                    Vector3 vRes = btn_cure.transform.localPosition;
                    vRes.x = 511;
                    joyRotateStick.transform.localPosition = vRot;
                    fireStick.transform.localPosition = vFire;
                    btn_cure.transform.localPosition = vRes;
                }
                else
                {
                    Vector3 vRot = joyRotateStick.transform.localPosition;
                    Vector3 vFire = fireStick.transform.localPosition;
                    vRot.x = 511;
                    vFire.x = 511;
                    Vector3 vRes = btn_cure.transform.localPosition;
                    vRes.x = 800;
                    joyRotateStick.transform.localPosition = vRot;
                    fireStick.transform.localPosition = vFire;
                    btn_cure.transform.localPosition = vRes;
                }
                break;
            case 4:
                if (_state)
                {
                    Vector3 vRot = joyRotateStick.transform.localPosition;
                    Vector3 vFire = fireStick.transform.localPosition;
                    vRot.x = 800;
                    vFire.x = 800;
                    Vector3 vRes = btn_rescure.transform.localPosition;
                    vRes.x = 511;
                    joyRotateStick.transform.localPosition = vRot;
                    fireStick.transform.localPosition = vFire;
                    btn_rescure.transform.localPosition = vRes;
                }
                else
                {
                    Vector3 vRot = joyRotateStick.transform.localPosition;
                    Vector3 vFire = fireStick.transform.localPosition;
                    vRot.x = 511;
                    vFire.x = 511;
                    Vector3 vRes = btn_rescure.transform.localPosition;
                    vRes.x = 800;
                    joyRotateStick.transform.localPosition = vRot;
                    fireStick.transform.localPosition = vFire;
                    btn_rescure.transform.localPosition = vRes;
                }
                break;
        }
    }

    /// <summary>
    /// 闪回按钮
    /// </summary>
    public void OnClickFlash()
    {
        // The blink sound plays on every press. The UseSkill message with Click state and skill 3
        // is sent only when no cooldown runs and the player's NPC in allNpc is not isDid. The
        // cooldown itself starts only when UseSkill is called with type 3.
        AudioControl.GetInstance().playWhichAudio(base.gameObject, "adv_skill_blink");
        if (!isFlashUsed)
        {
            GameObject go = GameManager.GetInstance().allNpc[StaticData.PlayerGid];
            NpcValue npc = go.GetComponent<NpcValue>();
            if (!npc.isDid)
            {
                Msg ms = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.UseSkill);
                ms.BeginPack();
                ms.PackByte((byte)MsgConst.SkillState.Click);
                ms.PackInt16(3);
                ms.EndPack();
                ms.Send();
            }
        }
    }

    /// <summary>
    /// 切换武器
    /// </summary>
    public void onChangeWpn()
    {
        // Sends the spare weapon id as the new equipment; current and spare are swapped later,
        // when UpdateWpnStick gets a weapon other than the current one.
        AudioControl.GetInstance().playWhichAudio(base.gameObject, "ui_set_item");
        Msg ms = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.ChangeEquipments);
        ms.BeginPack();
        ms.PackInt32(nextWpnId);
        ms.EndPack();
        ms.Send();
    }
}
