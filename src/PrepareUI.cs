/*
 * Drives the pre-match screen where the player picks up to two weapons, sees teammates' heads and
 * ready marks, and runs a 30-second countdown. It also lets the player choose one of three
 * recommended card groups and press and hold cards to read their details. ShowUI opens the canvas,
 * starts the countdown and rebuilds the weapon list from five fixed ids plus each entry of
 * StaticData.role_weaponAll, then restores the current role's saved picks. Cell clicks go to
 * OnWpnSelect, which fills slot 1, then slot 2, and after that keeps replacing slot 2. OnPrepare
 * saves the picks per role in StaticData and PlayerPrefs and sends them to the server; the
 * per-role index is StaticData.role_now - 1 throughout.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Needs a Canvas on the same GameObject; showing and hiding only toggle that Canvas, so the
/// component and its repeating invoke keep running while hidden.
/// </summary>
public class PrepareUI : MonoBehaviour {
    private Canvas preCanvas;
    /// <summary>
    /// Weapon id held in slot 1, where 0 means empty; ids above 10000 are looked up in
    /// StaticData.role_weaponAll to find their icon number.
    /// </summary>
    private int wpnChoose1;//选择的武器1   1-100000
    /// <summary>
    /// Slot 2 follows the same rules, and unlike slot 1 it may still be 0 when the player prepares.
    /// </summary>
    private int wpnChoose2;//选择的武器2   1-100000
    /// <summary>
    /// Scratch icon number for the slot being drawn: the weapon id itself, or for ids above 10000
    /// the ListId of that entry.
    /// </summary>
    private int nowListId;

    public Image[] im_choose; //2
    public Transform wpnContent;
    /// <summary>
    /// Mark images of the cells now in slots 1 and 2, kept so a mark can be switched off when its
    /// slot is cleared or replaced; each is only meaningful while the matching wpnChoose is
    /// nonzero.
    /// </summary>
    private Image wpnTotalChoose1,wpnTotalChoose2;
    public Image[] im_head; //4
    public GameObject[] im_ready; //4
    /// <summary>
    /// ShowPrePareMsg sets this to 0 when the player is in the first group and to 1 otherwise;
    /// UpdateMsg reads it to pick which group's ids to match.
    /// </summary>
    private byte groupId;  //1 or 2
    /// <summary>
    /// Seconds left on the countdown; ShowUI and HideUI set it to 30 and TimeCountDown lowers it
    /// once a second.
    /// </summary>
    private int timeNum =30;

    public Image[] im_usedCard;  // 4 
    public GameObject rcGo;
    public GameObject[] btn_use; //use  3
    public GameObject[] im_used; //isUsed  3
    public Text T_time; //time 

    //short intro 
    private Vector2 dragPos;
    public Transform cardIntro;
    /// <summary>
    /// Card table rows from which UpdateCardMsg reads the name, prop and context columns.
    /// </summary>
    private TableValue cardData;


    void Awake() {
        preCanvas = GetComponent<Canvas>();

        // The table is loaded before it is read; cardData is not reassigned afterwards.
        XmlHelper.GetInstance().LoadFile("DataTable_Cards");
        cardData = XmlHelper.GetInstance().ReadFile("DataTable_Cards");
    }
    void Start() {
        // Draws the current role's recommended card group once at startup; OnChooseRe redraws it
        // whenever the choice changes.
        UpdateNewCardShow();
    }

    public void OnWpnSelect(int _id) {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // Picking a weapon that is already in either slot does nothing, so one weapon can't fill
        // both slots.
        if (wpnChoose1 == _id || wpnChoose2 == _id) {
            Debug.Log(_id + "  is  Used");return;
        }
        // Example with both slots empty: clicking 1001 fills slot 1, clicking 2001 fills slot 2,
        // and clicking 3001 moves slot 2's mark from 2001's cell to 3001's while slot 1 keeps
        // 1001.
        if (wpnChoose1 == 0) {
            wpnChoose1 = _id;
            // The cell is found by the name InitWpnList gave it, Wpn_Cell plus the id, and its
            // child mark image is shown to flag the pick.
            wpnTotalChoose1 = wpnContent.FindChild("Wpn_Cell" + wpnChoose1).FindChild("mark").GetComponent<Image>();
            wpnTotalChoose1.enabled = true;

            nowListId = wpnChoose1;
            // Ids above 10000 use their ListId as the icon number, while smaller ids are the icon
            // number themselves, so 1001 loads im_wpnIcon1001.
            if (nowListId > 10000) {
                nowListId = StaticData.role_weaponAll[nowListId].ListId;
            }
            im_choose[0].sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + nowListId);
            im_choose[0].SetNativeSize();
        } else if (wpnChoose2 == 0) {
            wpnChoose2 = _id;
            wpnTotalChoose2 = wpnContent.FindChild("Wpn_Cell" + wpnChoose2).FindChild("mark").GetComponent<Image>();
            wpnTotalChoose2.enabled = true;

            nowListId = wpnChoose2;
            if (nowListId > 10000) {
                nowListId = StaticData.role_weaponAll[nowListId].ListId;
            }
            im_choose[1].sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + nowListId);
            im_choose[1].SetNativeSize();
        } else {
            wpnTotalChoose2.enabled = false;
            wpnChoose2 = _id;
            wpnTotalChoose2 = wpnContent.FindChild("Wpn_Cell" + wpnChoose2).FindChild("mark").GetComponent<Image>();
            wpnTotalChoose2.enabled = true;

            nowListId = wpnChoose2;
            if (nowListId > 10000) {
                nowListId = StaticData.role_weaponAll[nowListId].ListId;
            }
            im_choose[1].sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + nowListId);
            im_choose[1].SetNativeSize();
        }
    }

    /// <summary>
    /// Clears slot 1 by hiding its mark and showing icon 0, the same icon InitWpnList draws for an
    /// empty slot; on an empty slot only the sound plays.
    /// </summary>
    public void OnChangeWpn1() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (wpnChoose1 != 0) {
            wpnTotalChoose1.enabled = false;
            wpnChoose1 = 0;
            im_choose[0].sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon0");
            im_choose[0].SetNativeSize();
        }
    }
    public void OnChangeWpn2() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (wpnChoose2 != 0) {
            wpnTotalChoose2.enabled = false;
            wpnChoose2 = 0;
            im_choose[1].sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon0");
            im_choose[1].SetNativeSize();
        }
    }

    //show ui
    public void ShowUI() {
        preCanvas.enabled = true;
        // First tick comes after 1 second and then every second, until TimeCountDown cancels
        // itself at zero or HideUI cancels it.
        InvokeRepeating("TimeCountDown", 1f, 1f);
        T_time.text = "30";
        timeNum = 30;
        // The list is rebuilt on each show from the current StaticData.
        InitWpnList();  //init wpnlist 
    }
    //hide ui
    public void HideUI() {
        preCanvas.enabled = false;
        // At zero TimeCountDown has already cancelled itself, so only a countdown that is still
        // running gets cancelled and reset here.
        if (timeNum > 0) {
            timeNum = 30;
            CancelInvoke("TimeCountDown");
        }
    }
    //init weapon list
    private void InitWpnList() {
        for (int i = wpnContent.childCount - 1; i >= 0; i--) {
            GameObject childs = wpnContent.GetChild(i).gameObject;
            // Destroy is deferred to the end of the frame, so the old cells are taken out of the
            // list first; else name lookups below would match an old cell with the same name.
            childs.transform.SetParent(null);
            Destroy(childs);
        }
        // Slots start from the saved choice below, not from an unconfirmed pick of an earlier show.
        wpnChoose1 = wpnChoose2 = 0;

        // Five fixed weapons with ids (id + 1) * 1000 + 1, which gives 1001, 2001, 3001, 4001 and
        // 5001; they use quality-1 frames and hide the level text.
        for (int id = 0; id < 5; id++) {
            int wpnId = (id + 1) * 1000 + 1;

            GameObject cell_Content = Resources.Load("Prefabs/UI/Wpn_Cell", typeof(GameObject)) as GameObject;
            Transform wpn_Cell = GameObject.Instantiate<GameObject>(cell_Content, wpnContent).transform;
            wpn_Cell.name = "Wpn_Cell" + wpnId;

            Image im = wpn_Cell.FindChild("im_wpnIcon").GetComponent<Image>();
            im.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + wpnId);
            Image im_wpnKuang = wpn_Cell.FindChild("im_wpnKuang").GetComponent<Image>();
            im_wpnKuang.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_1");
            Image im_cellBg = wpn_Cell.GetComponent<Image>();
            im_cellBg.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_1");

            GameObject T_level = wpn_Cell.FindChild("T_level").gameObject;
            T_level.SetActive(false);

            Button btn_cell = wpn_Cell.GetComponent<Button>();
            // wpnId is declared inside the loop body, so each lambda captures its own value rather
            // than the last one.
            btn_cell.onClick.AddListener(() => {
                OnWpnSelect(wpnId);
            });
        }

        // Adds one cell per entry, keyed by its id: the icon comes from ListId, the frame and
        // background from Quality, and the level shows as +Level, so Quality 3 loads bag_kuang_3
        // and kuang_1_3.
        foreach (var item in StaticData.role_weaponAll) {
            int wpnId = item.Key;
            GameObject cell_Content = Resources.Load("Prefabs/UI/Wpn_Cell", typeof(GameObject)) as GameObject;
            Transform wpn_Cell = GameObject.Instantiate<GameObject>(cell_Content, wpnContent).transform;
            wpn_Cell.name = "Wpn_Cell" + wpnId;

            int _id = item.Value.ListId;
            Image im = wpn_Cell.FindChild("im_wpnIcon").GetComponent<Image>();
            im.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + _id);

            int quality = item.Value.Quality;
            Image im_wpnKuang = wpn_Cell.FindChild("im_wpnKuang").GetComponent<Image>();
            im_wpnKuang.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_" + quality);
            Image im_cellBg = wpn_Cell.GetComponent<Image>();
            im_cellBg.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_" + quality);

            Text T_level =wpn_Cell.FindChild("T_level").GetComponent<Text>();
            T_level.text = "+" + item.Value.Level;

            Button btn_cell = wpn_Cell.GetComponent<Button>();
            btn_cell.onClick.AddListener(() => {
                OnWpnSelect(wpnId);
            });
        }
        //set the have choose wpn
        if (StaticData.roles_wpnChoose1[StaticData.role_now - 1] != 0) {
            wpnChoose1 = StaticData.roles_wpnChoose1[StaticData.role_now - 1];
            wpnTotalChoose1 = wpnContent.FindChild("Wpn_Cell" + wpnChoose1).FindChild("mark").GetComponent<Image>();
            wpnTotalChoose1.enabled = true;
        }
        // Also runs when nothing is saved, in which case nowListId is 0 and the slot shows icon 0.
        nowListId = wpnChoose1;
        if (nowListId > 10000) {
            nowListId = StaticData.role_weaponAll[nowListId].ListId;
        }
        im_choose[0].sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + nowListId);
        im_choose[0].SetNativeSize();

        if (StaticData.roles_wpnChoose2[StaticData.role_now - 1] != 0) {
            wpnChoose2 = StaticData.roles_wpnChoose2[StaticData.role_now - 1];
            wpnTotalChoose2 = wpnContent.FindChild("Wpn_Cell" + wpnChoose2).FindChild("mark").GetComponent<Image>();
            wpnTotalChoose2.enabled = true;
        }
        nowListId = wpnChoose2;
        if (nowListId > 10000) {
            nowListId = StaticData.role_weaponAll[nowListId].ListId;
        }
        im_choose[1].sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + nowListId);
        im_choose[1].SetNativeSize();
    }
    //倒计时 pre choose
    private void TimeCountDown() {
        // Called once a second by InvokeRepeating; it cancels itself at zero and clamps the value
        // there.
        timeNum--;
        T_time.text = timeNum.ToString();
        if (timeNum <= 0) {
            timeNum = 0;
            CancelInvoke("TimeCountDown");
        }
    }

    //show head and group
    public void ShowPrePareMsg() {
        // Defaults to the second group and switches to the first only when the player's gid is
        // among the first three entries of group1Gid; only the first three head images are then
        // filled from that group's ids.
        groupId = 1;
        for (int i = 0; i < 3; i++) {
            if (StaticData.group1Gid[i] == StaticData.PlayerGid) {
                groupId = 0;
                break;
            }
        }
        if (groupId == 0) {
            for (int i = 0; i < 3; i++) {
                im_head[i].gameObject.SetActive(true);
                string path= "pic/HeadPic/im_head" + StaticData.group1Mid[i];
                im_head[i].sprite = MyTools.LoadSprite(path);
            }
        } else {
            for (int i = 0; i < 3; i++) {
                im_head[i].gameObject.SetActive(true);
                string path = "pic/HeadPic/im_head" + StaticData.group2Mid[i];
                im_head[i].sprite = MyTools.LoadSprite(path);
            }
        }
    }
    //show ready
    public void UpdateMsg(long _gid) {
        // Only the first three positions of the player's own group are checked, so a gid from the
        // other group lights nothing; ShowPrePareMsg must run first, because groupId's default of
        // 0 selects the first group.
        if (groupId == 0) {
            for (int i = 0; i < 3; i++) {
                if (StaticData.group1Gid[i] == _gid) {
                    im_ready[i].SetActive(true);
                }
            }
        } else {
            for (int i = 0; i < 3; i++) {
                if (StaticData.group2Gid[i] == _gid) {
                    im_ready[i].SetActive(true);
                }
            }
        }

    }

    public void OnReturn() {
        HideUI();
    }

    /// <summary>
    /// Slot 1 is required and slot 2 may be saved as 0; without a slot 1 pick, message box 303 is
    /// shown and nothing is saved or sent.
    /// </summary>
    public void OnPrepare() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (wpnChoose1 != 0) {
            StaticData.roles_wpnChoose1[StaticData.role_now - 1] = wpnChoose1;
            StaticData.roles_wpnChoose2[StaticData.role_now - 1] = wpnChoose2;
            // PlayerPrefs keys are per role, so role_now 2 writes wpnC11 and wpnC21.
            PlayerPrefs.SetInt("wpnC1" + (StaticData.role_now - 1), wpnChoose1);
            PlayerPrefs.SetInt("wpnC2" + (StaticData.role_now - 1), wpnChoose2);

            ReadyToStart();
        } else {MsgTipUI.instance.ShowMsgBox(303);}
    }

    //send to server
    private void ReadyToStart() {
        // The confirm message carries slot 1 and then slot 2 as two Int32 values, in that order.
        Msg reg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGConfirm);
        reg.BeginPack();
        reg.PackInt32(wpnChoose1);
        reg.PackInt32(wpnChoose2);
        reg.EndPack();
        reg.Send();
    }
    /// <summary>
    /// show and choose card
    /// </summary>
    public void OnShowRecommend() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        rcGo.SetActive(true);
    }
    public void OnHideRecommed() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        rcGo.SetActive(false);
    }

    public void OnChooseRe(int _id) {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");

        // Choosing the group already in use does nothing; otherwise the choice is saved in
        // StaticData and PlayerPrefs for the current role and the cards are redrawn.
        if (StaticData.AdviceCardId[StaticData.role_now - 1] != _id) {
            StaticData.AdviceCardId[StaticData.role_now - 1] = _id;
            PlayerPrefs.SetInt("AdviceCardId" + (StaticData.role_now - 1), _id);

            UpdateNewCardShow();
        }
    }

    private void UpdateNewCardShow() {
        // Shows the four cards of the current role's recommended group, then marks which of the
        // three groups is in use by hiding its use button and showing its used mark.
        for (int i = 0; i < 4; i++) {
            string cCid = "pic/cardIcon/im_cardIcon" + StaticData.CardGroupNum[StaticData.AdviceCardId[StaticData.role_now - 1]][i];
            im_usedCard[i].sprite = MyTools.LoadSprite(cCid);
        }
        for (int i = 0; i < 3; i++) {
            if (i == StaticData.AdviceCardId[StaticData.role_now - 1]) {
                btn_use[i].SetActive(false);
                im_used[i].SetActive(true);
            } else {
                btn_use[i].SetActive(true);
                im_used[i].SetActive(false);
            }
        }
    }
    /// <summary>
    /// 点击后显示简介
    /// </summary>
    /// <param name="eventData"></param>
    public void OnPointDow1(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        // Maps the pointer from screen pixels into a 1280 by 720 space centred on the screen; on a
        // 1920 by 1080 screen, x 1440 gives 1440 × 1280/1920 − 640 = 320 and y 270 gives 270 ×
        // 720/1080 − 360 = −180.
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        // Handlers 1 to 12 show fixed cards: groups 0, 1 and 2 of CardGroupNum, four cards each,
        // in order.
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[0][0]);
    }
    public void OnPointDow2(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[0][1]);
    }
    public void OnPointDow3(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[0][2]);
    }
    public void OnPointDow4(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[0][3]);
    }

    public void OnPointDow5(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[1][0]);
    }
    public void OnPointDow6(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[1][1]);
    }
    public void OnPointDow7(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[1][2]);
    }
    public void OnPointDow8(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[1][3]);
    }
    public void OnPointDow9(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[2][0]);
    }
    public void OnPointDow10(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[2][1]);
    }
    public void OnPointDow11(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[2][2]);
    }
    public void OnPointDow12(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[2][3]);
    }
    public void OnPointDow13(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        // Handlers 13 to 16 show the four cards of the current role's chosen group, the same cards
        // that im_usedCard displays.
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[StaticData.AdviceCardId[StaticData.role_now - 1]][0]);
    }
    public void OnPointDow14(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[StaticData.AdviceCardId[StaticData.role_now - 1]][1]);
    }
    public void OnPointDow15(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[StaticData.AdviceCardId[StaticData.role_now - 1]][2]);
    }
    public void OnPointDow16(BaseEventData eventData) {
        PointerEventData t = eventData as PointerEventData;
        dragPos.x = t.position.x * (1280f / Screen.width) - 1280f / 2f;
        dragPos.y = t.position.y * (720f / Screen.height) - 720f / 2f;
        cardIntro.gameObject.SetActive(true);
        cardIntro.localPosition = new Vector3(dragPos.x, dragPos.y, 0);
        UpdateCardMsg(cardIntro, StaticData.CardGroupNum[StaticData.AdviceCardId[StaticData.role_now - 1]][3]);
    }
    /// <summary>
    /// Hides the card intro on release, whichever card opened it.
    /// </summary>
    public void OnPointerUp(BaseEventData eventData) {
        cardIntro.gameObject.SetActive(false);
    }
    //update card msg
    private void UpdateCardMsg(Transform tr,int _cardId) {
        // The card's row is found by the key that MyTools.GetXmlHeadStr builds from the id.
        LineValue cardLine = cardData[MyTools.GetXmlHeadStr(_cardId)];
        //set card frame
        Image im_cardFrame = tr.FindChild("btn_card").GetComponent<Image>();
        // Both the frame sprite and the cost text come from the prop column.
        im_cardFrame.sprite = MyTools.LoadSprite("pic/cardFrame/card_bg_" + cardLine["prop"]);
        //set card icon
        Image im_cardIcon = tr.FindChild("im_cardIcon").GetComponent<Image>();
        im_cardIcon.sprite = MyTools.LoadSprite("pic/cardIcon/im_cardIcon" + _cardId);
        //set name 
        Text cardName = tr.FindChild("T_name").GetComponent<Text>();
        cardName.text = cardLine["name"];//name
        //set cost
        Text cardCost = tr.FindChild("T_cost").GetComponent<Text>();
        cardCost.text = cardLine["prop"];
        //set intro
        Text T_intro2 = tr.FindChild("T_intro2").GetComponent<Text>();
        Text T_intro3 = tr.FindChild("T_intro3").GetComponent<Text>();
        string str1 = cardLine["context1"];
        // An empty context column hides its text line; otherwise the line is shown with that text.
        if (str1 == string.Empty) {T_intro2.gameObject.SetActive(false);}
        else { T_intro2.gameObject.SetActive(true); T_intro2.text = str1;}
        string str2 = cardLine["context2"];
        if (str2 == string.Empty) {T_intro3.gameObject.SetActive(false);}
        else { T_intro3.gameObject.SetActive(true); T_intro3.text = str2;}
    }
}
