/*
 * Runs the in-match end UI: the match clock, the respawn screens, the result screens and the
 * weapon choice used on respawn. Start reads StaticData.GameChooseMode to set the clock length and
 * starts a per-second UpdateCptTime, and CheckTime can overwrite the clock with a server value.
 * ShowReliveLayer either opens a 5-second ReliveTime countdown that ends by calling onRetry, or,
 * in mode 1, opens a lives screen. onRetry and onReturn answer the server with RoomEndRelive.
 * ShowEndLayer1, showWin and showFail set StaticData.isGameEndState, which later stops a delayed
 * relive screen and makes onReturn load MainScene. showEnd turns the canvas on and CloseLayer
 * turns it off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameEndMng : MonoBehaviour 
{
    private Canvas canvas;
    public GameObject reliveLayer; //复活界面
    public GameObject[] TimeNumGo; //复活倒计时数字
    public GameObject reliveLayer2; //生存模式复活界面
    private Text T_liveTime; //剩余次数
    private Text T_liveTip; //剩余提示
    public Text T_gameTime; //游戏剩余时间
    /// <summary>
    /// Seconds left on the respawn countdown; ShowTime also uses it as the index into TimeNumGo.
    /// </summary>
    private byte timeNum = 5; //复活倒计时
    private int liveTime; //剩余复活次数
    private int cptTime; //竞技场，生存模式游戏剩余时间
    public GameObject endLayer1; //游戏结束界面1
    public GameObject endLayer2; //游戏结束界面2
    public GameObject im_win; //成功标记
    public GameObject im_fail;//失败标记
    public GameObject resultLayer;

    public GameObject im_win2; //成功标记
    public GameObject im_fail2;//失败标记
    public GameObject msgLayer; //游戏转接界面
    public Transform Content_blue;
    public Transform Content_red;
    /// <summary>
    /// Four weapon ids offered on the respawn screen. Ids below 10000 are used as list ids
    /// directly; other ids are keys into StaticData.role_weaponAll.
    /// </summary>
    private int[] wpnId = new int[4]; //复活界面显示的枪械id
    public Image[] wpnBg;
    public Image[] wpnIcon;
    public Image[] wpnQuality;
    public Transform im_wpnChoose;
    /// <summary>
    /// A value of 0 means nothing was picked, and onRetry sends ChangeEquipments only when it is
    /// non-zero.
    /// </summary>
    private int wpnNewChoose = 0; //选择的皮肤/枪械id
    private TableValue wpnData; //皮肤/枪械数据

    /// <summary>
    /// Within this class only Start sets this, and only in mode 0, so CheckTime takes effect only
    /// in that mode.
    /// </summary>
    [HideInInspector]
    public bool isGameStart = false;

    void Start () 
    {
        wpnData = XmlHelper.GetInstance().ReadFile("DataTable_Weapons");

        canvas = this.GetComponent<Canvas>();
        // Mode 0 runs 180 seconds, and modes 1 and 2 run 300 seconds. Any other mode leaves the
        // clock text unchanged and never starts the tick.
        if (StaticData.GameChooseMode == 0)
        {
            isGameStart = true;
            cptTime = 180;
            T_gameTime.text = "3:00";
            // The first tick comes one second after Start.
            InvokeRepeating("UpdateCptTime", 1f, 1f);
        }
        else if (StaticData.GameChooseMode == 1)
        {
            // The lives texts are looked up only in mode 1, and ShowReliveLayer uses them only in
            // that mode.
            T_liveTime = reliveLayer2.transform.FindChild("T_time").GetComponent<Text>();
            T_liveTip = reliveLayer2.transform.FindChild("T_tipWord").GetComponent<Text>();

            cptTime = 300;
            T_gameTime.text = "5:00";
            InvokeRepeating("UpdateCptTime", 1f, 1f);
        }
        else if (StaticData.GameChooseMode == 2)
        {
            cptTime = 300;
            T_gameTime.text = "5:00";
            InvokeRepeating("UpdateCptTime", 1f, 1f);
        }
    }

    private void UpdateCptTime()
    {
        // The value drops before it is shown, so 180 becomes 179 and displays "2:59". The "00"
        // format pads the seconds, so 65 shows as "1:05".
        cptTime--;
        int minute = cptTime / 60;
        int second = cptTime % 60;
        T_gameTime.text = minute.ToString() + ":" + second.ToString("00");
        // The clock stops at zero and the repeating tick is cancelled, so it never shows negative
        // time.
        if (cptTime <= 0)
        {
            T_gameTime.text = "0:00";
            cptTime = 0;
            CancelInvoke("UpdateCptTime");
        }
    }
    /// <summary>
    /// Applies a time from the server. For example, 125 shows "2:05". The repeating tick keeps
    /// counting down from the new value.
    /// </summary>
    public void CheckTime(short time)
    {
        if (!isGameStart)
        {
            return;
        }
        
        cptTime = time;
        int minute = cptTime / 60;
        int second = cptTime % 60;
        T_gameTime.text = minute.ToString() + ":" + second.ToString("00");
        if (cptTime <= 0)
        {
            T_gameTime.text = "0:00";
            cptTime = 0;
            CancelInvoke("UpdateCptTime");
        }
    }

    //返回主页
    public void onReturn()
    {
        //播放音效
        AudioControl.GetInstance().playWhichAudio(this.gameObject, "ui_button_push");

        // In guidance mode, guidance is marked done and saved, scene data is cleared, MainScene
        // loads through LoadingScene, and then RoomEndExit is sent with 1.
        if (StaticData.isGuidance)
        {
            StaticData.isGuidance = false;
            PlayerPrefs.SetInt("isGuidance", 1);
            GameManager.GetInstance().ClearAll();
            StaticData.loadType = 0;
            StaticData.loadSceneName = "MainScene";
            SceneManager.LoadScene("LoadingScene");
            Msg msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.RoomEndExit);
            msg.BeginPack();
            msg.PackByte(0x01);
            msg.EndPack();
            msg.Send();
        }
        else
        {
            PlayerPrefs.SetInt("isGuidance", 1);
            // After the match has ended, go straight to the main scene with no message. Otherwise
            // decline respawn by sending RoomEndRelive with 0, and end the countdown so it does
            // not respawn on its own.
            if (StaticData.isGameEndState)
            {
                GameManager.GetInstance().ClearAll();
                StaticData.loadType = 0;
                StaticData.loadSceneName = "MainScene";
                SceneManager.LoadScene("LoadingScene");
            }
            else
            {
                CancelInvoke("ReliveTime");
                Msg msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.RoomEndRelive);
                msg.BeginPack();
                msg.PackByte(0x00);
                msg.EndPack();
                msg.Send();
            }
        }
    }
    //重生
    public void onRetry()
    {
        //播放音效
        AudioControl.GetInstance().playWhichAudio(this.gameObject, "ui_button_push");
        // A retry ends the countdown, so it does not retry a second time on its own.
        CancelInvoke("ReliveTime");
        // In the same call, the weapon change goes out before the respawn request.
        if (wpnNewChoose != 0)
        {
            Msg msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.ChangeEquipments);
            msg.BeginPack();
            msg.PackInt32(wpnNewChoose);
            msg.EndPack();
            msg.Send();
        }

        // While guidance is on and its kill goal is unmet, the player respawns locally through
        // GuidanceControl and no server message is sent.
        if (StaticData.isGuidance && !GuidanceControl.GetInstance().isKillnumDone)
        {
            Vector3 spawnPos = GuidanceControl.GetInstance().creatPos();
            GuidanceControl.GetInstance().creatPlayer(3, StaticData.PlayerGid, StaticData.roles_name[(StaticData.role_now - 1)], 0, new Vector2(spawnPos.x, spawnPos.z), wpnNewChoose);
            GameManager.GetInstance().GetCardChoose(GuidanceControl.GetInstance().cardId(), GuidanceControl.GetInstance().cardId(), GuidanceControl.GetInstance().cardId());
            // The new player is found by the default clone name "npc(Clone)" and then renamed
            // "Self", so later lookups use "Self". Its mass is raised to 10000.
            GameObject _go = GameObject.Find("npc(Clone)");
            _go.name = "Self";
            _go.GetComponent<Rigidbody>().mass = 10000f;
            GuidanceControl.GetInstance().player = _go;
            GuidanceControl.GetInstance().ai_all.Add(_go);
            //隐藏游戏结束界面

            GameManager.GetInstance().HideEndLayer();
            //隐藏漫画
            GuidanceControl.GetInstance().show_text_image_all.SetActive(false);

        }
        else
        {
            Msg msg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.RoomEndRelive);
            msg.BeginPack();
            msg.PackByte(0x01);
            msg.EndPack();
            msg.Send();
        }
    }

    /// <summary>
    /// Only turns the canvas on; callers activate the layer they need.
    /// </summary>
    private void showEnd()
    {
        if (!canvas.enabled)
        {
            canvas.enabled = true;
        }
    }

    //场景加载完毕关闭所有界面
    public void CloseLayer()
    {
        if (canvas.enabled)
        {
            canvas.enabled = false;
        }
        // Hides the relive and end layers. msgLayer and the win and fail marks are left as they
        // are.
        reliveLayer.SetActive(false);
        reliveLayer2.SetActive(false);
        endLayer1.SetActive(false);
        endLayer2.SetActive(false);
    }

    //显示复活界面
    public void ShowReliveLayer(short p_time, int p_exp, int p_coin, short p_liveTime)
    {
        // In mode 0 the relive screen opens after 2 seconds, unless guidance is on and its kill
        // goal is done; the two ifs cannot both fire. Mode 1 shows the lives screen at once. Mode
        // 2 does nothing here.
        if (StaticData.GameChooseMode == 0)
        {
            if (StaticData.isGuidance && !GuidanceControl.GetInstance().isKillnumDone)
            {

                Invoke("DelayShowLayer1", 2f);
            }
            if (!StaticData.isGuidance) Invoke("DelayShowLayer1", 2f);
        }
        else if (StaticData.GameChooseMode == 1)
        {
            liveTime = p_liveTime;
            showEnd(); 
            reliveLayer2.SetActive(true);
            T_liveTime.text = p_liveTime.ToString();
            // With no lives left the countdown is not started and the tip text is fixed.
            if (p_liveTime == 0)
            {
                T_liveTip.text = "生命耗尽";
            }
            else
            {
                InvokeRepeating("ShowTimeWait", 1f, 1f);
                T_liveTip.text = "等待复活";
            }
            
        }
    }

    private void DelayShowLayer1()
    {
        // The match may have ended during the 2-second delay; in that case the relive screen is
        // not shown.
        if (StaticData.isGameEndState)
        {
            return;
        }
        showEnd(); 
        reliveLayer.SetActive(true);
        if (StaticData.isGuidance)
        {
            GuidanceControl.GetInstance().playerDead();
        }
        // The tick starts at once. 5 becomes 4, then 3, 2 and 1 on the following seconds, and at 0
        // it calls onRetry, about four seconds in total.
        timeNum = 5;
        InvokeRepeating("ReliveTime", 0f, 1f);
    }
    
    private void AutoRelive1()
    {
        onRetry();
    }


    private void ReliveTime()
    {
        timeNum--;
        if (timeNum <= 0)
        {
            timeNum = 0;
            AutoRelive1();
            // onRetry has already cancelled ReliveTime; ShowTime then still shows digit 0.
            CancelInvoke("ReliveTime");
        }
        ShowTime();
    }
    /// <summary>
    /// Shows only the TimeNumGo entry whose index equals timeNum, so the array needs at least five
    /// entries.
    /// </summary>
    private void ShowTime()
    {
        for (int i = 0; i < 5; i++)
        {
            if (i == timeNum)
            {
                TimeNumGo[i].SetActive(true);
            }
            else
            {
                TimeNumGo[i].SetActive(false);
            }
        } 
    }

    /// <summary>
    /// Counts liveTime down once per second. Starting from 2, it shows 1, then 0, then at -1 clamps
    /// to 0 and stops, so 0 is shown for two ticks.
    /// </summary>
    private void ShowTimeWait()
    {
        liveTime--;
        if (liveTime < 0)
        {
            liveTime = 0;
            CancelInvoke("ShowTimeWait");
        }
        T_liveTime.text = liveTime.ToString();
    }

    //显示结束界面
    public void ShowEndLayer1(byte _rank, byte _kill, int _socre, short _coin)
    {
        if (_rank == 1)
        { AudioControl.GetInstance().playWhichAudio(this.gameObject, "adv_win"); }
        
        else
        { AudioControl.GetInstance().playWhichAudio(this.gameObject, "adv_failed"); }

        
        // The end flag is set first so that a pending DelayShowLayer1 returns early and onReturn
        // takes the scene-load branch.
        StaticData.isGameEndState = true;
        showEnd(); 
        endLayer1.SetActive(true);
        reliveLayer.SetActive(false);
        // With no argument this cancels every Invoke on this component: the clock, the relive
        // countdown, ShowTimeWait and any delayed screen.
        CancelInvoke();
        Image gradeIm = endLayer1.transform.FindChild("im_grade").GetComponent<Image>();
        // The rank picture is a prefab whose name ends in the rank number; its SpriteRenderer
        // sprite is copied into the UI image.
        GameObject gradeGo = Resources.Load<GameObject>("pic/numPic/im_end1_bg11_" + _rank);
        gradeIm.sprite = gradeGo.GetComponent<SpriteRenderer>().sprite;
        Text killText = endLayer1.transform.FindChild("T_kill").GetComponent<Text>();
        killText.text = _kill.ToString();
        Text scoreText = endLayer1.transform.FindChild("T_score").GetComponent<Text>();
        scoreText.text = _socre.ToString();
        Text coinText = endLayer1.transform.FindChild("T_coin").GetComponent<Text>();
        coinText.text = _coin.ToString();
    }

    /// <summary>
    /// Team result. _id is the winning group, and the arrays hold one entry per player for the
    /// first _num indices. The result screen opens one second later through showWin or showFail.
    /// </summary>
    public void getEndScore(byte _id, long _mvpGid, byte _num, long[] _roleGid, byte[] _score, byte[] _kill, byte[] _dead, byte[] _group, int[] _score2)
    {
        
        if (StaticData.PlayerGroupId == _id)
        {
            //胜利        
            Invoke("showWin", 1);
            AudioControl.GetInstance().playWhichAudio(this.gameObject, "adv_win");
            
        }
        else
        {
            //失败
            Invoke("showFail", 1);
            AudioControl.GetInstance().playWhichAudio(this.gameObject, "adv_failed");
        }
        GameObject go1 = Resources.Load("Prefabs/UI/personage_blue", typeof(GameObject)) as GameObject;
        GameObject go2 = Resources.Load("Prefabs/UI/personage_red", typeof(GameObject)) as GameObject;

        // These count how many rows each team has received so far. The first row of a team gets a
        // golden mark if that team won and a silver mark if it lost, and every later row gets
        // normal, so the mark depends on the order of the entries.
        byte num1 = 0;
        byte num2 = 0;
        for (short i = 0; i < _num; i++)
        {
            // Unknown gids are skipped before the counters rise, so the next valid entry becomes
            // that team's first row.
            if (!GameManager.GetInstance().rolesData.ContainsKey(_roleGid[i]))
            {
                Debug.LogError(_roleGid[i] + " is not exist");
                continue;
            }

            GameObject go; 
            // Group 0 goes to the blue list and any other value goes to the red list.
            if (_group[i] == 0)
            {
                go = Instantiate(go1);
                go.transform.SetParent(Content_blue);
                num1++;

                //刷新player
                for (int j = 0; j < 3; j++)
                {
                    if (_roleGid[i] == StaticData.group1Gid[j])
                    {
                        Text name = go.transform.FindChild("name").GetComponent<Text>();
                        name.text = StaticData.group1Name[j];
                        break;
                    }
                }
            }
            else
            {
                go = Instantiate(go2);
                go.transform.SetParent(Content_red);
                num2++;
                //刷新player
                for (int j = 0; j < 3; j++)
                {
                    if (_roleGid[i] == StaticData.group2Gid[j])
                    {
                        Text name = go.transform.FindChild("name").GetComponent<Text>();
                        name.text = StaticData.group2Name[j];
                        break;
                    }
                }
            }

            go.transform.localScale = Vector3.one;

            // The own-player marker stays only on the local player's row, and only that row fills
            // the kill and score texts on resultLayer.
            if (_roleGid[i] != StaticData.PlayerGid)
            {
                 GameObject im_own = go.transform.FindChild("im_own").gameObject;
                 im_own.SetActive(false);
            }
            else
            {
                Text killText = resultLayer.transform.FindChild("T_kill").GetComponent<Text>();
                killText.text = _kill[i].ToString();
                Text scoreText = resultLayer.transform.FindChild("T_score").GetComponent<Text>();
                scoreText.text = _score2[i].ToString();
            }
            

            Text grade = go.transform.FindChild("grade").GetComponent<Text>();
            grade.text = _score[i].ToString();
            Text kill = go.transform.FindChild("kill").GetComponent<Text>();
            kill.text = _kill[i].ToString();
            Text death = go.transform.FindChild("death").GetComponent<Text>();
            death.text = _dead[i].ToString();
            Text experience = go.transform.FindChild("experience").GetComponent<Text>();
            experience.text = _score2[i].ToString();

            //设置评价
            GameObject golden = go.transform.FindChild("grade_golden").gameObject;
            GameObject silver = go.transform.FindChild("grade_silver").gameObject;
            GameObject normal = go.transform.FindChild("grade_normal").gameObject;
            // A row whose group equals _id belongs to the winning team.
            if (_group[i] == _id)
            {
                if (_group[i] == 0 && num1 == 1)
                {
                    golden.SetActive(true);
                    silver.SetActive(false);
                    normal.SetActive(false);
                }
                else if (_group[i] == 1 && num2 == 1)
                {
                    golden.SetActive(true);
                    silver.SetActive(false);
                    normal.SetActive(false);
                }
                else
                {
                    golden.SetActive(false);
                    silver.SetActive(false);
                    normal.SetActive(true);
                }
            }
            else
            {
                if (_group[i] == 0 && num1 == 1)
                {
                    golden.SetActive(false);
                    silver.SetActive(true);
                    normal.SetActive(false);
                }
                else if (_group[i] == 1 && num2 == 1)
                {
                    golden.SetActive(false);
                    silver.SetActive(true);
                    normal.SetActive(false);
                }
                else
                {
                    golden.SetActive(false);
                    silver.SetActive(false);
                    normal.SetActive(true);
                }
            }

            //刷新技能图标
            RoleData rd = GameManager.GetInstance().rolesData[_roleGid[i]];
            // At most four card icons are filled, into prop1 to prop4.
            int cardNum = Mathf.Min(rd.npcCardList.Count, 4);
            for (int j = 0; j < cardNum; j++)
            {
                Image im = go.transform.FindChild("prop" + (j+1)).GetComponent<Image>();
                im.sprite = MyTools.LoadSprite("pic/cardIcon/im_cardIcon" + rd.npcCardList[j].ToString());
            }
            //刷新武器图标
            Image wImg = go.transform.FindChild("prop5").GetComponent<Image>();
            // A weapon id of 0 leaves prop5 unchanged. Otherwise the id is resolved the same way
            // as in ShowWpnChoose.
            if (rd.p_wpnId != 0)
            {
                int id = 0;
                if (rd.p_wpnId < 10000)
                {
                    id = rd.p_wpnId;
                }
                else
                {
                    id = StaticData.role_weaponAll[rd.p_wpnId].ListId;
                }
                wImg.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + id.ToString());
            }
            //刷新头像
            Image iconImg = go.transform.FindChild("head").GetComponent<Image>();
            iconImg.sprite = MyTools.LoadSprite("pic/HeadPic/im_head" + rd.p_mId.ToString());
            

        }
    }

    private void showWin()
    {
        StaticData.isGameEndState = true;
        showEnd(); 
        endLayer2.SetActive(true);
        im_win.SetActive(true);

        im_win2.SetActive(true);
        // Modes 1 and 2 add a mode-specific result sound; mode 0 plays none here.
        if (StaticData.GameChooseMode == 1)
        {
            AudioControl.GetInstance().playWhichAudio(this.gameObject, "ui_result_arena");
        }
        if (StaticData.GameChooseMode == 2)
        {
            AudioControl.GetInstance().playWhichAudio(this.gameObject, "ui_result_h&s");
        }
    }

    private void showFail()
    {
        StaticData.isGameEndState = true;
        showEnd(); 
        endLayer2.SetActive(true);
        im_fail.SetActive(true);

        im_fail2.SetActive(true);
        if (StaticData.GameChooseMode == 1)
        {
            AudioControl.GetInstance().playWhichAudio(this.gameObject, "ui_result_arena");
        }
        if (StaticData.GameChooseMode == 2)
        {
            AudioControl.GetInstance().playWhichAudio(this.gameObject, "ui_result_h&s");
        }
    }

    //游戏结束，显示Msg界面
    public void OnShowEndMsg()
    {
        reliveLayer.SetActive(false);
        msgLayer.SetActive(true);
    }
  

    /// <summary>
    /// Fills the four respawn weapon slots with an icon and two quality frames. The quality comes
    /// from the weapons table row keyed by MyTools.GetXmlHeadStr of the resolved id. The selection
    /// marker stays hidden until a slot is clicked.
    /// </summary>
    public void ShowWpnChoose(int _id1, int _id2, int _id3, int _id4)
    {
        wpnId[0] = _id1;
        wpnId[1] = _id2;
        wpnId[2] = _id3;
        wpnId[3] = _id4;

        for (int i = 0; i < 4; i++)
        {
            int id = 0;
            if (wpnId[i] < 10000)
            {
                id = wpnId[i];
            }
            else
            {
                id = StaticData.role_weaponAll[wpnId[i]].ListId;
            }
            wpnIcon[i].sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + id.ToString());
            string qulity = wpnData[MyTools.GetXmlHeadStr(id)]["quality"];
            wpnBg[i].sprite = MyTools.LoadSprite("pic/lottery/kuang_1_" + qulity);
            wpnQuality[i].sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_" + qulity);
        }
        im_wpnChoose.gameObject.SetActive(false);
    }
    public void HideWpnChoose()
    {
    }
    /// <summary>
    /// _id is a slot index from 0 to 3. The choice is stored for onRetry, time scale is set back to
    /// 1, and the marker is moved to the centre of that slot's parent.
    /// </summary>
    public void OnClickWpn(int _id)
    {
        //播放音效
        AudioControl.GetInstance().playWhichAudio(this.gameObject, "ui_set_item");
        Time.timeScale = 1;
        wpnNewChoose = wpnId[_id];
        im_wpnChoose.gameObject.SetActive(true);
        im_wpnChoose.SetParent(wpnIcon[_id].transform.parent);
        im_wpnChoose.localPosition = Vector3.zero;
        GuidanceControl.GetInstance().cricleLength();
    }


}
