/*
 * Drives the in-match card and weapon picking UI and keeps it in step with the server.
 * StaticData.GameChooseMode chooses the flow. Modes 0 and 2 show server-offered sets of three
 * cards, which queue in randList. Mode 1 lets the player build up to four cards from a full card
 * group within a cost budget, with up to two recommended cards. Outside guidance a click only
 * sends a select or delete message and sets a wait flag. The reply comes back through
 * setCradState, deleteCard or setWpnState, which clears the flag and updates the lists and panels.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class ChooseSkill : MonoBehaviour
{

	public GameObject panel1;
	public GameObject wpnLayer1;
	public Image[] wpnIcon;
	public Image[] wpnBg;
	public Image[] wpnQuality;

	public GameObject cardLayer1;
	/// <summary>
	/// Total card count. cardUnUsedNum counts cards still in the group, so the difference between
	/// the two is how many are picked.
	/// </summary>
	const int cardAllNum=25;
	int cardUnUsedNum=cardAllNum;
	public  GameObject[] cardGo;
    /// <summary>
    /// 0 is idle, 1 is spinning the three offered cards and 2 is spin finished; FixedUpdate moves 1
    /// to 2.
    /// </summary>
    int cardActState=0;
	/// <summary>
	/// Offered card ids in consecutive groups of three; the first three are the set on screen.
	/// </summary>
	List<short> randList;
	/// <summary>
	/// Cards the server has confirmed, in slot order; its index matches the slot icons and
	/// OnChangeCard1 to 4.
	/// </summary>
	List<short> cardList;
	float  actionTime;
    /// <summary>
    /// True when no offered set is on screen, so getCardId must open the layer itself.
    /// </summary>
    bool isChooseEnd=true;
	/// <summary>
	/// Set while a select request is pending, and isWaitDelete while a delete is pending; each
	/// blocks new requests until its reply clears it.
	/// </summary>
	bool isWaitAdd=false;
	bool isWaitDelete=false;
	int[] wpnId=new int[4];

	public GameObject panel2;
	public GameObject cardLayer2;
	public Transform cardGroup;
	public  Image[] im_cardChooseIcon;
	public  Image[] im_cardShow;
	/// <summary>
	/// Cost budget, replaced by UpdateCostShow; the remaining cost shown is costValueAll minus
	/// costValueUsed.
	/// </summary>
	int costValueAll=2;
	int costValueUsed=0;
	public Text T_cost;
	public Transform[] rcGo;
	/// <summary>
	/// Costs of the four advised cards, in the order CheckNeedRecommend walks them; Start
	/// overwrites them from the card table in mode 1.
	/// </summary>
	byte[] cardCostNum={20,20,20,20};
	/// <summary>
	/// The two recommended card ids, with 0 marking an empty slot.
	/// </summary>
	short[] rcCardId=new short[2];
	Canvas canvas;
	ShowOwnMsg showExp;
	TableValue cardData;
	TableValue wpnData;

	void Awake(){
		cardList = new List<short>();
		randList = new List<short>();
		canvas=GetComponent<Canvas>();
		showExp=GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>();
	}
	// Use this for initialization
	void Start ()
	{
		cardData=XmlHelper.GetInstance().ReadFile("DataTable_Cards");
		wpnData=XmlHelper.GetInstance().ReadFile("DataTable_Weapons");
		// Only mode 1 needs setup here: the card group is built and the advised cards' costs are
		// loaded.
		if (StaticData.GameChooseMode==0) {//random
			
		} else if (StaticData.GameChooseMode==1) {//plan

			panel2.SetActive(true);
			InitCardGroup();
			for(int i=0;i<4;i++){
				// role_now is used one-based to pick the advised group, and each advised card's
				// table row gives its cost.
				cardCostNum[i]=byte.Parse(cardData[MyTools.GetXmlHeadStr(StaticData.CardGroupNum[StaticData.AdviceCardId[StaticData.role_now-1]][i])]["cost"]);
			}
		} else if (StaticData.GameChooseMode==2) {//start

		}

	}

	/// <summary>
	/// Takes a new budget from the caller and refreshes the remaining cost; recommendations are
	/// recomputed while fewer than four cards are picked.
	/// </summary>
	public void UpdateCostShow(int _v){
		costValueAll=_v;
		T_cost.text = (costValueAll-costValueUsed).ToString();
		if(cardList.Count<4){
			CheckNeedRecommend();
		}
	}

	/// <summary>
	/// Builds one clickable card per row of the card table under cardGroup. cardUnUsedNum is not
	/// changed here.
	/// </summary>
	void InitCardGroup(){
		GameObject cardPrefab=Resources.Load ("Prefabs/UI/CardPrefab",  typeof(GameObject))as  GameObject;
		foreach(LineValue lv in cardData){
			// The id is the part of the row name after the first underscore. The object is named
			// with it so updateCard can later find and destroy it by id.
			short cardId0=short.Parse(lv.lineName.Split('_')[1].ToString());
			GameObject go = Instantiate (cardPrefab);
			go.transform.SetParent(cardGroup);
			go.transform.localScale=Vector3.one;
			go.name=cardId0.ToString();
			UpdateCardMsg(go.transform,cardId0);
			Button btn_card=go.transform.FindChild("btn_card").GetComponent<Button>();
			// cardId0 is declared inside the loop, so each listener captures its own id.
			btn_card.onClick.AddListener(()=>OnAllCard(cardId0));
		}
	}

	/// <summary>
	/// 创建新的Card
	/// </summary>
	void createNewCard(short _id){
		GameObject cardPrefab=Resources.Load ("Prefabs/UI/CardPrefab",  typeof(GameObject))as  GameObject;
		LineValue lv = cardData [MyTools.GetXmlHeadStr (_id)];
		GameObject go = Instantiate (cardPrefab);
		go.transform.SetParent(cardGroup);
		go.transform.localScale=Vector3.one;
		go.name=_id.ToString();
		UpdateCardMsg(go.transform, _id);
		Button btn_card=go.transform.FindChild("btn_card").GetComponent<Button>();
		btn_card.onClick.AddListener(()=>OnAllCard(_id));
		// Balances the decrement in updateCard, so the picked count stays right when a card
		// returns to the group.
		cardUnUsedNum++;
	}

	/// <summary>
	/// Fills a card prefab's named children (frame by prop, icon, name, cost and two text rows)
	/// from the table row for the id.
	/// </summary>
	void UpdateCardMsg(Transform tr,short _id){
		LineValue lv = cardData [MyTools.GetXmlHeadStr (_id)];
		Image im_card=tr.FindChild("btn_card").GetComponent<Image>();
		im_card.sprite = MyTools.LoadSprite ("pic/cardFrame/card_bg_" + lv ["prop"]);
		Image im_cardIcon=tr.FindChild("im_cardIcon").GetComponent<Image>();
		im_cardIcon.sprite = MyTools.LoadSprite ("pic/cardIcon/im_cardIcon" + _id.ToString ());
		Text T_name=tr.FindChild("T_name").GetComponent<Text>();
		T_name.text = lv ["name"];
		Text T_cost=tr.FindChild("T_cost").GetComponent<Text>();
		T_cost.text = lv ["cost"];
		Text T_intro2=tr.FindChild("T_intro2").GetComponent<Text>();
		Text T_intro3=tr.FindChild("T_intro3").GetComponent<Text>();
		string intro2Text=lv ["context1"];
		// An empty text hides its row. The other branch turns the row back on, because cardGo and
		// rcGo are reused for different cards.
		if(intro2Text==string.Empty){
			T_intro2.gameObject.SetActive(false);
		}else{
			T_intro2.gameObject.SetActive(true);
			T_intro2.text = intro2Text;
		}
		string intro3Text=lv ["context2"];
		if(intro3Text==string.Empty){
			T_intro3.gameObject.SetActive(false);
		}else{
			T_intro3.gameObject.SetActive(true);
			T_intro3.text = intro3Text;
		}
	}
	/// <summary>
	/// A mode 1 pick from the group. It is ignored while a request is pending, when four cards are
	/// already picked, or when the card costs more than remains.
	/// </summary>
	public void OnAllCard(int _id){
		if (isWaitAdd || isWaitDelete)
			return;
		// Example: after four picks cardUnUsedNum is 21, and 25 − 21 = 4, so the click is ignored.
		if ((cardAllNum-cardUnUsedNum) >= 4) {
			Debug.Log ("no more choose");
			return;
		}
		int costValue = int.Parse (cardData [MyTools.GetXmlHeadStr (_id)] ["cost"]);
		if (costValue > (costValueAll - costValueUsed)) {
			return;
		}
		// setCradState clears this flag whatever the result.
		isWaitAdd = true;
		Msg msg = SendMsgMng.Get ().GetMsg ((int)MsgType.TypeMsgCGSkillSelect);
		msg.BeginPack ();
		msg.PackInt16 ((short)_id);
		msg.EndPack ();
		msg.Send ();
	}

	#region UpdateLogic
	void FixedUpdate ()
	{
        // Spins the offered cards in modes 0 and 2, and maps keys 1 to 3 to the three offered
        // cards while that layer is open.
        if ((StaticData.GameChooseMode==0)||(StaticData.GameChooseMode==2))
        {
            if (cardActState == 1)
            {
                playAction();
                // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the spin lasts
                // about one second of game time.
                actionTime += Time.deltaTime;
                if (actionTime >= 1.0f)
                {
                    actionTime = 0.0f;
                    cardActState = 2;
                    // The cards end facing straight forward, whatever angle the 12 degree steps
                    // reached.
                    cardGo[0].transform.rotation = Quaternion.Euler(Vector3.zero);
                    cardGo[1].transform.rotation = Quaternion.Euler(Vector3.zero);
                    cardGo[2].transform.rotation = Quaternion.Euler(Vector3.zero);
                }
            }
        }
		if(!StaticData.isWhichUWP){
			if (Input.GetKeyUp (KeyCode.Alpha1) && cardLayer1.activeSelf) {
				onClickCard1 ();
			}
			if (Input.GetKeyUp (KeyCode.Alpha2) && cardLayer1.activeSelf) {
				onClickCard2 ();
			}
			if (Input.GetKeyUp (KeyCode.Alpha3) && cardLayer1.activeSelf) {
				onClickCard3 ();
			}
		}
    }
    /// <summary>
	/// get 3 card randomly from c++ server,then save the id,show ui
	/// </summary>
    public void getCardId(short _id1, short _id2, short _id3)
    {
        randList.Add(_id1);
        randList.Add(_id2);
        randList.Add(_id3);
        if (isChooseEnd)
        {
            isChooseEnd = false;
			canvas.enabled=true;
			panel1.SetActive(true);
			cardLayer1.SetActive(true);
            ShowRandCard();
        }
    }
    void playAction()
    {
        cardGo[0].transform.rotation *= Quaternion.Euler(0, 12, 0);
        cardGo[1].transform.rotation *= Quaternion.Euler(0, 12, 0);
        cardGo[2].transform.rotation *= Quaternion.Euler(0, 12, 0);
    }
    void ShowRandCard()
    {
        // Restarts the spin timer and draws the first three queued ids onto the three card
        // objects.
        cardActState = 1;
        actionTime = 0.0f;
        UpdateCardMsg(cardGo[0].transform,randList[0]);
		UpdateCardMsg(cardGo[1].transform,randList[1]);
		UpdateCardMsg(cardGo[2].transform,randList[2]);
    }
    public void onClickCard1()
    {
		// In guidance the pick is applied locally through GameManager, with no server round trip
		// and no wait flag. Otherwise the card is sent and isWaitAdd blocks repeats until
		// setCradState. onClickCard2 and onClickCard3 do the same for the other two offered cards.
		AudioControl.GetInstance().playWhichAudio(gameObject, "adv_buff");
		if (StaticData.isGuidance) {
			long npcGid=GuidanceControl.GetInstance().player.GetComponent<NpcValue> ().npcGid;
			GameManager.GetInstance().SetCardChooseRe(0,randList[0],npcGid);
			if(!GuidanceControl.GetInstance().isCardDone){
				GuidanceControl.GetInstance().HighScoreOpen();
			}
		} else {
			if (isWaitAdd)
				return;
			isWaitAdd = true;
			Msg msg = SendMsgMng.Get ().GetMsg ((int)MsgType.TypeMsgCGSkillSelect);
			msg.BeginPack ();
			msg.PackInt16 (randList [0]);
			msg.EndPack ();
			msg.Send ();
		}
	}
	public void onClickCard2()
	{
		AudioControl.GetInstance().playWhichAudio(gameObject, "adv_buff");
		if(StaticData.isGuidance){
			long npcGid=GuidanceControl.GetInstance().player.GetComponent<NpcValue> ().npcGid;
			GameManager.GetInstance().SetCardChooseRe(0,randList[1],npcGid);
			if(!GuidanceControl.GetInstance().isCardDone){
				GuidanceControl.GetInstance().HighScoreOpen();
			}
		}else{
			if(isWaitAdd)
				return;
			isWaitAdd=true;
			Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGSkillSelect);
			msg.BeginPack ();
			msg.PackInt16 (randList[1]);
			msg.EndPack ();
			msg.Send ();
		}
    }
    public void onClickCard3()
    {
		AudioControl.GetInstance().playWhichAudio(gameObject, "adv_buff");
		if(StaticData.isGuidance){
			long npcGid=GuidanceControl.GetInstance().player.GetComponent<NpcValue> ().npcGid;
			GameManager.GetInstance().SetCardChooseRe(0,randList[2],npcGid);
			if(!GuidanceControl.GetInstance().isCardDone){
				GuidanceControl.GetInstance().HighScoreOpen();
			}
		}else{
			if(isWaitAdd)
				return;
			isWaitAdd=true;
			Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGSkillSelect);
			msg.BeginPack ();
			msg.PackInt16 (randList [2]);
			msg.EndPack ();
			msg.Send ();
		}
    }

	/// <summary>
	/// update the on choose card
	/// </summary>
	public void setCradState(byte _state,short _id){
		// The flag clears on failure too, so the player can pick again.
		isWaitAdd = false;
		if (_state == 0) {
			updateCard (_id);
		} else {
			Debug.Log(_id+" choose fail state="+_state);
		}
	}

	/// <summary>
	/// Records a confirmed pick. In modes 0 and 2 it advances the offer queue; in mode 1 it fills a
	/// slot and charges the card's cost.
	/// </summary>
	public void updateCard(short _id){
		cardList.Add(_id);
		if ((StaticData.GameChooseMode==0)||(StaticData.GameChooseMode==2)) {
			showExp.UpdateCard(_id);
			// Drops the set just answered; a card listed by 1044 answers no set.
			if (randList.Count >= 3) {
				randList.RemoveRange(0,3);
			}
			// If another full set is queued it is shown next. Otherwise any leftovers are dropped
			// and the card layer closes; the panel and canvas close only if the weapon layer is
			// also closed.
			if (randList.Count >= 3) {
				ShowRandCard();
			} else {
				randList.Clear();
				cardActState = 0;
				isChooseEnd = true;
				cardLayer1.SetActive(false);
				if(!wpnLayer1.activeSelf){
					panel1.SetActive(false);
					canvas.enabled=false;
				}
			}
		} else if (StaticData.GameChooseMode==1) {
			// cardList.Count − 1 is the slot just filled; for example, the third pick goes to
			// index 2.
			im_cardChooseIcon [cardList.Count-1].sprite = MyTools.LoadSprite ("pic/cardIcon/im_cardIcon" + _id.ToString ());
			im_cardChooseIcon [cardList.Count-1].gameObject.GetComponent<RectTransform>().sizeDelta=new Vector2 (85,85);
			im_cardShow [cardList.Count-1].sprite = MyTools.LoadSprite ("pic/cardIcon/im_cardIcon" + _id.ToString ());
			im_cardShow [cardList.Count-1].gameObject.GetComponent<RectTransform>().sizeDelta=new Vector2 (85,85);
			int costValue=int.Parse(cardData [MyTools.GetXmlHeadStr (_id)] ["cost"]);
			costValueUsed += costValue;
			T_cost.text = (costValueAll-costValueUsed).ToString();
			cardUnUsedNum--;

			// Removes the group entry named by this id, as named in InitCardGroup or
			// createNewCard.
			GameObject go = cardGroup.FindChild (_id.ToString ()).gameObject;
			Destroy (go);

			// If the pick was a recommended card, both recommendation panels move to x 1111. While
			// fewer than four cards are picked, CheckNeedRecommend below places them again.
			if (_id == rcCardId [0] || _id == rcCardId [1]) {
				rcGo[0].localPosition = new Vector3(1111,240 , 0);
				rcGo[1].localPosition = new Vector3(1111,10 , 0);
			}
			if (cardList.Count < 4) {
				CheckNeedRecommend();
			}
		}
	}
	/// <summary>
	/// update the on delete card
	/// </summary>
	public void deleteCard(byte _state,short _id){
		// The reply to an OnChangeCard request; the wait flag clears whatever the result.
		isWaitDelete = false;
		if (_state == 0) {
			if ((StaticData.GameChooseMode==0)||(StaticData.GameChooseMode==2)) {
				changeCard1(_id);
			} else if (StaticData.GameChooseMode==1) {
				changeCard2(_id);
			}
		} else {
			Debug.Log(_id+" delete fail");
		}
	}
	void changeCard1(short _id){
		// The index is read before removal so showExp drops the matching position; an id not in
		// the list gives -1.
		int index = cardList.IndexOf (_id);
		cardList.Remove (_id);
		showExp.DeleteCard (index);
	}
	/// <summary>
	/// Undoes a mode 1 pick: the card goes back into the group, its cost is refunded and the slot
	/// icons are redrawn so later picks shift left. For example, deleting slot 1 of three moves the
	/// card in slot 2 into slot 1, and slot 2 shows the empty images.
	/// </summary>
	void changeCard2(short _id){
		//reset unuse card,update show card

        createNewCard(_id);
       
		int costValue=int.Parse(cardData [MyTools.GetXmlHeadStr (_id)] ["cost"]);
		costValueUsed -= costValue;
		T_cost.text = (costValueAll-costValueUsed).ToString();
		
		cardList.Remove (_id);
		if (cardList.Count > 0) {
			for (int i = 0; i < 4; i++) {
				if (i < cardList.Count) {
					im_cardChooseIcon [i].sprite = MyTools.LoadSprite ("pic/cardIcon/im_cardIcon" + cardList [i].ToString ());
					im_cardChooseIcon [i].gameObject.GetComponent<RectTransform>().sizeDelta=new Vector2 (85,85);
					im_cardShow [i].sprite = MyTools.LoadSprite ("pic/cardIcon/im_cardIcon" + cardList [i].ToString ());
					im_cardShow [i].gameObject.GetComponent<RectTransform>().sizeDelta=new Vector2 (85,85);
				} else {
					im_cardChooseIcon [i].sprite = MyTools.LoadSprite ("pic/cardIcon/im_cardIcon1");
					im_cardChooseIcon [i].SetNativeSize ();
					im_cardShow [i].sprite = MyTools.LoadSprite ("pic/cardIcon/im_cardIcon0");
					im_cardShow [i].SetNativeSize ();
				}
			}
		} else {
			for (int i = 0; i < 4; i++) {
				im_cardChooseIcon [i].sprite = MyTools.LoadSprite ("pic/cardIcon/im_cardIcon1");
				im_cardChooseIcon [i].SetNativeSize ();
				im_cardShow [i].sprite = MyTools.LoadSprite ("pic/cardIcon/im_cardIcon0");
				im_cardShow [i].SetNativeSize ();
			}
		}     
	}

	/// <summary>
	/// reset the on choose card
	/// </summary>
	public void reSetChoose(){
		// Each picked card goes back to the group before cardList is cleared, since the loop reads
		// the list. The budget returns to 2, and both recommendations move to x 1555, the position
		// CheckNeedRecommend uses for an empty slot.
		for (int i = 0; i < cardList.Count; i++) {
			im_cardChooseIcon [i].sprite = MyTools.LoadSprite ("pic/cardIcon/im_cardIcon1");
			im_cardChooseIcon [i].SetNativeSize ();
			im_cardShow [i].sprite = MyTools.LoadSprite ("pic/cardIcon/im_cardIcon0");
			im_cardShow [i].SetNativeSize ();
			createNewCard (cardList [i]);
		}
		cardList.Clear ();
		costValueAll = 2;
		costValueUsed = 0;
		T_cost.text = (costValueAll-costValueUsed).ToString();
		rcGo[0].localPosition = new Vector3(1555,240 , 0);
		rcGo[1].localPosition = new Vector3(1555,10 , 0);
	}
	public void reSetRandCard(){
		// Drops all queued sets and closes the card layer, so the next getCardId opens it afresh.
		randList.Clear();
		isChooseEnd = true;
		cardLayer1.SetActive(false);
	}

	/// <summary>
	/// get 4 wpn randomly from c++ server,then save the id,show ui
	/// </summary>
	public void getWpnId(int _id1,int _id2,int _id3,int _id4)
	{
		// Stores the four offered weapon ids in slot order so onClickWpn1 to 4 can send them.
		wpnId[0]=_id1;
		wpnId[1]=_id2;
		wpnId[2]=_id3;
		wpnId[3]=_id4;
		canvas.enabled=true;
		panel1.SetActive(true);
		wpnLayer1.SetActive(true);
		for (short i = 0; i < 4; i++) {
			// Id 0 means no weapon offered, so the slot is hidden; a later offer shows it again.
			if(wpnId[i]==0){
				wpnBg[i].transform.gameObject.SetActive(false);
			}else{
				wpnBg[i].transform.gameObject.SetActive(true);
				int _id = 0;
				// Ids below 10000 are used as table ids. Larger ids are keys into role_weaponAll,
				// whose ListId gives the table id for the icon and quality.
				if (wpnId[i] < 10000) {
					_id = wpnId[i];
				} else {
					_id = StaticData.role_weaponAll [wpnId[i]].ListId;
				}
				wpnIcon [i].sprite = MyTools.LoadSprite ("pic/weaponIcon/im_wpnIcon" + _id.ToString ());
				// The quality string selects both frame sprites.
				string wpnQuByte= wpnData[MyTools.GetXmlHeadStr (_id)]["quality"];
				wpnBg [i].sprite = MyTools.LoadSprite ("pic/lottery/kuang_1_" + wpnQuByte);
				wpnQuality[i].sprite= MyTools.LoadSprite ("pic/weaponIcon/bag_kuang_" + wpnQuByte);
			}
		}
	}
	public void onClickWpn1()
	{
		// In guidance the weapon is set locally with a fixed id, then GetCardChoose is called with
		// three ids from GuidanceControl.cardId. Otherwise this slot's weapon id is sent and the
		// reply arrives in setWpnState. onClickWpn2 to 4 differ only in slot and fixed id.
		AudioControl.GetInstance().playWhichAudio(gameObject, "ui_set_item");
		if(StaticData.isGuidance){
			GuidanceControl.GetInstance().shade.SetActive(false);
			GameManager.GetInstance().setWeaponRe(0,StaticData.PlayerGid,1001);
			GameManager.GetInstance().GetCardChoose(GuidanceControl.GetInstance().cardId(),GuidanceControl.GetInstance().cardId(),GuidanceControl.GetInstance().cardId());
			GuidanceControl.GetInstance().shade.SetActive(true);
			GuidanceControl.GetInstance().show_text_Change(22);
			GuidanceControl.GetInstance().show_text_ChangeNPC(-2);
			GuidanceControl.GetInstance().cricleLength();
			
		}else{
			Msg msg = SendMsgMng.Get ().GetMsg ((int)MsgConst.MsgIdType.ChangeEquipments);
			msg.BeginPack ();
			msg.PackInt32 (wpnId[0]);
			msg.EndPack ();
			msg.Send();
		}
	}
	public void onClickWpn2()
	{
		AudioControl.GetInstance().playWhichAudio(gameObject, "ui_set_item");
		if(StaticData.isGuidance){
			GuidanceControl.GetInstance().shade.SetActive(false);
			GameManager.GetInstance().setWeaponRe(0,StaticData.PlayerGid,2001);
			GameManager.GetInstance().GetCardChoose(GuidanceControl.GetInstance().cardId(),GuidanceControl.GetInstance().cardId(),GuidanceControl.GetInstance().cardId());
			GuidanceControl.GetInstance().shade.SetActive(true);
			GuidanceControl.GetInstance().show_text_Change(22);
			GuidanceControl.GetInstance().show_text_ChangeNPC(-2);
			GuidanceControl.GetInstance().cricleLength();
			
		}else{
			Msg msg = SendMsgMng.Get ().GetMsg ((int)MsgConst.MsgIdType.ChangeEquipments);
			msg.BeginPack ();
			msg.PackInt32 (wpnId[1]);
			msg.EndPack ();
			msg.Send();
		}
	}
	public void onClickWpn3()
	{
		AudioControl.GetInstance().playWhichAudio(gameObject, "ui_set_item");
		if(StaticData.isGuidance){
			GuidanceControl.GetInstance().shade.SetActive(false);
			GameManager.GetInstance().setWeaponRe(0,StaticData.PlayerGid,3001);
			GameManager.GetInstance().GetCardChoose(GuidanceControl.GetInstance().cardId(),GuidanceControl.GetInstance().cardId(),GuidanceControl.GetInstance().cardId());
			GuidanceControl.GetInstance().shade.SetActive(true);
			GuidanceControl.GetInstance().show_text_Change(22);
			GuidanceControl.GetInstance().show_text_ChangeNPC(-2);
			GuidanceControl.GetInstance().cricleLength();
			
		}else{
			Msg msg = SendMsgMng.Get ().GetMsg ((int)MsgConst.MsgIdType.ChangeEquipments);
			msg.BeginPack ();
			msg.PackInt32 (wpnId[2]);
			msg.EndPack ();
			msg.Send();
		}
	}
	public void onClickWpn4()
	{
		AudioControl.GetInstance().playWhichAudio(gameObject, "ui_set_item");
		if(StaticData.isGuidance){
			GuidanceControl.GetInstance().shade.SetActive(false);
			GameManager.GetInstance().setWeaponRe(0,StaticData.PlayerGid,4001);
			GameManager.GetInstance().GetCardChoose(GuidanceControl.GetInstance().cardId(),GuidanceControl.GetInstance().cardId(),GuidanceControl.GetInstance().cardId());
			GuidanceControl.GetInstance().shade.SetActive(true);
			GuidanceControl.GetInstance().show_text_Change(22);
			GuidanceControl.GetInstance().show_text_ChangeNPC(-2);
			GuidanceControl.GetInstance().cricleLength();
			
		}else{
			Msg msg = SendMsgMng.Get ().GetMsg ((int)MsgConst.MsgIdType.ChangeEquipments);
			msg.BeginPack ();
			msg.PackInt32 (wpnId[3]);
			msg.EndPack ();
			msg.Send();
		}
	}
	/// <summary>
	/// update the on delete wpn
	/// </summary>
	public void setWpnState(byte _state,int _id){
		// On success in modes 0 and 2 the weapon layer closes, and the panel and canvas close too
		// unless a card set is still open.
		if (_state == 0) {
			if ((StaticData.GameChooseMode==0)||(StaticData.GameChooseMode==2)) {
				wpnLayer1.SetActive(false);
				if(!cardLayer1.activeSelf){
					panel1.SetActive(false);
					canvas.enabled=false;
				}
			}
		}
	}

	void OnCardListOpen(){
		canvas.enabled=true;
	}
	public void OnCardListClose(){
		canvas.enabled=false;
	}

    /// <summary>
    /// Asks the server to delete the card in slot 0 if that slot is filled; deleteCard handles the
    /// reply. OnChangeCard2 to 4 do the same for slots 1 to 3.
    /// </summary>
    public void OnChangeCard1(){
		AudioControl.GetInstance().playWhichAudio(gameObject, "ui_set_card");
		if (isWaitAdd||isWaitDelete)
			return;
		if (cardList.Count > 0) {
			isWaitDelete=true;
			Msg msg = SendMsgMng.Get ().GetMsg ((int)MsgType.TypeMsgCGDeleteCard);
			msg.BeginPack ();
			msg.PackInt16 (cardList [0]);
			msg.EndPack ();
			msg.Send ();
		}
	}
    public void OnChangeCard2(){
		AudioControl.GetInstance().playWhichAudio(gameObject, "ui_set_card");
		if (isWaitAdd||isWaitDelete)
			return;
		if (cardList.Count > 1) {
			isWaitDelete=true;
			Msg msg = SendMsgMng.Get ().GetMsg ((int)MsgType.TypeMsgCGDeleteCard);
			msg.BeginPack ();
			msg.PackInt16 (cardList [1]);
			msg.EndPack ();
			msg.Send ();
		}
	}
    public void OnChangeCard3(){
		AudioControl.GetInstance().playWhichAudio(gameObject, "ui_set_card");
		if (isWaitAdd||isWaitDelete)
			return;
		if (cardList.Count > 2) {
			isWaitDelete=true;
			Msg msg = SendMsgMng.Get ().GetMsg ((int)MsgType.TypeMsgCGDeleteCard);
			msg.BeginPack ();
			msg.PackInt16 (cardList [2]);
			msg.EndPack ();
			msg.Send ();
		}
	}

	public void OnChangeCard4(){
		AudioControl.GetInstance().playWhichAudio(gameObject, "ui_set_card");
		if (isWaitAdd||isWaitDelete)
			return;
		if (cardList.Count > 3) {
			isWaitDelete=true;
			Msg msg = SendMsgMng.Get ().GetMsg ((int)MsgType.TypeMsgCGDeleteCard);
			msg.BeginPack ();
			msg.PackInt16 (cardList [3]);
			msg.EndPack ();
			msg.Send ();
		}
	}

	public void OnShowCardLayer(){
		OnCardListOpen();
	}

	/// <summary>
	/// Picks up to two advised cards not yet chosen that fit the remaining cost, in advised order.
	/// Example: 3 remaining and advised costs 2, 4, 3, 1 give the first and third cards, then the
	/// search stops.
	/// </summary>
	void CheckNeedRecommend(){
		rcCardId [0] = 0;
		rcCardId [1] = 0;
		for (int i = 0; i < 4; i++) {
			short rcId=(short)StaticData.CardGroupNum [StaticData.AdviceCardId [StaticData.role_now - 1]] [i];
			if(cardList.Contains(rcId)){
				continue;
			}
			int temp=costValueAll - costValueUsed;
			if(temp>=cardCostNum[i]){
				// The first affordable card fills slot 0; the second fills slot 1 and ends the
				// search.
				if(rcCardId[0] == 0){
					rcCardId[0]=rcId;
				}else if(rcCardId[1] == 0){
					rcCardId[1]=rcId;
					break;
				}
			}
		}
		// A filled recommendation is drawn and moved to x 555; an empty one goes to x 1555.
		if (rcCardId [0] != 0) {
			UpdateCardMsg(rcGo[0], rcCardId [0]);
			rcGo[0].localPosition = new Vector3(555,240 , 0);
		}else{
			rcGo[0].localPosition = new Vector3(1555,240 , 0);
		}
		if (rcCardId [1] != 0) {
			UpdateCardMsg(rcGo[1], rcCardId [1]);
			rcGo[1].localPosition = new Vector3(555,10 , 0);
		}else{
			rcGo[1].localPosition = new Vector3(1555,10 , 0);
		}
	}

	/// <summary>
	/// Sends the recommended card like a normal pick, subject to the same wait flags; UseRcCard2
	/// does the same for the second recommendation.
	/// </summary>
	public void UseRcCard1(){
		if (rcCardId [0] != 0) {
			if (isWaitAdd || isWaitDelete)
				return;
			isWaitAdd = true;
			Msg msg = SendMsgMng.Get ().GetMsg ((int)MsgType.TypeMsgCGSkillSelect);
			msg.BeginPack ();
			msg.PackInt16 (rcCardId [0]);
			msg.EndPack ();
			msg.Send ();
		}
    }

	public void UseRcCard2(){
		if (rcCardId [1] != 0) {
			if (isWaitAdd || isWaitDelete)
				return;
			isWaitAdd = true;
			Msg msg = SendMsgMng.Get ().GetMsg ((int)MsgType.TypeMsgCGSkillSelect);
			msg.BeginPack ();
			msg.PackInt16 (rcCardId [1]);
			msg.EndPack ();
			msg.Send ();
		}
    }
    #endregion
}
