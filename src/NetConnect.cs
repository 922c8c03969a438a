/*
 * Network driver kept across scenes. It ticks MNet every frame, turns Escape into exit dialogs on
 * MsgTipUI, and sends time-check, continue-game and login messages through SendMsgMng.
 */
using UnityEngine;

public class NetConnect : MonoBehaviour {
    private bool isInCheck = false; 
    private bool isReadyExit = false;

    void Awake()
    {
        //获取唯一设备码
        StaticData.deviceUID = PlayerPrefs.GetString("deviceid", string.Empty);
        // The id is read from PlayerPrefs under "deviceid". When it is empty, it is taken from
        // SystemInfo and saved, so later runs reuse the same value.
        if (StaticData.deviceUID == string.Empty)
        {
            StaticData.deviceUID = SystemInfo.deviceUniqueIdentifier;
            PlayerPrefs.SetString("deviceid", StaticData.deviceUID);
        }
    }

    void Start () {
        
        //DontDestroyOnLoad
        if(StaticData.isFirstLogin)
        {
            // Only the first-login instance persists across scenes, and copies created later
            // destroy themselves.
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }
	
	void Update () {
        // Ticked before the exit guard, so network work continues while the exit dialog is open.
        MNet.Get().Tick();

        //退出游戏窗口，避免开启多个
        if (isReadyExit)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Escape))//Esc退出
        {
            if(StaticData.nowSceneId == 1 || StaticData.nowSceneId == 0)
            {
                // isReadyExit blocks further Escape handling until SetExitGameState(false) clears
                // it. The battle dialog (104) sets no such guard.
                isReadyExit = true;
                MsgTipUI.instance.ShowChooseBox(103);
            }else if(StaticData.nowSceneId == 2 || StaticData.nowSceneId == 4 || StaticData.nowSceneId == 5)
            {
                //退出Rvv战斗
                MsgTipUI.instance.ShowChooseBox(104);
            }
            
        }


    }

    //开始获取服务器时间
    public void OpenCheckTime()
    {
        if (!isInCheck)
        {
            isInCheck = true;
            // The first request is sent after 10 seconds, then one every 10 seconds. isInCheck
            // keeps a second call from scheduling a duplicate.
            InvokeRepeating("CheckPer10Sec", 10f, 10f);
        }
    }

    public void StopCheckTime()
    {
        if (isInCheck)
        {
            isInCheck = false;
            CancelInvoke("CheckPer10Sec");
        }
    }

    //每10秒请求时间
    void CheckPer10Sec()
    {
        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGCheckTime);
        msg.BeginPack();
        msg.PackByte(0);
        msg.EndPack();
        msg.Send();
        // After sending, MNet is marked as waiting and its sendTime is reset to 0.
        MNet.Get().isSendState = true;
        MNet.Get().sendTime = 0;
    }



    //退出游戏
    public void SetExitGameState(bool _state)
    {
        if (_state)
        {
            Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGContinuGame);
            msg.BeginPack();
            msg.PackByte(0);
            msg.EndPack();
            msg.Send();

            // Quits only after the continue-game message has been sent.
            Application.Quit();
        }
        else
        {
            isReadyExit = false;
        }
    }

    //服务器连接成功之后请求服务器验证账号
    public void SendLogin()
    {
        // The login goes out 0.5 seconds after this call, packing StaticData.PlayerAccount as a
        // string.
        Invoke("LoginGS",0.5f);
    }

    void LoginGS()
    {
        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGLogin);
        msg.BeginPack();
        msg.PackString(StaticData.PlayerAccount);
        msg.EndPack();
        msg.Send();
    }

   

}
