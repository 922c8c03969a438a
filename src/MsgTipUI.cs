/*
 * Shows pop-up messages whose texts come from the DataTable_System_Msg table, using the row key
 * MyTools.GetXmlHeadStr builds from an id. Tips are new prefab copies placed under NetOffCanvas.
 * The confirm and choose dialogs instead reuse the shared msgLayer and its two buttons: each Show
 * call records the dialog id in id_PC and adds button listeners, and HideBox removes them and
 * restores the layout. Update lets Enter and Escape act for id_PC while the dialog is up, and the
 * chosen action is carried out through MainMenuManager, NetManager or a scene load.
 */
using UnityEngine;
using UnityEngine.UI;

public class MsgTipUI : MonoBehaviour {
    /// <summary>
    /// Assigned only in Awake, and only when StaticData.isFirstLogin is true.
    /// </summary>
    public static MsgTipUI instance;
    public GameObject msgLayer;
    [Header("通用弹框")]
    public Text title;
    public Text content;
    public Button btn_Yes;
    public Text Text_btn_Yes;
    public Button btn_No;
    public Text Text_btn_No;
    /// <summary>
    /// Button offsets: the two-button layout puts Yes at (-142, -106) and No at (142, -106), while
    /// a lone Yes sits at (0, -106).
    /// </summary>
    const short posX = 142;
    const short posY = -106;
    public bool IsToBig = false;

    /// <summary>
    /// Rows of DataTable_System_Msg, loaded in Start. Every Show method indexes it, so Start must
    /// have run first.
    /// </summary>
    TableValue msgData;

    /// <summary>
    /// Id of the dialog currently in msgLayer. Update, addESC and ShowErrorMsg read or set it.
    /// </summary>
    int id_PC;

    void Awake()
    {
        if (StaticData.isFirstLogin)
        {
            instance = this;
        }
    }

    void Start () {
        XmlHelper.GetInstance().LoadFile("DataTable_System_Msg");
        msgData = XmlHelper.GetInstance().ReadFile("DataTable_System_Msg");
        // Called only for its side effect, and the returned instance is discarded.
        NetManager.GetInstance();
    }

    void Update()
    {
        // Keyboard shortcuts act for the dialog id only while its dialog is shown.
        if (!msgLayer.activeSelf) return;

        // When StaticData.isWhichUWP is true, the keyboard shortcuts are skipped.
        if (StaticData.isWhichUWP) return;

        //添加Enter按键
        if (Input.GetKeyDown(KeyCode.Return))
        {
            HideBox();
            if (id_PC == 108)//播放游戏退出窗口
            {
                OnExitGame();
            }
            else if (id_PC == 109 || id_PC == 110)
            {
                OnReConnect();
            }
            else if (id_PC == 401 || id_PC == 402 || id_PC == 403)
            {
                OnWpnResolveSure();//继续锻造窗口
            }
            else if (id_PC == 404)
            {
                OnExpandSure();
            }
            else if (id_PC == 405 || id_PC == 406)
            {
                OnWpnIntensifySure();
            }
            else if(id_PC == 104)
            {
                OnExitMode();
            }
            else if(id_PC == 102)
            {
                OnReturnLoginSure();
            }
            else if(id_PC == 103)
            {
                OnExitSure(true);
            }
        }
        // Runs once per frame while the dialog is open. Each scheduled addESC tests Escape in the
        // frame it fires, 0.8 seconds later.
        Invoke("addESC",0.8f);
    }

    /// <summary>
    /// Escape acts as the No side: ids 109 and 110 quit the application, 103 cancels the exit, and
    /// other ids only close the dialog. CancelInvoke then drops any addESC calls still pending.
    /// </summary>
    void addESC()
    {
        //添加Esc
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            HideBox();
            if (id_PC == 109 || id_PC == 110)
            {
                OnExitGame();
            }else if (id_PC == 103)
            {
                OnExitSure(false);
            }
            CancelInvoke("addESC");
        }
    }

    public void ShowMsgBox(int _id)
    {
        GameObject data = Resources.Load("Prefabs/Effect/MsgTips", typeof(GameObject)) as GameObject;
        GameObject temp = GameObject.Instantiate(data);

        // SetParent keeps the world position by default, so the local position and scale are reset
        // afterwards to centre the tip at unit size in NetOffCanvas.
        temp.transform.SetParent(GameObject.Find("NetOffCanvas").transform);
        temp.transform.localPosition = Vector3.zero;
        temp.transform.localScale = Vector3.one;

        Text _content = temp.transform.FindChild("T_msg").GetComponent<Text>();
        string xml_head = MyTools.GetXmlHeadStr(_id);
        _content.text = msgData[xml_head]["context"];
    }

    public void ShowTaskMsgBox(TableValue taskData, int _taskId)
    {
        string xmlHead = MyTools.GetXmlHeadStr(_taskId);

        string prefabPath = "Prefabs/Effect/MsgTips1";
        GameObject data = Resources.Load(prefabPath, typeof(GameObject)) as GameObject;

        GameObject temp = GameObject.Instantiate(data);

        temp.transform.SetParent(GameObject.Find("NetOffCanvas").transform);
        temp.transform.localPosition = Vector3.zero;
        temp.transform.localScale = Vector3.one;

        Image im_coin = temp.transform.FindChild("coin").GetComponent<Image>();
        Text T_coin = temp.transform.FindChild("T_coin").GetComponent<Text>();
        T_coin.text = taskData[xmlHead]["gold"];

        Image im_exp = temp.transform.FindChild("exp").GetComponent<Image>();
        Text T_exp = temp.transform.FindChild("T_exp").GetComponent<Text>();
        T_exp.text = taskData[xmlHead]["exp"];

        Image im_extra = temp.transform.FindChild("im_extra").GetComponent<Image>();
        Text T_extra = temp.transform.FindChild("T_extra").GetComponent<Text>();
        string extra_id = taskData[xmlHead]["reward_id"];

        // With no extra reward, the extra icon and text are hidden, and the coin and exp parts
        // each move 62 units right in their own space to fill the gap.
        if(extra_id == null || extra_id == string.Empty)
        {
            im_extra.gameObject.SetActive(false);
            T_extra.gameObject.SetActive(false);
            im_coin.transform.Translate(Vector3.right * 62, Space.Self);
            T_coin.transform.Translate(Vector3.right * 62, Space.Self);
            im_exp.transform.Translate(Vector3.right * 62, Space.Self);
            T_exp.transform.Translate(Vector3.right * 62, Space.Self);
        }
        else
        {
            string reward_class = taskData[xmlHead]["reward_class"];
            // Class 1 is filled in only for reward id 201. Other class 1 ids keep the prefab's own
            // icon and text.
            if(reward_class == "1")
            {
                if(extra_id == "201")
                {
                    T_extra.text = taskData[xmlHead]["reward_val"];
                    im_extra.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon201");
                }
            }else if(reward_class == "3")
            {
                T_extra.text = taskData[xmlHead]["reward_val"];
                // The icon path ends with the reward id. For example, extra_id "12" in class 3
                // loads "pic/weaponIcon/im_wpnIcon12".
                im_extra.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + extra_id);
            }else if(reward_class == "4")
            {
                T_extra.text = taskData[xmlHead]["reward_val"];
                im_extra.sprite = MyTools.LoadSprite("pic/partIcon/im_PartIcon" + extra_id);
            }
        }
    }

    /// <summary>
    /// One-button dialog: No is hidden and Yes is centred. Yes closes the dialog and, for id 108,
    /// quits the application.
    /// </summary>
    public void ShowConfirmBox(int _id)
    {
        id_PC = _id;
        msgLayer.SetActive(true);
        string xml_head = MyTools.GetXmlHeadStr(_id);
        title.text = msgData[xml_head]["name"];
        content.text = msgData[xml_head]["context"];
        Text_btn_Yes.text = msgData[xml_head]["btn_text1"];
        btn_No.gameObject.SetActive(false);
        btn_Yes.transform.localPosition = new Vector3(0,posY,0);
        btn_Yes.onClick.AddListener(() =>
        {
            HideBox();
            if (_id == 108)//播放游戏退出窗口
            {
                OnExitGame();
            }
        });
    }
    
    /// <summary>
    /// Two-button dialog: the actions of Yes and No are chosen by _id in the listeners below.
    /// </summary>
    public void ShowChooseBox(int _id)
    {
        id_PC = _id;
        msgLayer.SetActive(true);
        string xml_head = MyTools.GetXmlHeadStr(_id);
        title.text = msgData[xml_head]["name"];
        content.text = msgData[xml_head]["context"];
        Text_btn_Yes.text = msgData[xml_head]["btn_text1"];
        Text_btn_No.text = msgData[xml_head]["btn_text2"];
        // Id 404 replaces the table text with the bag-expansion cost.
        if (_id == 404)
        {
            XmlHelper.GetInstance().LoadFile("DataTable_Bags_Cost");
            TableValue bagsCostData = XmlHelper.GetInstance().ReadFile("DataTable_Bags_Cost");
            int tag = 0;
            // Finds the cost row whose step ends at the current capacity. For example, bags_add 10
            // with bags_max 60 matches capacity 50, and the part after the first '_' of the row
            // name (3 in "row_3") becomes tag. If no row matches, tag stays 0.
            foreach (LineValue lv in bagsCostData)
            {
                int add = int.Parse(lv["bags_add"]);
                int max = int.Parse(lv["bags_max"]);
                if (StaticData.bag_capacity == max - add)
                {
                    string[] lName = lv.lineName.Split('_');
                    string ID = lName[1];
                    tag = int.Parse(ID);
                    break;
                }
            }
            string head = MyTools.GetXmlHeadStr(tag);
            string str;
            // cost_type 101 picks the coin wording, and any other value picks the diamond wording.
            if (bagsCostData[head]["cost_type"] == "101")
            {
                str = "金币";
            }
            else
            {
                str = "钻石";
            }

            content.text = "扩展背包需要消耗" + str + bagsCostData[head]["cost_val"] + "是否进行扩展";
            
        }


        // Listeners are added on every call. HideBox removes them, so a later dialog does not also
        // fire this one's actions.
        btn_Yes.onClick.AddListener(() =>
        {
            HideBox();

            if(_id == 109 || _id == 110)
            {
                OnReConnect();
            }else if(_id == 401 || _id == 402 || _id == 403)
            {
                OnWpnResolveSure();//继续锻造
            }else if(_id == 404)
            {
                OnExpandSure();
            }else if(_id == 405 || _id == 406)
            {
                OnWpnIntensifySure();
            }else if(_id == 104)
            {
                OnExitMode();
            }else if(_id == 102)
            {
                OnReturnLoginSure();
            }else if(_id == 103)
            {
                OnExitSure(true);    
            }else if(_id == 407)
            {
                OnToBagUI();
            }
            
        });



        // No closes the dialog. Ids 109 and 110 then quit the application, and 103 reports a
        // cancelled exit through OnExitSure(false).
        btn_No.onClick.AddListener(() =>
        {
            HideBox();
            if (_id == 109 || _id == 110)
            {
                OnExitGame();
            }else if(_id == 103)
            {
                OnExitSure(false);

            }
        });
        
    }
    
    //网络头请求弹框
    public void ShowErrorMsg(int _id)
    {
        // Shows the fixed row card_101 followed by the id digits, so id 7 gives that text plus
        // "7". It records id_PC but does not open msgLayer.
        id_PC = _id;
        GameObject data = Resources.Load("Prefabs/Effect/MsgTips", typeof(GameObject)) as GameObject;
        GameObject temp = GameObject.Instantiate(data);

        temp.transform.SetParent(GameObject.Find("NetOffCanvas").transform);
        temp.transform.localPosition = Vector3.zero;
        temp.transform.localScale = Vector3.one;

        Text _content = temp.transform.FindChild("T_msg").GetComponent<Text>();
        string xml_head = "card_101";
        _content.text = msgData[xml_head]["context"] + _id.ToString();
    }

    public void HideBox()
    {
        
        // Restores the shared dialog for the next Show call. It hides the layer, clears both
        // buttons' listeners, re-enables both buttons and puts them back at their two-button
        // positions.
        msgLayer.SetActive(false);

        btn_Yes.onClick.RemoveAllListeners();
        btn_Yes.gameObject.SetActive(true);
        btn_Yes.transform.localPosition = new Vector3(-posX,posY,0);

        btn_No.onClick.RemoveAllListeners();
        btn_No.gameObject.SetActive(true);
        btn_No.transform.localPosition = new Vector3(posX,posY,0);
    }

    public void OnReConnect()
    {
        // Closes the dialog again, since the Yes and Enter paths have already closed it, then
        // delays NetManager.OnLogin by 0.2 seconds.
        HideBox();
        Invoke("DelayReConnect", 0.2f);
    }

    void DelayReConnect()
    {
        NetManager.GetInstance().OnLogin();
    }

    void OnExitGame()
    {
        Application.Quit();
    }

    //武器锻造提醒
    void OnWpnResolveSure()
    {
        MainMenuManager.GetInstance().SetWpnResolveSure();
    }

    void OnExpandSure()
    {
        MainMenuManager.GetInstance().SetExpandSure();
    }

    //武器强化提醒
    void OnWpnIntensifySure()
    {
        MainMenuManager.GetInstance().SetWpnIntensifySure();
    }

    void OnExitMode()
    {
        // If the game has ended, it clears GameManager, records loadType 0 and MainScene as
        // loadSceneName, and loads LoadingScene. Otherwise it sends TypeMsgCGContinuGame with a
        // single 0 byte.
        if(StaticData.isGameEndState)
        {
            GameManager.GetInstance().ClearAll();

            StaticData.loadType = 0;
            StaticData.loadSceneName = "MainScene";
            UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScene");
        }
        else
        {

            Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGContinuGame);
            msg.BeginPack();
            msg.PackByte(0);
            msg.EndPack();
            msg.Send();
        }
        
        
    }

    void OnReturnLoginSure()
    {
        MainMenuManager.GetInstance().SetReturnLoginSure();
    }

    void OnExitSure(bool _state)
    {
        NetManager.GetInstance().SetExitGameState(_state);
    }

    void OnToBagUI()
    {
        // IsToBig is raised before the lottery view is closed and the bag is opened.
        IsToBig = true;
        MainMenuManager.GetInstance().SetLotteryState(false);
        MainMenuManager.GetInstance().SetBagState(true);
    }
   
}
