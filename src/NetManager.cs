/*
 * Starts server connections and sends each server callback to the manager of the current scene. On
 * first access the singleton initialises MNet and SendMsgMng. OnLogin checks reachability, then
 * connects and sends a login message, or shows a network tip on failure. EnterReady, InGame,
 * SureSelectRole and EnterSceneRet branch on StaticData.nowSceneId: scene 0 goes to LoginManager,
 * 1 to MainMenuManager and 2 to GameManager. isNetState is shared between ConnectServer and
 * ShowNetOffTip so that at most one tip appears per connection.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NetManager
{

    private static NetManager ms_Ptr = null;

    /// <summary>
    /// Set true by ConnectServer and cleared by ShowNetOffTip, which does nothing while it is
    /// false.
    /// </summary>
    private bool isNetState;//ture为网络连接状态

    private NetConnect netConnect;

    public NetManager()
    {

    }
    public static NetManager GetInstance()
    {
        if (ms_Ptr == null)
        {
            ms_Ptr = new NetManager();

            ms_Ptr.Start();
        }
        return ms_Ptr;
    }

    /// <summary>
    /// The Get calls make sure both networking singletons exist before any message is sent.
    /// </summary>
    private void Start()
    {
        MNet.Get();
        SendMsgMng.Get();
    }

	/// <summary>
	/// 打开GS 登录按钮
	/// </summary>
    public void OnLogin()
    {
        checkNet();
    }


    /// <summary>
    /// 检查网络情况
    /// </summary>
    private void checkNet()
    {
        // Carrier data and local area network both lead to the same connect path.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {//无网络状态
            ShowNetOffTip(2, 109);
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {//3G网络
            ConnectServer();
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {//wifi网络
            ConnectServer();
        }
    }

    private void ConnectServer()
    {
        isNetState = true;
		
		Debug.Log("连接服务器:" + StaticData.ServerIP + "   "+ StaticData.ServerPort);

		// The SERVER_IP environment variable replaces StaticData.ServerIP when it is set. The port
		// always comes from StaticData.
		bool isConnect = MNet.Get().Connect(System.Environment.GetEnvironmentVariable("SERVER_IP") ?? StaticData.ServerIP, StaticData.ServerPort);
        if (isConnect)
        {
            // Packs the device id and then the channel string, in that order, into the login
            // message.
            Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCBLogin);
            msg.BeginPack();
            msg.PackString(StaticData.deviceUID);
            msg.PackString(StaticData.strQuDao);
			msg.EndPack();
            msg.Send();
        }
        else
        {
            ShowNetOffTip(2, 110);
        }
    }

	/// <summary>
	/// NET 重连服务器 连接成功
	/// </summary>
    public void LogGS()
    {
        NetConnect netConnect = GameObject.Find("NetOffCanvas").GetComponent<NetConnect>();
        netConnect.SendLogin();
    }

	/// <summary>
	/// 开始匹配
	/// </summary>
    public void EnterReady()
    {
        // Restarts the connection check timer, then acts by scene. Scene 0 only sets isInGame,
        // which lets LoginManager.EnterNext(1) proceed.
        NetConnect netConnect = GameObject.Find("NetOffCanvas").GetComponent<NetConnect>();
        if (netConnect != null)
        {
            netConnect.OpenCheckTime();//匹配成功 打开网络监听
        }
        if (StaticData.nowSceneId == 0)
        {
            LoginManager.GetInstance().isInGame = true;
        }
        else if (StaticData.nowSceneId == 1)
        {
            MainMenuManager.GetInstance().EnterReady();
        }
        else if (StaticData.nowSceneId == 2)
        {
            GameManager.GetInstance().EnterReady();
        }

    }
    /// <summary>
    /// 服务器重连
    /// </summary>
    public void InGame()
    {
        Debug.Log("InGame");
        // Scene 0 shows the login tip, which clears isInGame. Scenes 1 and 2 resend the
        // select-player message with the current role, as MainMenuManager.EnterReady does.
        if (StaticData.nowSceneId == 0)
        {
            LoginManager.GetInstance().ShowTipState();
        }
        else if (StaticData.nowSceneId == 1)
        {
            Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGSelectPlayer);
            msg.BeginPack();
            msg.PackByte(StaticData.role_now);
			msg.EndPack();
            msg.Send();
        }
        else if (StaticData.nowSceneId == 2)
        {
            Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGSelectPlayer);
            msg.BeginPack();
            msg.PackByte(StaticData.role_now);
			msg.EndPack();
            msg.Send();
        }
    }
    public void SureSelectRole(byte _id, byte _state)//返回角色是否已经准备好
    {
        // state 0 means selection succeeded. Scene 0 then continues into the game and scene 2 goes
        // back to MainScene. Any non-zero state only logs.
        if (_state == 0)
        {
            if (StaticData.nowSceneId == 0)
            {//回到登陆界面
                LoginManager.GetInstance().EnterReady();//开始进游戏
            }
            else if (StaticData.nowSceneId == 1)
            {//回到mainScene 不做事
                Debug.Log("重连成功");
            }
            else if (StaticData.nowSceneId == 2)
            {//回到MainScene
                Debug.Log("重连成功 返回主界面");
                StaticData.loadType = 0;
				StaticData.loadSceneName = "MainScene";
				SceneManager.LoadScene("LoadingScene");
            }
        }
        else
        {
            Debug.LogError("Select fail");
        }
    }

	/// <summary>
	/// 同步开始游戏
	/// </summary>
	/// <param name="_re">0房间分配完成1匹配数值为0匹配成功 2再来一局  3匹配中</param>
	/// <param name="_roomId">Room identifier.</param>
	public void EnterSceneRet(byte _re, int _roomId){
        // Scene 0 only logs the values. Scenes 1 and 2 pass _re and _roomId unchanged to their
        // manager.
        if (StaticData.nowSceneId == 0)
        {
            Debug.LogError("wrong msg 0,_re=" + _re + ",_roomId=" + _roomId);
        }
        else if (StaticData.nowSceneId == 1)
        {
            MainMenuManager.GetInstance().EnterSceneRet(_re, _roomId);
        }
        else if (StaticData.nowSceneId == 2)
        {
            GameManager.GetInstance().EnterSceneRet(_re, _roomId);
        }
    }
    /// <summary>
    /// 手机网络断开界面
    /// </summary>
    public void ShowNetOffTip(byte _type, int _id)
    {
        // Returns before showing anything if a tip was already shown since the last ConnectServer.
        // _type 1 shows a confirm box and 2 a choose box. Other values show nothing but still
        // clear the flag and stop the check timer.
        if (!isNetState)
        {
            return;
        }
        isNetState = false;
        if (_type == 1)
        {
            MsgTipUI.instance.ShowConfirmBox(_id);
        }
        else if (_type == 2)
        {
            MsgTipUI.instance.ShowChooseBox(_id);
        }

        NetConnect netConnect = GameObject.Find("NetOffCanvas").GetComponent<NetConnect>();
        if (netConnect != null)
        {
            netConnect.StopCheckTime();//关闭网络检测
        }
    }
    /// <summary>
    /// 进入游戏 游戏退出 重连断开
    /// </summary>
    /// <param name="_state"></param>
    public void SetExitGameState(bool _state)
    {
        // Unlike the methods above, which use a local variable, this caches the NetConnect
        // component in the field for later calls.
        if (netConnect == null)
        {
            netConnect = GameObject.Find("NetOffCanvas").GetComponent<NetConnect>();
        }
        if (netConnect != null)
        {
            netConnect.SetExitGameState(_state);
        }

        RegisterEvent.jo.Call("logoutEvent");
        RegisterEvent.jo.Call("closePD");
    }
}
