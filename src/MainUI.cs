/*
 * Runs the main-menu screen. On Start it fills the name, the three property labels and the day
 * counter from StaticData, starts the music, plays the guidance animations when guidance is
 * flagged, wires eight diamond-buy buttons, and sets the lottery and task highlights through
 * MainMenuManager. Mode buttons send an enter-scene message with a mode byte; buy buttons send a
 * buy message and set isWaiting until SetBuyState handles the reply. The match layer is found or
 * instantiated on first show, and a repeating one-second invoke counts waiting seconds until
 * HideMatchLayer cancels it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class MainUI : MonoBehaviour
{
    public GameObject guidance;

    public Text T_name;
    public Image S_exp;
    public Text T_prop1;
    public Text T_prop2;
    public Text T_prop3;
    public Text dayNum;


    Canvas matchCanvas;
    Text T_matchTime;

    public GameObject P_coinBuy;
    public GameObject P_diaBuy;



    /// <summary>
    /// Seconds shown in the match label; reset to 0 at each new match start.
    /// </summary>
    int prepareTime = 0;

    /// <summary>
    /// Stops a second ShowMatchLayer during a match from adding another InvokeRepeating, which
    /// would make the counter tick twice per second.
    /// </summary>
    bool isMatchState = false;
    /// <summary>
    /// Shared by both buy handlers, so a coin purchase and a diamond purchase cannot be pending at
    /// once.
    /// </summary>
    bool isWaiting = false;

    void Awake()
    {
        // Set in Awake so the scene id is already in place when other objects run Start.
        StaticData.nowSceneId = 1;
    }

    // Use this for initialization
    void Start()
    {
        // The label shows days left out of 20.
        dayNum.text = (20 - StaticData.dayNUM).ToString();

        AudioControl.GetInstance().playBGMAudio();
        InitMainUI();
        if (StaticData.isGuidance)
        {
            guidance.SetActive(true);
            guidance.transform.localPosition = Vector3.zero;
            btnUIAnim();
        }

        InitDiaBuyData();

        if (StaticData.isShowLottery[0] || StaticData.isShowLottery[1] || StaticData.isShowLottery[2])
        {
            MainMenuManager.GetInstance().lotteryHDShow(true);
        }
        else
        {
            MainMenuManager.GetInstance().lotteryHDShow(false);
        }
        MainMenuManager.GetInstance().taskHDShow();
    }


    void InitDiaBuyData()
    {
        // Buttons btn_buy1 to btn_buy8 get ids i*100+2: 102, 202, up to 802.
        for (int i = 1; i <= 8; i++)
        {
            // Copying i into a loop-local variable gives each lambda its own value; a for-loop
            // variable is shared by all iterations, so capturing i would send 902 from every
            // button.
            int listId = i * 100 + 2;
            string btnName = "btn_buy" + i.ToString();
            GameObject buyBtnGo = P_diaBuy.transform.FindChild(btnName).gameObject;
            Button btn = buyBtnGo.GetComponent<Button>();
            btn.onClick.AddListener(() =>
            {
                OnBuyDiamond(listId);
            });
        }
    }

    /// <summary>
    /// The event is static, so handlers stay attached independently of this instance;
    /// Dia1ClickEvent passes this as the sender and does nothing when there are no subscribers.
    /// </summary>
    public static event EventHandler DiaEvent;
    public void Dia1ClickEvent()
    {
        if (DiaEvent != null)
        {
            DiaEvent(this, EventArgs.Empty);
        }
    }

    void InitMainUI()
    {
        T_name.text = StaticData.PlayerName;
        T_prop1.text = StaticData.role_prop1.ToString();
        T_prop2.text = StaticData.role_prop2.ToString();
        T_prop3.text = StaticData.role_prop3.ToString();
    }

    /*0：修改天数，1：修改钻石，2：修改金币*/
    public void UpdatePropShow(int _id)
    {
        // Any id other than 0, 1 or 2 changes nothing.
        switch (_id)
        {
            case 0:
                T_prop1.text = StaticData.role_prop1.ToString();
                // The clamp runs before the label is set, so a value above 20 shows 0.
                if (StaticData.dayNUM >= 20)
                {
                    StaticData.dayNUM = 20;
                }
                //显示的天数为总天数-已过天数
                dayNum.text = (20 - StaticData.dayNUM).ToString();

                break;
            case 1:
                T_prop2.text = StaticData.role_prop2.ToString();
                break;
            case 2:
                T_prop3.text = StaticData.role_prop3.ToString();
                break;
        }
    }

    public void OnClick2()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        MainMenuManager.GetInstance().ShowDressCanvas();
    }

    /// <summary>
    /// 将玩家发送到单人游戏界面
    /// </summary>
    public void OnSingleMode()
    {

        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        StaticData.isGameEndState = false;

        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGEnterScene);
        msg.BeginPack();
        msg.PackString(StaticData.PlayerName);
        msg.PackByte(0);
        msg.EndPack();
        msg.Send();
    }
    /// <summary>
    /// 将玩家发送到竞技模式
    /// </summary>
    public void OnCptMode()
    {
    }
    /// <summary>
    /// 将玩家发送到练习模式
    /// </summary>
    public void OnCptMode2()
    {
        StaticData.isGameEndState = false;

        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGEnterScene);
        msg.BeginPack();
        msg.PackString(StaticData.PlayerName);
        msg.PackByte(2);
        msg.EndPack();
        msg.Send();
    }
    /// <summary>
    /// 将玩家发送到挑战模式
    /// </summary>
    public void OnRiskMode()
    {
        StaticData.isGameEndState = false;

        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGEnterScene);
        msg.BeginPack();
        msg.PackString(StaticData.PlayerName);
        msg.PackByte(3);
        msg.EndPack();
        msg.Send();
    }
    public void OnBag()
    {
        MainMenuManager.GetInstance().SetBagState(true);
    }
    public void OnLottery()
    {
        MainMenuManager.GetInstance().SetLotteryState(true);
    }
    public void OnTask()
    {
        MainMenuManager.GetInstance().SetTaskState(true);
        // The flag is cleared before taskHDShow so the refreshed highlight reflects the opened
        // task panel.
        MainMenuManager.GetInstance().IsShowTask = false;
        MainMenuManager.GetInstance().taskHDShow();
    }


    /// <summary>
    /// 取消匹配
    /// </summary>
    public void QuitMatch()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // Byte 0 is sent on this message to leave matching; the layer is hidden locally without
        // waiting for a reply.
        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGContinuGame);
        msg.BeginPack();
        msg.PackByte(0);
        msg.EndPack();
        msg.Send();

        HideMatchLayer();
    }

    public void ShowMatchLayer()
    {
        // The canvas and label are looked up only once. An existing MatchCanvas in the scene is
        // reused; otherwise the prefab is instantiated at (640, 360).
        if (matchCanvas == null)
        {
            GameObject matchGo = GameObject.Find("MatchCanvas");
            if (matchGo == null)
            {
                GameObject matchPrefab = Resources.Load("Prefabs/UI/MatchCanvas", typeof(GameObject)) as GameObject;
                matchGo = Instantiate<GameObject>(matchPrefab);
                matchGo.transform.localPosition = new Vector3(640, 360, 0);
            }
            if (matchGo != null)
            {
                matchCanvas = matchGo.GetComponent<Canvas>();
            }
            Transform matchLayer = matchGo.transform.FindChild("MatchLayer");
            T_matchTime = matchLayer.FindChild("T_time1").GetComponent<Text>();
        }
        matchCanvas.enabled = true;
        if (!isMatchState)
        {
            isMatchState = true;
            prepareTime = 0;
            T_matchTime.text = ">>正在匹配(" + prepareTime.ToString() + "秒)<<";
            // The first tick comes after one second and then every second after; WaitForTime is
            // named by string, as CancelInvoke in HideMatchLayer also requires.
            InvokeRepeating("WaitForTime", 1f, 1f);
        }
    }

    public void HideMatchLayer()
    {
        // matchCanvas is only set by ShowMatchLayer; with no match started there is nothing to hide.
        if (matchCanvas != null) matchCanvas.enabled = false;
        isMatchState = false;
        CancelInvoke("WaitForTime");
    }

    void WaitForTime()
    {
        prepareTime++;
        T_matchTime.text = ">>正在匹配(" + prepareTime.ToString() + "秒)<<";
    }

    public void onReturnLogin()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        RegisterEvent.isRegister = false;
        MsgTipUI.instance.ShowChooseBox(102);

    }

    public void OnSureReturn()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        StaticData.isFirstLogin = false;
        // A non-additive LoadScene completes on a later frame, so the two logout calls after it
        // still run from this scene.
        SceneManager.LoadScene("LoginScene");
        RegisterEvent.jo.Call("logoutEvent");//调用接口，退出登录
        RegisterEvent.jo.Call("closePD");
    }


    public void btnUIOnClick()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // The guidance button routes through LoadingScene, which gets its target scene name from
        // StaticData.loadSceneName.
        StaticData.isFight = true;
        StaticData.GameChooseMode = 0;
        StaticData.loadSceneName = "Guidance";
        SceneManager.LoadScene("LoadingScene");
    }
    /*引导光环，UI动画*/
    void btnUIAnim()
    {
        // GameObject.Find returns only active objects, so these five buttons must be active when
        // guidance starts.
        GameObject.Find("btn_C_1").GetComponentInChildren<Animator>().SetTrigger("isBtnC");
        GameObject.Find("btn_C_2").GetComponentInChildren<Animator>().SetTrigger("isBtnC");
        GameObject.Find("btn_C_3").GetComponentInChildren<Animator>().SetTrigger("isBtnC");
        GameObject.Find("btn_H_1").GetComponentInChildren<Animator>().SetTrigger("isBtnH1");
        GameObject.Find("btn_H_2").GetComponentInChildren<Animator>().SetTrigger("isBtnH2");
    }

    #region 钻石购买金币
    public void OnShowBuyCoin()
    {
        P_coinBuy.SetActive(true);
    }

    public void OnCloseBuyCoin()
    {
        P_coinBuy.SetActive(false);
    }

    public void OnBuyCoin()
    {
        if (isWaiting)
        {
            return;
        }
        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGBuy);
        msg.BeginPack();
        // A coin purchase sends byte 1 with no id; a diamond purchase sends byte 0 followed by the
        // list id as a short.
        msg.PackByte(1);
        msg.EndPack();
        msg.Send();
        isWaiting = true;
    }

    #endregion

    #region 金币购买钻石
    public void OnShowBuyDia()
    {
        P_diaBuy.SetActive(true);
    }
    public void OnCloseBuyDia()
    {
        P_diaBuy.SetActive(false);
    }
    public void OnBuyDiamond(int _id)
    {
        if (isWaiting)
        {
            return;
        }
        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGBuy);
        msg.BeginPack();
        msg.PackByte(0);
        msg.PackInt16((short)_id);
        msg.EndPack();
        msg.Send();
        isWaiting = true;
    }


    #endregion

    /*_type=0,购买成功；_type=1，高级精力药水，满值驾驶天数*/
    public void SetBuyState(byte _state, byte _type, short _num, byte _dayNum)
    {
        // Cleared before the state check, so every reply unblocks further purchases.
        isWaiting = false;
        if (_state == 0)
        {
            if (_type == 0)
            {
                MsgTipUI.instance.ShowMsgBox(444);
            }
            else if (_type == 1)
            {
                MsgTipUI.instance.ShowMsgBox(444);
                // Only the stored day count changes here; the day label is redrawn by
                // UpdatePropShow(0).
                StaticData.dayNUM = _dayNum;
            }
        }
        else if (_state == 1)
        {
            MsgTipUI.instance.ShowMsgBox(304);
        }
        else if (_state == 2)
        {
            MsgTipUI.instance.ShowMsgBox(314);
        }
        else
        {
            // Unknown states are only logged, with no message box.
            Debug.Log("error " + _state + "," + _type + "," + _num);
        }
    }

}
