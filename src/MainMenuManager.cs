/*
 * Turns main-menu server callbacks and button requests into calls on UI panels, and keeps match
 * state in StaticData. Each panel has a Get method that uses the cached component if there is one.
 * Otherwise it finds the canvas by name or instantiates its prefab from Resources, caches the
 * component and returns whether a canvas was obtained. In the match flow, EnterReady hides the
 * match layer and sends the select-player message. EnterSceneRet then maps the room id to
 * StaticData mode values and either loads the game or shows the match layer. SetMatchSucceed and
 * SetConfirmReadyState choose the prepare or ready panel by GameChooseMode. The class also keeps
 * saved weapon choices in step with the bag and toggles the red-dot markers on MainCanvas buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// A plain singleton object, so its cached panel fields outlive scene loads. A destroyed Unity
/// object compares equal to null, so the lookups run again in the new scene.
/// </summary>
public class MainMenuManager{

	private static MainMenuManager ms_Ptr = null;

    private MainUI mainUI;//第一层UI
    private DressUI dressUI;
    private ReadyUI readyUI;
    private PrepareUI prepareUI;
    private BagUI bagUI;
    private LotteryUI lotteryUI;
    private TaskUI taskUI;

    public MainMenuManager()
    {

    }
    public static MainMenuManager GetInstance()
    {
        if (ms_Ptr == null)
        {
            ms_Ptr = new MainMenuManager();
        }
        return ms_Ptr;
    }

    /// <summary>
    /// true shows the match layer on MainUI and false hides it. The MainCanvas lookup happens only
    /// while mainUI is null.
    /// </summary>
    private void SetMatchLayerState(bool state)
    {
        if (mainUI == null)
        {
            mainUI = GameObject.Find("MainCanvas").GetComponent<MainUI>();
        }
        if (mainUI != null)
        {
            if (state)
            {
                mainUI.ShowMatchLayer();
            }
            else
            {
                mainUI.HideMatchLayer();
            }
        }
        else
        {
            Debug.LogError("menuNet is null");
        }
    }
    public void SetMatchQuit()
    {
        if (mainUI == null)
        {
            mainUI = GameObject.Find("MainCanvas").GetComponent<MainUI>();
        }
        if (mainUI != null)
        {
            mainUI.QuitMatch();
        }
        else
        {
            Debug.LogError("menuNet is null");
        }
    }

    /// <summary>
    /// Lookup order is the cached component, then an existing ReadyCanvas in the scene, then a new
    /// instance of the prefab. A true result means a canvas GameObject was found or created.
    /// </summary>
    private bool GetReadyUI()
    {
        if (readyUI == null)
        {
            GameObject tmpGo = GameObject.Find("ReadyCanvas");
            if (tmpGo == null)
            {
                GameObject obj = Resources.Load("Prefabs/UI/ReadyCanvas", typeof(GameObject)) as GameObject;
                tmpGo = GameObject.Instantiate(obj);
                tmpGo.transform.localPosition = new Vector3(640, 360, 0);
            }
            if (tmpGo != null)
            {
                readyUI = tmpGo.GetComponent<ReadyUI>();
                return true;
            }
            else
            {
                Debug.LogError("ReadyUI is not exist");
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Shows or hides the ready panel, creating it on first use if needed.
    /// </summary>
    private void SetReadyLayerState(bool state)
    {
        if (GetReadyUI())
        {
            if (state)
            {
                readyUI.ShowUI();
            }
            else
            {
                readyUI.HideUI();
            }
        }
    }
    public void ShowReadyMsg()//显示准备界面
    {
        if (GetReadyUI())
        {
            readyUI.ShowReadyMsg();
        }
    }
    /// <summary>
    /// Refreshes the ready panel's entry for the player with this gid.
    /// </summary>
    private void UpdateReadyMsg(long _gid)
    {
        if (GetReadyUI())
        {
            readyUI.UpdateNewMsg(_gid);
        }
    }

    /// <summary>
    /// Same lookup order as GetReadyUI, applied to PrepareCanvas and PrepareUI.
    /// </summary>
    private bool GetPrepareUI()
    {
        if (prepareUI == null)
        {
            GameObject tmpGo = GameObject.Find("PrepareCanvas");
            if (tmpGo == null)
            {
                GameObject obj = Resources.Load("Prefabs/UI/PrepareCanvas", typeof(GameObject)) as GameObject;
                tmpGo = GameObject.Instantiate(obj);
                tmpGo.transform.localPosition = new Vector3(640, 360, 0);
            }
            if (tmpGo != null)
            {
                prepareUI = tmpGo.GetComponent<PrepareUI>();
                return true;
            }
            else
            {
                Debug.LogError("PrepareUI is not exist");
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    private void SetPrepareLayeState(bool state)
    {
        if (GetPrepareUI())
        {
            if (state)
            {
                prepareUI.ShowUI();
            }
            else
            {
                prepareUI.HideUI();
            }
        }
    }
    public void ShowPrepareMsg()
    {
        if (GetPrepareUI())
        {
            prepareUI.ShowPrePareMsg();
        }
    }
    /// <summary>
    /// Refreshes the prepare panel's entry for the player with this gid.
    /// </summary>
    private void UpdatePrepareMsg(long _gid)
    {
        if (GetPrepareUI())
        {
            prepareUI.UpdateMsg(_gid);
        }
    }

	/// <summary>
	/// NET - 收到 进入准备界面
	/// </summary>
    public void EnterReady()	{
        // Hides the match layer before sending. The message is opened, filled with the current
        // role index, closed and then sent, in that order.
        SetMatchLayerState(false);
        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGSelectPlayer);
        msg.BeginPack();
        msg.PackByte(StaticData.role_now);
		msg.EndPack();
        msg.Send();
    }

	/// <summary>
	/// NET - 服务器  准备场景已绑定
	/// </summary>
	/// <param name="_re">0房间分配完成1匹配数值为0匹配成功 2再来一局  3匹配中</param>
	/// <param name="_roomId">Room identifier.</param>
	public void EnterSceneRet(byte _re, int _roomId)
    {
        // Sets StaticData by room id before _re is handled. For example, 10003 gives loadType 3,
        // GameChooseMode 2 and GameMapType 0. 10001 logs and returns without loading anything. Ids
        // not listed leave StaticData as it was, but _re is still handled.
        if (_roomId == 10000)
        {
			StaticData.loadType = 0;
			StaticData.GameChooseMode = 0;
            StaticData.GameMapType = 0;
        }
        else if (_roomId == 10001)
        {
            Debug.LogError("wrong scene id");
			return;
        }
        else if (_roomId == 10002)
        {
			StaticData.loadType = 2;
            StaticData.GameChooseMode = 1;
            StaticData.GameMapType = 0;
        }
        else if (_roomId == 10003)
        {
			StaticData.loadType = 3;
            StaticData.GameChooseMode = 2;
            StaticData.GameMapType = 0;
        }
		else if (_roomId == 10004)
		{
			StaticData.loadType = 0;
			StaticData.GameChooseMode = 0;
			StaticData.GameMapType = 1;
		}

        // 0 and 2 both load GameScene through LoadingScene, 1 only logs, 3 shows the match layer,
        // and other values do nothing.
        if (_re == 0)
        {
			StaticData.loadSceneName = "GameScene";
			SceneManager.LoadScene("LoadingScene");
        }
        else if (_re == 1)
        {
			Debug.LogError("过时的");
        }
        else if (_re == 2)
        {
			StaticData.loadSceneName = "GameScene";
			SceneManager.LoadScene("LoadingScene");
        }
        else if (_re == 3)
        {
            SetMatchLayerState(true);
        }
    }

    /*****************************界面*******************************/
    private bool GetDressUI()
    {
        if (dressUI == null)
        {
            GameObject tmpGo = GameObject.Find("DressCanvas");
            if (tmpGo == null)
            {
				GameObject obj = Resources.Load("Prefabs/UI/DressCanvas", typeof(GameObject)) as GameObject;
                tmpGo = GameObject.Instantiate(obj);
                tmpGo.transform.localPosition = new Vector3(640, 360, 0);
            }
            if (tmpGo != null)
            {
                dressUI = tmpGo.GetComponent<DressUI>();
                return true;
            }
            else
            {
                Debug.LogError("DressUI is not exist");
            }
            return false;
        }
        else
        {
            return true;
        }
    }
    public void ShowDressCanvas()
    {
        if (GetDressUI())
        {
            dressUI.ShowUI();
        }
    }
    public void SetBuyClothState(byte _state, int _id)
    {
        if (GetDressUI())
        {
            dressUI.SetBuyState(_state, _id);
        }
    }
    public void SetUseClothState(byte _state, byte _part, int _id)
    {
        if (GetDressUI())
        {
            dressUI.SetUseState(_state, _part, _id);
        }
    }
    /// <summary>
    /// 显示准备界面
    /// </summary>
    public void SetMatchSucceed()
    {
        // The match layer is always hidden. Mode 1 then opens the prepare panel and mode 2 the
        // ready panel, while mode 0 opens neither.
        SetMatchLayerState(false);
        if (StaticData.GameChooseMode == 1)
        {//如果在中级房 显示准备界面
            SetPrepareLayeState(true);
        }
        else if (StaticData.GameChooseMode == 2)
        {//如果在boss房  显示准备界面
            SetReadyLayerState(true);
        }
    }
    /// <summary>
    /// 其他玩家确认准备
    /// </summary>
    public void SetConfirmReadyState(long _gid, byte state)
    {
        // state 0 refreshes the confirming player's entry. Any other state closes the panel and,
        // unless _gid is the local PlayerGid, reopens the match layer. For example, in mode 2 with
        // state 1 and another player's gid, the ready panel hides and matching shows again.
        if (StaticData.GameChooseMode == 1)
        {//如果在中级房 确认准备
            if (state == 0)
            {
                UpdatePrepareMsg(_gid);
            }
            else
            {
                SetPrepareLayeState(false);
                if (_gid != StaticData.PlayerGid)
                {
                    SetMatchLayerState(true);
                }
            }
        }
        else if (StaticData.GameChooseMode == 2)
        {//如果在boss房  确认准备
            if (state == 0)
            {
                UpdateReadyMsg(_gid);
            }
            else
            {
                SetReadyLayerState(false);
                if (_gid != StaticData.PlayerGid)
                {
                    SetMatchLayerState(true);
                }
            }
        }
    }
	public void UpdateMoneyShow(int _id){
		// MainCanvas is checked before the lookup, so when it is absent nothing happens.
		if (mainUI == null && GameObject.Find ("MainCanvas") != null) {
			mainUI = GameObject.Find ("MainCanvas").GetComponent<MainUI> ();
		}
		if(mainUI != null){
			mainUI.UpdatePropShow (_id);
		}
	}

    /***********************BagUI****************************/
    private bool GetBagUI()
    {
        if (bagUI == null)
        {
            GameObject tmpGo = GameObject.Find("BagCanvas");
            if (tmpGo == null)
            {
                GameObject obj = Resources.Load("Prefabs/UI/BagCanvas", typeof(GameObject)) as GameObject;
                tmpGo = GameObject.Instantiate(obj);
                tmpGo.transform.localPosition = new Vector3(640, 360, 0);
            }
            if (tmpGo != null)
            {
                bagUI = tmpGo.GetComponent<BagUI>();
                return true;
            }
            else
            {
                Debug.LogError("BagUI is not exist");
            }
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// false does nothing; the bag is never hidden from here.
    /// </summary>
    public void SetBagState(bool _state)
    {
        if (GetBagUI())
        {
            if (_state)
            {
                bagUI.ShowUI();
            }
        }
    }
    public void UpdateBag(bool state)
    {
        // Runs only when nowSceneId is 1, the id for which NetManager routes calls to this class.
        // In other scenes the bag canvas is neither updated nor created.
        if (StaticData.nowSceneId != 1)
        {
            return;
        }
        if (GetBagUI())
        {
            bagUI.UpdateBagData(state);
        }
    }
    /// <summary>
    /// This and the bag callbacks after it pass their arguments unchanged to BagUI, creating the
    /// bag canvas first if it is missing.
    /// </summary>
    public void SetExpandSure()
    {
        if (GetBagUI())
        {
            bagUI.OnExpandSure();
        }
    }
    public void SetExpandState(byte _state, short bagNum, byte _times)
    {
        if (GetBagUI())
        {
            bagUI.OnExpandState(_state, bagNum, _times);
        }
    }
    public void SetWpnSaleState(byte _state, int wpnId)
    {
        if (GetBagUI())
        {
            bagUI.OnSaleState(_state, wpnId);
        }
    }
    public void SetWpnResolveSure()
    {
        if (GetBagUI())
        {
            bagUI.OnResolveWpnSure();
        }
    }
    public void SetWpnResolveState(byte _state, int wpnId)
    {
        if (GetBagUI())
        {
            bagUI.OnResolveState(_state, wpnId);
        }
    }
    public void SetWpnIntensifySure()
    {
        if (GetBagUI())
        {
            bagUI.OnIntensifyWpnSure();
        }
    }
    public void SetWpnIntensifyState(byte _state, int wpnId, int id2, byte person)
    {
        if (GetBagUI())
        {
            bagUI.OnIntensifyState(_state, wpnId, id2, person);
        }
    }
    public void SetWpnPromoteState(byte _state, int wpnId)
    {
        if (GetBagUI())
        {
            bagUI.OnPromoteState(_state, wpnId);
        }
    }
    public void SetPartInlayState(byte state, int gid)
    {
        if (GetBagUI())
        {
            bagUI.OnPartInlayState(state, gid);
        }
    }
    public void SetPartDismantleState(byte state, int gid, byte _type, byte _index)
    {
        if (GetBagUI())
        {
            bagUI.OnPartDismantleState(state, gid, _type, _index);
        }
    }
    public void SetPartSellState(byte _state, int _gid, int _coinNum)
    {
        if (GetBagUI())
        {
            bagUI.OnPartSellState(_state, _gid, _coinNum);
        }
    }

    /****************LotteryUI*******************/
    private bool GetLotteryUI()
    {
        if (lotteryUI == null)
        {
            GameObject tmpGo = GameObject.Find("LotteryCanvas");
            if (tmpGo == null)
            {
                GameObject obj = Resources.Load("Prefabs/UI/LotteryCanvas", typeof(GameObject)) as GameObject;
                tmpGo = GameObject.Instantiate(obj);
                tmpGo.transform.localPosition = new Vector3(640, 360, 0);
            }
            if (tmpGo != null)
            {
                lotteryUI = tmpGo.GetComponent<LotteryUI>();
                return true;
            }
            else
            {
                Debug.LogError("LotteryUI is not exist");
            }
            return false;
        }
        else
        {
            return true;
        }
    }
    public void SetLotteryState(bool _state)
    {
        if (GetLotteryUI())
        {
            if (_state)
            {
                lotteryUI.ShowUI();
            }
            else
            {
                lotteryUI.HideUI();
            }
        }
    }
    public void UpdateLottery()
    {
        if (GetLotteryUI())
        {
            lotteryUI.UpdateLotteryData();
        }
    }
    /// <summary>
    /// The prize arrays and prizeNum go to LotteryUI as received. Here they are not checked against
    /// each other.
    /// </summary>
    public void SetLotteryRes(byte state, byte prizeNum, int[] prizeId, short[] prizeCount, byte[] prizeType)
    {
        if (GetLotteryUI())
        {
            lotteryUI.SetPrizeRes(state, prizeNum, prizeId, prizeCount, prizeType);
        }
    }
    public void SetExchangeRes(byte state, byte prizeNum, int[] prizeId, short[] prizeCount, byte[] prizeType)
    {
        if (GetLotteryUI())
        {
            lotteryUI.SetExchangePrizeRes(state, prizeNum, prizeId, prizeCount, prizeType);
        }
    }
    /**********************TaskUI**********************/
	public bool IsShowTask = false;
    private bool GetTaskUI()
    {
        if (taskUI == null)
        {
            GameObject tmpGo = GameObject.Find("TaskCanvas");
            if (tmpGo == null)
            {
                GameObject obj = Resources.Load("Prefabs/UI/TaskCanvas", typeof(GameObject)) as GameObject;
                tmpGo = GameObject.Instantiate(obj);
                tmpGo.transform.localPosition = new Vector3(640, 360, 0);
            }
            if (tmpGo != null)
            {
                taskUI = tmpGo.GetComponent<TaskUI>();
                return true;
            }
            else
            {
                Debug.LogError("TaskUI is not exist");
            }
            return false;
        }
        else
        {
            return true;
        }
    }
    /// <summary>
    /// false does nothing; the task panel is only ever shown from here.
    /// </summary>
    public void SetTaskState(bool _state)
    {
        if (GetTaskUI())
        {
            if (_state)
            {
                taskUI.ShowUI();
            }
        }
    }
    public void SetRewardState(byte _state, int _id)
    {
        if (GetTaskUI())
        {
            taskUI.OnGetPrizeState(_state, _id);
        }
    }
    /// <summary>
    /// Only acts in scene 1. GetTaskUI runs before _type is checked, so a _type other than 0, 1 or
    /// 2 can still create the task canvas without updating anything.
    /// </summary>
    public void SetTaskUpdate(byte _type){
		if(StaticData.nowSceneId !=1){
			return;
		}
        if (GetTaskUI())
        {
            if (_type == 0)
            {
                taskUI.UpdateTaskDaily();
            }
            else if (_type == 1)
            {
                taskUI.UpdateTaskGrow();
            }
            else if (_type == 2)
            {
                taskUI.UpdateTaskAcv();
            }
        }
    }

    /// <summary>
    /// Clears any weapon slot of the current role that holds _gid, both in memory and in
    /// PlayerPrefs. role_now is 1-based, so it must be at least 1. For example, role_now 2 uses
    /// index 1 and the keys "wpnC11" and "wpnC21". Both slots are cleared if both hold _gid.
    /// </summary>
    public void ReSetChooseWpn(int _gid)
    {
        if (StaticData.roles_wpnChoose1[StaticData.role_now - 1] == _gid)
        {
            StaticData.roles_wpnChoose1[StaticData.role_now - 1] = 0;
            PlayerPrefs.SetInt("wpnC1" + (StaticData.role_now - 1), 0);
        }
        if (StaticData.roles_wpnChoose2[StaticData.role_now - 1] == _gid)
        {
            StaticData.roles_wpnChoose2[StaticData.role_now - 1] = 0;
            PlayerPrefs.SetInt("wpnC2" + (StaticData.role_now - 1), 0);
        }
    }
    /// <summary>
    /// Clears a slot whose weapon is no longer a key in role_weaponAll. A slot holding 0 counts as
    /// empty and is skipped.
    /// </summary>
    public void ReSetChooseWpn()
    {
        if (StaticData.roles_wpnChoose1[StaticData.role_now - 1] != 0 && !StaticData.role_weaponAll.ContainsKey(StaticData.roles_wpnChoose1[StaticData.role_now - 1]))
        {
            StaticData.roles_wpnChoose1[StaticData.role_now - 1] = 0;
            PlayerPrefs.SetInt("wpnC1" + (StaticData.role_now - 1), 0);
        }
        if (StaticData.roles_wpnChoose2[StaticData.role_now - 1] != 0 && !StaticData.role_weaponAll.ContainsKey(StaticData.roles_wpnChoose2[StaticData.role_now - 1]))
        {
            StaticData.roles_wpnChoose2[StaticData.role_now - 1] = 0;
            PlayerPrefs.SetInt("wpnC2" + (StaticData.role_now - 1), 0);
        }
    }

    /********************购买货币商品回调**********************/
    public void SetBuyState(byte _state, byte _type, short _num, byte _dayNum)
    {
        // Like UpdateMoneyShow, this does nothing when MainCanvas is absent.
        if (mainUI == null && GameObject.Find("MainCanvas") != null)
        {
            mainUI = GameObject.Find("MainCanvas").GetComponent<MainUI>();
        }
        if (mainUI != null)
        {
            mainUI.SetBuyState(_state, _type, _num, _dayNum);
        }
    }
    /// <summary>
    /// Forwards the return-to-login confirmation to MainUI, looking up MainCanvas only while mainUI
    /// is null.
    /// </summary>
    public void SetReturnLoginSure()
    {
        if (mainUI == null)
        {
            mainUI = GameObject.Find("MainCanvas").GetComponent<MainUI>();
        }
        if (mainUI != null)
        {
            mainUI.OnSureReturn();
        }
    }
    /// <summary>
    /// Finds the red-dot child under the bag button on each call and sets its active state to
    /// isShow.
    /// </summary>
    public void bagHDShow(bool isShow){
		if(isShow){
			 GameObject.Find("MainCanvas").transform.FindChild("BtnGroup/btn_bag/hongdian").gameObject.SetActive(true);
		}else{
			GameObject.Find("MainCanvas").transform.FindChild("BtnGroup/btn_bag/hongdian").gameObject.SetActive(false);
		}
    }
  
    /// <summary>
    /// Reads the IsShowTask field rather than taking a parameter, so callers set that field first.
    /// Only acts in scene 1.
    /// </summary>
    public void taskHDShow()
    {
        if (StaticData.nowSceneId == 1)
        {
            if (IsShowTask)
            {
                GameObject.Find("MainCanvas").transform.FindChild("BtnGroup/btn_task/hongdian").gameObject.SetActive(true);
            }
            else
            {
                GameObject.Find("MainCanvas").transform.FindChild("BtnGroup/btn_task/hongdian").gameObject.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Same as bagHDShow, applied to the lottery button's red dot.
	/// </summary>
	public void lotteryHDShow(bool isShow){
		if(isShow){
			GameObject.Find("MainCanvas").transform.FindChild("BtnGroup/btn_lottery/hongdian").gameObject.SetActive(true);
		}else{
			GameObject.Find("MainCanvas").transform.FindChild("BtnGroup/btn_lottery/hongdian").gameObject.SetActive(false);
		}
	}

}
