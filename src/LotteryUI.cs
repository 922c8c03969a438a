/*
 * Runs a chest-draw panel with three pools, indexed 0 to 2. For each pool it shows an energy
 * gauge, a count of remaining draws, and draw buttons whose labels come from the chest-cost XML
 * table loaded in Awake. Each draw handler checks isWaiting, free bag slots and the pool's draw
 * count. It then sends one open-chest message carrying a prizeType byte from 0 to 8 and sets
 * isWaiting until SetPrizeRes or SetExchangePrizeRes clears it and fills the prizeGo slots. Pool
 * state lives in StaticData arrays that MainUI also reads. The exchange reply later reparents
 * prizeLayer under the main canvas, and OnGetPrize moves it back.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotteryUI : MonoBehaviour {

	Canvas lotteryCanvas;


	/*银色，金色，钻石奖池*/
	public Image[] S_energyLeft;
	/// <summary>
	/// Every per-pool array here is indexed by pool 0, 1, 2, matching energyMax and the StaticData
	/// pool arrays; both gauge halves always get the same fill.
	/// </summary>
	public Image[] S_energyRight;

	/// <summary>
	/// Interactable only while the pool's energy is at or above its cap; InitLotteryData sets this
	/// on every refresh.
	/// </summary>
	public Button[] btn_super;
	/// <summary>
	/// When energy reaches the cap, the free button takes the place of the once and thrice buttons;
	/// the free handlers and OnSuper* swap them back and forth.
	/// </summary>
	public Button[] btn_free;
	public Button[] btn_one;
	public Button[] btn_thrice;
	public Text[] T_energeNum;
	public Text[] T_prizeTime;

	public GameObject prizeLayer;
	/// <summary>
	/// SetPrizeRes fills slots 0-2 and SetExchangePrizeRes fills slots 0-4, so the array needs at
	/// least five entries.
	/// </summary>
	public GameObject[] prizeGo;

	/// <summary>
	/// Energy cap per pool; stored energy above it is clamped for display only.
	/// </summary>
	int[] energyMax = { 50, 100, 100 };	

	TableValue lotteryData;
	
	/// <summary>
	/// Set after each request is sent and cleared only in the two reply handlers; while it is set,
	/// every draw handler returns at once, so one request is outstanding at a time.
	/// </summary>
	bool isWaiting;
	/// <summary>
	/// Encodes pool*3 plus 0 for once, 1 for thrice, 2 for free; for example, gold thrice is 1*3+1
	/// = 4.
	/// </summary>
	byte prizeType;

	void Awake()
	{
		// ShowUI and HideUI toggle this canvas's enabled flag instead of deactivating the
		// GameObject, so this component stays active to receive replies.
		lotteryCanvas = GetComponent<Canvas>();
        // The plug table is loaded here because SetPrizeRes reads it for type-4 prizes; only the
        // chest-cost table is kept in a field.
        XmlHelper.GetInstance().LoadFile("DataTable_Chest_Cost");
        XmlHelper.GetInstance().LoadFile("DataTable_Weapons_Plugs");
        lotteryData = XmlHelper.GetInstance().ReadFile("DataTable_Chest_Cost");
	}

	// Use this for initialization
	void Start () {
		
	}

	public void ShowUI()
	{
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");

        // The panel is refreshed from StaticData every time it opens, so values changed elsewhere
        // are shown.
        lotteryCanvas.enabled = true;
		InitLotteryData();
		
	}

	public void HideUI()
	{
		lotteryCanvas.enabled = false;
		// The menu highlight stays on while any pool still has a free draw flagged.
		if(StaticData.isShowLottery[0]||StaticData.isShowLottery[1]||StaticData.isShowLottery[2])
		{
			MainMenuManager.GetInstance().lotteryHDShow(true);		
		}
		else{
			MainMenuManager.GetInstance().lotteryHDShow(false);		
		}
		Debug.Log(" StaticData.prize_times[0]"+StaticData.prize_times[0]+" StaticData.prize_times[1]"+StaticData.prize_times[1]+" StaticData.prize_times[2]"+StaticData.prize_times[2]);
	}

	public void OnReturn()
	{
		AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
		HideUI();

        
    }


	/// <summary>
	/// Returns true when the bag cannot take time more items. Example: capacity 30 with 28 weapons
	/// leaves 2 free, so bagNumNow(3) is true and blocks a thrice draw, while bagNumNow(1) is
	/// false.
	/// </summary>
	bool bagNumNow(int time)
	{
		
		if((StaticData.bag_capacity-StaticData.role_weaponAll.Count)>=time)
		{
			return false;
		}
		else{
			return true;
		}
	}
		
    /*初始化精力条，是否免费抽取，抽取次数*/
	void InitLotteryData()
	{
		// The loop runs once per pool and relies on every per-pool array having at least three
		// entries.
		for (int i = 0; i < 3; i++)
		{
			// Example: silver energy 73 clamps to 50 and shows "50/50".
			int temp = Mathf.Min((int)StaticData.prize_energy[i], energyMax[i]);
			// Full energy gives 0.8/2 = 0.4 per half, so the two halves together reach 0.8.
			// Example: gold at 50 of 100 gives 50*0.8/200 = 0.2 each.
			S_energyLeft[i].fillAmount = temp*0.8f/(energyMax[i]*2);
			S_energyRight[i].fillAmount = temp*0.8f/(energyMax[i]*2);
			T_energeNum[i].text = temp.ToString() + "/" + energyMax[i].ToString();
		
			// This test uses the unclamped energy. Below the cap, only the super button is
			// disabled; the button visibility and isShowLottery are left as they were.
			if (StaticData.prize_energy[i] >= energyMax[i])
			{
				//精力够，才能点击
				btn_super[i].interactable = true;	
                //显示Super按钮													
				btn_free[i].gameObject.SetActive(true);
				    StaticData.isShowLottery[i] = true;
                //隐藏一次三次按钮
                btn_one[i].gameObject.SetActive(false);
				btn_thrice[i].gameObject.SetActive(false);
			}
			else
			{
				//精力不够，不能点击Super按钮
				btn_super[i].interactable = false;
			}
			//一次按钮、三次按钮、Free按钮
			Text T_one = btn_one[i].transform.FindChild("Text").GetComponent<Text>();
			// Label rows are numbered pool*3 plus 1, 2 or 3: silver uses rows 1-3, gold 4-6 and
			// diamond 7-9. The "context" column holds the button text.
			string temp2 = MyTools.GetXmlHeadStr(i*3+1);
			T_one.text = lotteryData[temp2]["context"];

			Text T_three = btn_thrice[i].GetComponentInChildren<Text>();
			temp2 = MyTools.GetXmlHeadStr(i*3+2);
			T_three.text = lotteryData[temp2]["context"];

			Text T_free = btn_free[i].GetComponentInChildren<Text>();
			temp2 = MyTools.GetXmlHeadStr(i*3+3);
			T_free.text = lotteryData[temp2]["context"];	
						
			// Remaining draws out of 20; for example, prize_times 5 shows "15/20".
			T_prizeTime[i].text = (20-StaticData.prize_times[i]).ToString()+"/20";
		}
        

	}

	public void UpdateLotteryData()
	{
		InitLotteryData();
	}




	#region 请求抽奖
	//S_once
	public void OnSilverOnce()
	{
		// All nine handlers use the same guard order: pending request, bag space, draw count. Free
		// draws skip the count check.
		if(isWaiting)
		{
			return;
		}
		if(bagNumNow(1))
		{
			MsgTipUI.instance.ShowChooseBox(407);
			return;
		}
		// A value above 19 means all 20 draws are used; a single draw needs one left.
		if(StaticData.prize_times[0]>19)
		{
			MsgTipUI.instance.ShowConfirmBox(213);
			return;
		}
		
		prizeType = 0;
		Debug.Log("OnSilverOnce");
		Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGOpenChest);
		msg.BeginPack();
		msg.PackByte(prizeType);
		msg.EndPack();
		msg.Send();
		isWaiting = true;
	    
	}
	//S_thrice	
	public void OnSilverThrice()
	{
		if(isWaiting)
		{
			return;
		}
		if(bagNumNow(3))
		{
			MsgTipUI.instance.ShowChooseBox(407);
			return;
		}
		// A thrice draw needs three left: at prize_times 18 only two remain, and 18 > 17 refuses
		// it.
		if(StaticData.prize_times[0]>17)
		{
			MsgTipUI.instance.ShowConfirmBox(213);
			return;
		}
	
		prizeType = 1;
		Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGOpenChest);
		msg.BeginPack();
		msg.PackByte(prizeType);
		msg.EndPack();
		msg.Send();
		isWaiting = true;
	}
	//S_free
	public void OnSilverFree()
	{
		if(isWaiting)
		{
			return;
		}
		if(bagNumNow(1))
		{
			MsgTipUI.instance.ShowChooseBox(407);
			return;
		}
		
		prizeType = 2;
		Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGOpenChest);
		msg.BeginPack();
		msg.PackByte(prizeType);
		msg.EndPack();
		msg.Send();
		isWaiting = true;
		// The buttons are swapped and the free flag cleared as soon as the request is sent, before
		// any reply, so the highlight goes off even if the server rejects the draw.
		btn_free[0].gameObject.SetActive(false);
		StaticData.isShowLottery[0] = false;
		btn_one[0].gameObject.SetActive(true);
		btn_thrice[0].gameObject.SetActive(true);
	}

	//金色界面

	//G_once
	public void OnGoldOnce()
	{
		if(isWaiting)
		{
			return;
		}
		if(bagNumNow(1))
		{
			MsgTipUI.instance.ShowChooseBox(407);
			return;
		}
		
		if(StaticData.prize_times[1]>19)
		{
			MsgTipUI.instance.ShowConfirmBox(213);
			return;
		}
	
		prizeType = 3;
		Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGOpenChest);
		msg.BeginPack();
		msg.PackByte(prizeType);
		msg.EndPack();
		msg.Send();
		isWaiting = true;
	}
	//G_thrice
	public void OnGoldThrice()
	{
		if(isWaiting)
		{
			return;
		}
		if(bagNumNow(3))
		{
			MsgTipUI.instance.ShowChooseBox(407);
			return;
		}
		if(StaticData.prize_times[1]>17)
		{
			MsgTipUI.instance.ShowConfirmBox(213);
			return;
		}
	
		prizeType = 4;
		Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGOpenChest);
		msg.BeginPack();
		msg.PackByte(prizeType);
		msg.EndPack();
		msg.Send();
		isWaiting = true;
	}
	//G_free
	public void OnGoldFree()
	{
		if(isWaiting)
		{
			return;
		}
		if(bagNumNow(1))
		{
			MsgTipUI.instance.ShowChooseBox(407);
			return;
		}
		
		prizeType = 5;
		Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGOpenChest);
		msg.BeginPack();
		msg.PackByte(prizeType);
		msg.EndPack();
		msg.Send();
		isWaiting = true;
		btn_free[1].gameObject.SetActive(false);
		StaticData.isShowLottery[1] = false;
		btn_one[1].gameObject.SetActive(true);
		btn_thrice[1].gameObject.SetActive(true);
	}
	
	//钻石界面
	
	//D_once
	public void OnDiaOnce()
	{
		if(isWaiting)
		{
			return;
		}
		if(bagNumNow(1))
		{
			MsgTipUI.instance.ShowChooseBox(407);
			return;
		}
		
		if(StaticData.prize_times[2]>19)
		{
			MsgTipUI.instance.ShowConfirmBox(213);
			return;
		}
	
		prizeType = 6;
		Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGOpenChest);
		msg.BeginPack();
		msg.PackByte(prizeType);
		msg.EndPack();
		msg.Send();
		isWaiting = true;
	}
	//D_thrice
	public void OnDiaThrice()
	{
		if(isWaiting)
		{
			return;
		}
		if(bagNumNow(3))
		{
			MsgTipUI.instance.ShowChooseBox(407);
			return;
		}
		if(StaticData.prize_times[2]>17)
		{
			MsgTipUI.instance.ShowConfirmBox(213);
			return;
		}
	
		
		prizeType = 7;
		Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGOpenChest);
		msg.BeginPack();
		msg.PackByte(prizeType);
		msg.EndPack();
		msg.Send();
		isWaiting = true;
	}

	//D_free
	public void OnDiaFree()
	{
		if(isWaiting)
		{
			return;
		}
		if(bagNumNow(1))
		{
			MsgTipUI.instance.ShowChooseBox(407);
			return;
		}
		
		prizeType = 8;
		Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGOpenChest);
		msg.BeginPack();
		msg.PackByte(prizeType);
		msg.EndPack();
		msg.Send();
		isWaiting = true;
		btn_free[2].gameObject.SetActive(false);
		StaticData.isShowLottery[2] = false;
		btn_one[2].gameObject.SetActive(true);
		btn_thrice[2].gameObject.SetActive(true);
	}


	#endregion

	#region 切换抽奖界面
	/// <summary>
	/// Shows the free button without checking energy; InitLotteryData enables the super button only
	/// at the cap.
	/// </summary>
	public void OnSuperSilver()
	{
		btn_free[0].gameObject.SetActive(true);
		btn_one[0].gameObject.SetActive(false);
		btn_thrice[0].gameObject.SetActive(false);
	}

	public void OnSuperGold()
	{	
		btn_free[1].gameObject.SetActive(true);
		btn_one[1].gameObject.SetActive(false);
		btn_thrice[1].gameObject.SetActive(false);
	}

	public void OnSuperDia()
	{
		btn_free[2].gameObject.SetActive(true);
		btn_one[2].gameObject.SetActive(false);
		btn_thrice[2].gameObject.SetActive(false);
	}

	#endregion


	//获取奖品
	public void OnGetPrize()
	{		
		// Reparenting with worldPositionStays false keeps the layer's local layout under this
		// object, undoing prizeLayerShow.
		prizeLayer.SetActive(false);
		prizeLayer.transform.SetParent(transform, false);
		// Slots 3 and 4 are filled only by exchange replies, and SetPrizeRes never touches them,
		// so they are hidden here.
		if(prizeGo[3].activeSelf)
		{
			prizeGo[3].SetActive(false);
		}
		if(prizeGo[4].activeSelf)
		{
			prizeGo[4].SetActive(false);
		}
    }
	//接收从服务器返回的奖励
	public void SetPrizeRes(byte state, byte prizeNum, int[] prizeId,short[] prizeCount,byte[] prizeType)
	{
		// Cleared before the state check, so any reply, success or error, unblocks the next
		// request.
		isWaiting = false;
		if(state == 0)
		{
			prizeLayer.SetActive(true);
			// Slots below prizeNum are filled and the rest hidden; for example, prizeNum 1 shows
			// slot 0 and hides slots 1 and 2.
			for(int i = 0; i < 3; i++)
			{
				if(i<prizeNum)
				{
					prizeGo[i].SetActive(true);
					Image im_prizeIcon = prizeGo[i].transform.FindChild("im_prizeIcon").GetComponent<Image>();		
					Image im_frame = prizeGo[i].GetComponent<Image>();		
					Image im_edge = prizeGo[i].transform.FindChild("im_prizeEdge").GetComponent<Image>();		
					Text T_prizeName = prizeGo[i].transform.FindChild("T_prizeName").GetComponent<Text>();		
					Text T_prizeCount = prizeGo[i].transform.FindChild("T_prizeCount").GetComponent<Text>();	
					T_prizeCount.text = prizeCount[i].ToString();
					// Kind 1 uses fixed ids with hard-coded names and default frames. Kinds 2 and
					// 3 read the weapon table, and kind 4 reads the plug table. For any other
					// kind, only the count is updated and earlier sprites remain.
					if(prizeType[i] == 1)
					{
						if(prizeId[i]==101)
						{
							T_prizeName.text ="金币";
						}		
						else if(prizeId[i]==201)
						{
							T_prizeName.text ="钻石";
						}		
						else if(prizeId[i]==301)
						{
							T_prizeName.text ="材料";
						}		
						else if(prizeId[i]==401)
						{
							T_prizeName.text ="经验";
						}		
						else if(prizeId[i]==501)
						{
							T_prizeName.text ="白银基底";
						}		
						else if(prizeId[i]==502)
						{
							T_prizeName.text ="黄金基底";
						}		
						else if(prizeId[i]==503)
						{
							T_prizeName.text ="钻石基底";
						}		
						
						// For kind 1, the icon path is built from the id, e.g. im_prizeIcon101. An
						// id not in the list above keeps the previous name text.
						im_prizeIcon.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon"+prizeId[i]);//奖品ICON
		                im_frame.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_1");//抽奖UI里的框						
						im_edge.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_0");//物品栏里的框				
					}
					else if(prizeType[i] == 2)
					{
						T_prizeName.text = "临时武器";	
						im_prizeIcon.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon"+prizeId[i]);
						TableValue weaponData = XmlHelper.GetInstance().ReadFile("DataTable_Weapons");
						// The quality string becomes the frame suffix; quality "3" selects
						// kuang_1_3 and bag_kuang_3.
						string temp = weaponData[MyTools.GetXmlHeadStr(prizeId[i])]["quality"];
						im_frame.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_"+temp);
						im_edge.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_"+temp);
					}
					else if(prizeType[i] == 3)
					{
						im_prizeIcon.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon"+prizeId[i]);
						// The 90x90 size is set only for kind 3 and never reset, so the slot keeps
						// it for later prizes of other kinds.
						im_prizeIcon.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 90);
						TableValue weaponData = XmlHelper.GetInstance().ReadFile("DataTable_Weapons");
						string temp = weaponData[MyTools.GetXmlHeadStr(prizeId[i])]["quality"];
						T_prizeName.text = weaponData[MyTools.GetXmlHeadStr(prizeId[i])]["name"];
						im_frame.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_"+temp);
						im_edge.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_"+temp);
					}
					else if(prizeType[i] == 4)
					{
						im_prizeIcon.sprite = MyTools.LoadSprite("pic/partIcon/im_PartIcon"+prizeId[i]);
						TableValue weaponPlugData = XmlHelper.GetInstance().ReadFile("DataTable_Weapons_Plugs");
						
						string temp = weaponPlugData[MyTools.GetXmlHeadStr(prizeId[i])]["quality"];
						T_prizeName.text = weaponPlugData[MyTools.GetXmlHeadStr(prizeId[i])]["name"];
						im_frame.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_"+temp);
						im_edge.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_"+temp);
					}
					// The bag highlight turns on when the weapon count differs from the last
					// recorded count; recording it right away means only the first change per
					// reply triggers it.
					if(StaticData.wpnNumNow != StaticData.role_weaponAll.Count)
					{
						MainMenuManager.GetInstance ().bagHDShow (true);
						StaticData.wpnNumNow = StaticData.role_weaponAll.Count;
					}
				}
				else{
					prizeGo[i].SetActive(false);
				}			
			}
		}	
		else if (state == 1) 
		{
			// States 1, 2 and 7 map to fixed message ids; any other non-zero state goes to
			// ShowErrorMsg.
			MsgTipUI.instance.ShowMsgBox(305);
		}
		else if (state == 2) 
		{
			MsgTipUI.instance.ShowMsgBox(304);
		} 
		else if (state == 7) 
		{
			MsgTipUI.instance.ShowConfirmBox(213);
		} 
		else 
		{
			MsgTipUI.instance.ShowErrorMsg(state);
		}
		
	}



	/// <summary>
	/// Runs two seconds after a successful exchange: it moves the prize layer under
	/// MainCanvas/GameObject and hides the box animation there.
	/// </summary>
	void prizeLayerShow()
	{
		prizeLayer.transform.SetParent(GameObject.Find("MainCanvas/GameObject").transform, false);
		GameObject.Find("MainCanvas/GameObject/exchangeAnim").SetActive(false);
    }


    /// <summary>
    /// Fills slots the same way as SetPrizeRes, but for up to five slots and without the
    /// bag-highlight check. On success it first hides the exchange panel, starts the box animation
    /// and sound, and schedules prizeLayerShow.
    /// </summary>
    public void SetExchangePrizeRes(byte state, byte prizeNum, int[] prizeId, short[] prizeCount, byte[] prizeType)
    {
        isWaiting = false;
        if (state == 0)
        {
           
            // GameObject.Find only finds active objects, so the open exchange panel is found by
            // path and the hidden box animation through FindChild, as state 1 does below.
            GameObject.Find("MainCanvas/GameObject/exchange").SetActive(false);
            GameObject.Find("MainCanvas").transform.FindChild("GameObject/exchangeAnim").gameObject.SetActive(true);
            GameObject.Find("MainCanvas/GameObject").GetComponent<RegisterEvent1>().BoxAnim();

            AudioControl.GetInstance().playWhichAudio(GameObject.Find("MainCanvas/GameObject/exchangeAnim"), "adv_win");
            // Invoke looks the method up by its name string, so renaming prizeLayerShow stops the
            // call without a compile error.
            Invoke("prizeLayerShow", 2f);

            prizeLayer.SetActive(true);
            // Five slots are used here, against three in SetPrizeRes.
            for (int i = 0; i < 5;i++)
            {
                if(i<prizeNum)
                {
                    prizeGo[i].SetActive(true);
                    Image im_prizeIcon = prizeGo[i].transform.FindChild("im_prizeIcon").GetComponent<Image>();						
					Image im_frame = prizeGo[i].GetComponent<Image>();		
					Image im_edge = prizeGo[i].transform.FindChild("im_prizeEdge").GetComponent<Image>();		
					Text T_prizeName = prizeGo[i].transform.FindChild("T_prizeName").GetComponent<Text>();		
					Text T_prizeCount = prizeGo[i].transform.FindChild("T_prizeCount").GetComponent<Text>();	

					T_prizeCount.text = prizeCount[i].ToString();
					if(prizeType[i] == 1)
					{
						if (prizeId[i]==101)
						{
							T_prizeName.text ="金币";
						}		
						else if(prizeId[i]==201)
						{
							T_prizeName.text ="钻石";
						}		
						else if(prizeId[i]==301)
						{
							T_prizeName.text ="材料";
						}		
						else if(prizeId[i]==401)
						{
							T_prizeName.text ="经验";
						}		
						else if(prizeId[i]==501)
						{
							T_prizeName.text ="白银基底";
						}		
						else if(prizeId[i]==502)
						{
							T_prizeName.text ="黄金基底";
						}		
						else if(prizeId[i]==503)
						{
							T_prizeName.text ="钻石基底";
						}		
						
						im_prizeIcon.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon"+prizeId[i]);//奖品ICON
		                im_frame.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_1");//抽奖UI里的框						
						im_edge.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_0");//物品栏里的框					
                    }
                    else if(prizeType[i] == 2)
                    {
                        T_prizeName.text = "临时武器";	
						im_prizeIcon.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon"+prizeId[i]);
						TableValue weaponData = XmlHelper.GetInstance().ReadFile("DataTable_Weapons");
						string temp = weaponData[MyTools.GetXmlHeadStr(prizeId[i])]["quality"];
						im_frame.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_"+temp);
						im_edge.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_"+temp);
					}
					else if(prizeType[i] == 3)
					{
						im_prizeIcon.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon"+prizeId[i]);
						im_prizeIcon.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 90);
						TableValue weaponData = XmlHelper.GetInstance().ReadFile("DataTable_Weapons");
						string temp = weaponData[MyTools.GetXmlHeadStr(prizeId[i])]["quality"];
						T_prizeName.text = weaponData[MyTools.GetXmlHeadStr(prizeId[i])]["name"];
						im_frame.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_"+temp);
						im_edge.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_"+temp);
					}
					else if(prizeType[i] == 4)
					{
						im_prizeIcon.sprite = MyTools.LoadSprite("pic/partIcon/im_PartIcon"+prizeId[i]);
						TableValue weaponPlugData = XmlHelper.GetInstance().ReadFile("DataTable_Weapons_Plugs");
						
						string temp = weaponPlugData[MyTools.GetXmlHeadStr(prizeId[i])]["quality"];
						T_prizeName.text = weaponPlugData[MyTools.GetXmlHeadStr(prizeId[i])]["name"];
						im_frame.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_"+temp);
						im_edge.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_"+temp);
					}
                }
                else {
					prizeGo[i].SetActive(false);
				}	
            }
        }
        else if (state == 1)
        {
			// State 1 keeps the exchange panel open and swaps its input child for the defeated
			// child.
			GameObject.Find("MainCanvas").transform.FindChild("GameObject/exchange/input").gameObject.SetActive(false);
			GameObject.Find("MainCanvas").transform.FindChild("GameObject/exchange/defeated").gameObject.SetActive(true);
		}
        else if(state == 2)
		{
			MsgTipUI.instance.ShowMsgBox(312);
		}
		else if(state == 3)
		{
			MsgTipUI.instance.ShowMsgBox(313);
		}
		else
		{
			MsgTipUI.instance.ShowErrorMsg(state);
		}
    }



}
