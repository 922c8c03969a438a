/*
 * Runs a wardrobe screen with four parts: a store list of clothes filtered by the current role's
 * model, a list of owned clothes, a live preview on a role camera, and the network requests that
 * buy or equip items. Start reads the clothes table and builds both lists. After that, button
 * closures send clicks to OnTryDress (preview only), OnUseDress or OnBuyCloth (requests). The
 * public Set*State methods apply the replies to StaticData, to the preview array and to the list
 * markers. Per-role data always comes from StaticData arrays at index role_now - 1, with six slots
 * ordered hair, cloth, pants, shoes, dress1, dress2.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class DressUI : MonoBehaviour
{
    /// <summary>
    /// Highlight objects for the category tabs, indexed by chooseId; changeChoose touches entries 0
    /// to 4, so this array and mineChoose need at least five elements.
    /// </summary>
    public GameObject[] menuChoose;
    public GameObject[] mineChoose;
    /// <summary>
    /// Parents for store items by body part: 1001 to 1004 map to indexes 0 to 3, and 1005 and 1006
    /// share index 4.
    /// </summary>
    public GameObject[] partGroup;
    /// <summary>
    /// Parents for owned items, with the same index layout as partGroup; SetUseState and
    /// SetRemoveState find items in these groups by their id-string names.
    /// </summary>
    public GameObject[] minGroup;

    GameObject clothPfb;
    /// <summary>
    /// Starts at 0, so tab 0 counts as selected and an initial OnTypeMenu(0) does nothing.
    /// </summary>
    int chooseId;

    /// <summary>
    /// Slot ids of what the preview currently shows, ordered hair, cloth, pants, shoes, dress1,
    /// dress2; OnTryDress can put unowned ids here, and OnBuyAll buys from it.
    /// </summary>
    int[] useDressId = new int[6];
    TableValue clothData;
    /// <summary>
    /// Store items keyed by cloth id, so SetBuyState can update the right entry once a purchase
    /// succeeds.
    /// </summary>
    Dictionary<int, GameObject> allClothDic;
    /// <summary>
    /// Scratch list that OnBuyAll rebuilds on each call.
    /// </summary>
    List<int> newDress;

    RoleCamera roleCamera;

    Canvas dressCanvas;

    void Awake()
    {

        // The Canvas must sit on this same GameObject, because hiding and showing the screen only
        // toggles its enabled flag.
        dressCanvas = GetComponent<Canvas>();
        // Needs a scene object named exactly "RoleCamera" that carries a RoleCamera component;
        // Awake runs before Start, so the field is set before any list is built.
        roleCamera = GameObject.Find("RoleCamera").GetComponent<RoleCamera>();
    }

    void Start()
    {
        // The table and the owned-item prefab must load before the Init calls below, because both
        // list builders read them.
        clothData = XmlHelper.GetInstance().ReadFile("DataTable_Character_Clothes");
        clothPfb = Resources.Load("Prefabs/UI/Mine_Cloth", typeof(GameObject)) as GameObject;

        allClothDic = new Dictionary<int, GameObject>();
        newDress = new List<int>();

        InitDefaultDress();
        InitClothGroup();
        InitMineGroup();
    }

    void InitDefaultDress()
    {
        // Copies the role's saved slots into the preview array; with role_now 1, every slot reads
        // index 0 of its StaticData array.
        useDressId[0] = StaticData.roles_hairId[StaticData.role_now - 1];
        useDressId[1] = StaticData.roles_clothId[StaticData.role_now - 1];
        useDressId[2] = StaticData.roles_pantsId[StaticData.role_now - 1];
        useDressId[3] = StaticData.roles_shoesId[StaticData.role_now - 1];
        useDressId[4] = StaticData.roles_dress1Id[StaticData.role_now - 1];
        useDressId[5] = StaticData.roles_dress2Id[StaticData.role_now - 1];
    }

    public void OnReturn()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // Disables only the Canvas, so the object stays active and keeps its built lists and
        // listeners.
        dressCanvas.enabled = false;
        roleCamera.HideRole();
    }
    public void ShowUI()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_dlg_popup");
        dressCanvas.enabled = true;
        roleCamera.ShowDressRole();
    }
    public void OnTypeMenu(int _id)
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // Clicking the tab that is already selected replays the sound and changes nothing else.
        if (chooseId != _id)
        {
            chooseId = _id;
            changeChoose();
        }
    }

    void changeChoose()
    {
        // Shows only the highlight pair at index chooseId and hides the others; a chooseId outside
        // 0 to 4 hides all five pairs.
        for (int i = 0; i < 5; i++)
        {
            if (i == chooseId)
            {
                menuChoose[i].SetActive(true);
                mineChoose[i].SetActive(true);
            }
            else
            {
                menuChoose[i].SetActive(false);
                mineChoose[i].SetActive(false);
            }
        }
    }


    void InitClothGroup()
    {
        // Clearing first matters because Dictionary.Add throws on a duplicate id if the list is
        // built again.
        allClothDic.Clear();

        GameObject clothPre = Resources.Load("Prefabs/UI/Store_BG", typeof(GameObject)) as GameObject;

        foreach (LineValue itemData in clothData)
        {
            int isMan = int.Parse(itemData["sex"]);
            // The row name must contain an underscore followed by a numeric id; for a row
            // "card_12", clothStr0 is "12" and clothId is 12. A name without an underscore or with
            // a non-numeric part throws.
            string clothStr0 = itemData.lineName.Split('_')[1];
            int clothId = int.Parse(clothStr0);

            bool isCanBuy = true;
            // Models below 4 hide rows with sex 2, and all other models hide rows with sex 1; rows
            // with any other sex value appear for every model. For example, model 2 with sex 2
            // gives isCanBuy false.
            if (StaticData.roles_modelId[StaticData.role_now - 1] < 4)
            {
                if (isMan == 2)
                {
                    isCanBuy = false;
                }
            }
            else
            {
                if (isMan == 1)
                {
                    isCanBuy = false;
                }
            }

            if (isCanBuy)
            {
                GameObject instPfb = Instantiate(clothPre);
                instPfb.transform.localScale = new Vector3(1, 1, 1);
                instPfb.name = clothStr0;


                // A body_parts value outside 1001 to 1006 leaves the item with no parent.
                string partStr = itemData["body_parts"];
                if (partStr == "1001")
                {
                    instPfb.transform.SetParent(partGroup[0].transform);
                }
                else if (partStr == "1002")
                {
                    instPfb.transform.SetParent(partGroup[1].transform);
                }
                else if (partStr == "1003")
                {
                    instPfb.transform.SetParent(partGroup[2].transform);
                }
                else if (partStr == "1004")
                {
                    instPfb.transform.SetParent(partGroup[3].transform);
                }
                else if (partStr == "1005" || partStr == "1006")
                {
                    instPfb.transform.SetParent(partGroup[4].transform);
                }


                //--------name
                Text tName = instPfb.transform.FindChild("T_name").GetComponent<Text>();
                tName.text = itemData["name"];

                string costStr = itemData["cost_type"];
                // Cost type "0" hides the diamond icon and "1" hides the coin icon, which leaves
                // the other icon visible; any other value keeps both icons.
                if (costStr == "0")
                {
                    GameObject SellDia = instPfb.transform.FindChild("im_diaIcon").gameObject;
                    SellDia.SetActive(false);
                }
                else if (costStr == "1")
                {
                    GameObject SellCoin = instPfb.transform.FindChild("im_coinIcon").gameObject;
                    SellCoin.SetActive(false);
                }

                Text tValue = instPfb.transform.FindChild("T_cost").GetComponent<Text>();
                tValue.text = itemData["value"];

                Button buyBtn = instPfb.transform.FindChild("btn_buy").GetComponent<Button>();
                // clothId, partStr and clothStr0 are declared inside the loop body, so each
                // closure keeps its own row's values rather than the last row's.
                buyBtn.onClick.AddListener(() =>
                {
                    OnBuyCloth(clothId);
                });

                //--------icon
                Image imgIcon = instPfb.transform.FindChild("im_icon").GetComponent<Image>();
                imgIcon.sprite = MyTools.LoadSprite("pic/equipIcon/" + itemData["model"]);

                bool isBought = false;
                if (StaticData.role_clothesAll.Contains(clothId))
                {
                    isBought = true;
                }

                // Owned items lose the buy button; unowned items hide the owned marker.
                // SetBuyState later reverses both when a purchase succeeds.
                if (isBought)
                {
                    Destroy(buyBtn.gameObject);
                }
                else
                {
                    Image imageHave = instPfb.transform.FindChild("im_haveShow").GetComponent<Image>();
                    imageHave.enabled = false;
                }

                Button tryBtn = instPfb.GetComponent<Button>();
                // Clicking the item body only previews it; the buy button is a separate child with
                // its own listener.
                tryBtn.onClick.AddListener(() =>
                {
                    OnTryDress(partStr, clothStr0);
                });


                // Only listed items go in here, so ids filtered out by sex never get a dictionary
                // entry.
                allClothDic.Add(clothId, instPfb);
            }
        }
    }

    void InitMineGroup()
    {
        // Builds one owned entry for each id already in role_clothesAll.
        for (int i = 0; i < StaticData.role_clothesAll.Count; i++)
        {
            UpdateMineGroup(StaticData.role_clothesAll[i]);

        }
    }

    void UpdateMineGroup(int _id)
    {
        // Id 0 is treated as an empty slot and never gets an entry.
        if (_id == 0)
        {
            Debug.LogError("wrong id=0");
            return;
        }
        // Turns the numeric id into the table row key; the row must exist or the lookup below
        // fails.
        string clothStr = MyTools.GetXmlHeadStr(_id);
        string partStr = clothData[clothStr]["body_parts"];


        GameObject mineInstPfb = Instantiate(clothPfb);
        mineInstPfb.transform.localScale = new Vector3(1, 1, 1);
        // The id string becomes the object name, which is the key SetUseState and SetRemoveState
        // later pass to FindChild.
        mineInstPfb.name = _id.ToString();

        // Each branch keeps the in-use marker visible only when this id matches the role's saved
        // id for that slot. Dress1 and dress2 both go under minGroup[4], and any other part code
        // leaves the item unparented.
        if (partStr == "1001")
        {
            mineInstPfb.transform.SetParent(minGroup[0].transform);
            if (StaticData.roles_hairId[StaticData.role_now - 1] != _id)
            {
                GameObject useShow = mineInstPfb.transform.FindChild("im_useShow").gameObject;
                useShow.SetActive(false);
            }
        }
        else if (partStr == "1002")
        {
            mineInstPfb.transform.SetParent(minGroup[1].transform);
            if (StaticData.roles_clothId[StaticData.role_now - 1] != _id)
            {
                GameObject useShow = mineInstPfb.transform.FindChild("im_useShow").gameObject;
                useShow.SetActive(false);
            }
        }
        else if (partStr == "1003")
        {
            mineInstPfb.transform.SetParent(minGroup[2].transform);
            if (StaticData.roles_pantsId[StaticData.role_now - 1] != _id)
            {
                GameObject useShow = mineInstPfb.transform.FindChild("im_useShow").gameObject;
                useShow.SetActive(false);
            }
        }
        else if (partStr == "1004")
        {
            mineInstPfb.transform.SetParent(minGroup[3].transform);
            if (StaticData.roles_shoesId[StaticData.role_now - 1] != _id)
            {
                GameObject useShow = mineInstPfb.transform.FindChild("im_useShow").gameObject;
                useShow.SetActive(false);
            }
        }
        else if (partStr == "1005")
        {
            mineInstPfb.transform.SetParent(minGroup[4].transform);
            if (StaticData.roles_dress1Id[StaticData.role_now - 1] != _id)
            {
                GameObject useShow = mineInstPfb.transform.FindChild("im_useShow").gameObject;
                useShow.SetActive(false);
            }
        }
        else if (partStr == "1006")
        {
            mineInstPfb.transform.SetParent(minGroup[4].transform);
            if (StaticData.roles_dress2Id[StaticData.role_now - 1] != _id)
            {
                GameObject useShow = mineInstPfb.transform.FindChild("im_useShow").gameObject;
                useShow.SetActive(false);
            }
        }

        Image imgIcon = mineInstPfb.transform.FindChild("clothIcon").GetComponent<Image>();
        imgIcon.sprite = MyTools.LoadSprite("pic/equipIcon/" + clothData[clothStr]["model"]);
        Text nameT = mineInstPfb.transform.FindChild("clothName").GetComponent<Text>();
        nameT.text = clothData[clothStr]["name"];

        Button useBtn = mineInstPfb.GetComponent<Button>();
        // Clicking an owned item asks to equip it; no state changes until the reply reaches
        // SetUseState.
        useBtn.onClick.AddListener(() =>
        {
            OnUseDress(partStr, _id);
        });

    }

    /// <summary>
    /// Changes only the preview and useDressId, never StaticData, so a try-on can show clothes that
    /// are not owned. _id is the number taken from the row name, and it is rebuilt into the "card_"
    /// row key.
    /// </summary>
    void OnTryDress(string _part, string _id)
    {
        int idInt = int.Parse(_id);

        if (_part == "1001")
        {
            roleCamera.ChangeRolePart("hair", clothData["card_" + _id]["model"]);
            useDressId[0] = idInt;
        }
        else if (_part == "1002")
        {
            roleCamera.ChangeRolePart("cloth", clothData["card_" + _id]["model"]);
            useDressId[1] = idInt;
        }
        else if (_part == "1003")
        {
            // Pants and shoes are passed together as a pair: pants send the new pants id with the
            // current shoes id, and shoes send the current pants id with the new shoes id.
            roleCamera.ChangeRolePart("pants", clothData["card_" + _id]["model"], idInt, useDressId[3]);
            useDressId[2] = idInt;
        }
        else if (_part == "1004")
        {
            roleCamera.ChangeRolePart("shoes", clothData["card_" + _id]["model"], useDressId[2], idInt);
            useDressId[3] = idInt;
        }
        else if (_part == "1005")
        {
            roleCamera.ChangeRolePart("dress1", clothData["card_" + _id]["model"]);
            useDressId[4] = idInt;
        }
        else if (_part == "1006")
        {
            roleCamera.ChangeRolePart("dress2", clothData["card_" + _id]["model"]);
            useDressId[5] = idInt;
        }
    }


    /// <summary>
    /// Maps the part code to slot byte 0 to 5 and sends a change request only when the id differs
    /// from the role's saved id for that slot. An unknown part code leaves curPart at 0 and isUsed
    /// false, so the request goes out as slot 0.
    /// </summary>
    void OnUseDress(string _part, int _id)
    {
        bool isUsed = false;
        byte curPart = 0;
        if (_part == "1001")
        {
            curPart = 0;
            if (StaticData.roles_hairId[StaticData.role_now - 1] == _id)
            {
                isUsed = true;
            }

        }
        else if (_part == "1002")
        {
            curPart = 1;
            if (StaticData.roles_clothId[StaticData.role_now - 1] == _id)
            {
                isUsed = true;
            }
        }
        else if (_part == "1003")
        {
            curPart = 2;
            if (StaticData.roles_pantsId[StaticData.role_now - 1] == _id)
            {
                isUsed = true;
            }
        }
        else if (_part == "1004")
        {
            curPart = 3;
            if (StaticData.roles_shoesId[StaticData.role_now - 1] == _id)
            {
                isUsed = true;
            }
        }
        else if (_part == "1005")
        {
            curPart = 4;
            if (StaticData.roles_dress1Id[StaticData.role_now - 1] == _id)
            {
                isUsed = true;
            }
        }
        else if (_part == "1006")
        {
            curPart = 5;
            if (StaticData.roles_dress2Id[StaticData.role_now - 1] == _id)
            {
                isUsed = true;
            }
        }

        if (!isUsed)
        {
            // The request carries the slot byte first and then the 32-bit id, packed between
            // BeginPack and EndPack before Send.
            Msg msg = SendMsgMng.Get().GetMsg(Protocol.CS_Change_Dress);
            msg.BeginPack();
            msg.PackByte(curPart);
            msg.PackInt32(_id);
            msg.EndPack();

            msg.Send();
        }

    }


    /// <summary>
    /// Sends a purchase request for a single id; the reply is applied through SetBuyState.
    /// </summary>
    void OnBuyCloth(int _id)
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        Msg msg = SendMsgMng.Get().GetMsg(Protocol.CS_Buy_Cloth);
        msg.BeginPack();
        msg.PackInt32(_id);
        msg.EndPack();
        msg.Send();

    }

    /// <summary>
    /// State 0 is a successful purchase. States 1, 3 and 4 show fixed message boxes, state 2 only
    /// logs, state 5 does nothing, and any other value goes to ShowErrorMsg.
    /// </summary>
    public void SetBuyState(byte _state, int _id)
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (_state == 0)
        {
            MsgTipUI.instance.ShowMsgBox(444);

            // Guards against a second owned entry: an id that is already owned only logs,
            // otherwise the entry is built before the id is recorded as owned.
            if (StaticData.role_clothesAll.Contains(_id))
            {
                Debug.LogError(_id + "  id  is  exist");
            }
            else
            {
                UpdateMineGroup(_id);
                StaticData.role_clothesAll.Add(_id);
            }

            //-----remove btn Buy Layer
            if (allClothDic.ContainsKey(_id))
            {
                Transform selectTr = allClothDic[_id].transform.FindChild("btn_buy");
                if (selectTr != null)
                    Destroy(selectTr.gameObject);

                Image imageHave = allClothDic[_id].transform.FindChild("im_haveShow").GetComponent<Image>();
                imageHave.enabled = true;
            }
            else
            {
                Debug.LogError(_id + " 节点不存在");
            }

            //------change diamond num
            string cardStr = MyTools.GetXmlHeadStr(_id);
            // The table's cost type tells the money display which currency to refresh.
            int costType = int.Parse(clothData[cardStr]["cost_type"]);


            MainMenuManager.GetInstance().UpdateMoneyShow(costType);


        }
        else if (_state == 1)
        {
            MsgTipUI.instance.ShowMsgBox(310);

        }
        else if (_state == 2)
        {
            Debug.LogError(_id + "   皮肤id错误");
        }
        else if (_state == 3)
        {
            MsgTipUI.instance.ShowMsgBox(305);
        }
        else if (_state == 4)
        {
            MsgTipUI.instance.ShowMsgBox(304);
        }
        else if (_state != 5)
        {
            MsgTipUI.instance.ShowErrorMsg(_state);
        }
    }

    /// <summary>
    /// Applies an equip reply. A successful reply with id 0 clears both dress slots whatever _part
    /// says, which is what OnRemoveDress requests. A non-zero id equips into slot _part, and each
    /// slot's new id must already have an owned entry in its group, or FindChild returns null.
    /// </summary>
    public void SetUseState(byte _state, byte _part, int _id)
    {


        if (_state == 0)
        {
            if (_id == 0)
            {




                MsgTipUI.instance.ShowMsgBox(311);

                // Clears the old dress1 marker, the saved id, the preview slot and the model in
                // that order; dress2 below follows the same steps.
                if (StaticData.roles_dress1Id[StaticData.role_now - 1] != 0)
                {

                    Transform mineTransform = minGroup[4].transform.FindChild(StaticData.roles_dress1Id[StaticData.role_now - 1].ToString());
                    GameObject useObj = mineTransform.FindChild("im_useShow").gameObject;
                    useObj.SetActive(false);


                    StaticData.roles_dress1Id[StaticData.role_now - 1] = 0;
                    useDressId[4] = 0;


                    roleCamera.ChangeRolePart("dress1", "0");

                }
                if (StaticData.roles_dress2Id[StaticData.role_now - 1] != 0)
                {

                    Transform mineTransform = minGroup[4].transform.FindChild(StaticData.roles_dress2Id[StaticData.role_now - 1].ToString());
                    GameObject useObj = mineTransform.FindChild("im_useShow").gameObject;
                    useObj.SetActive(false);


                    StaticData.roles_dress2Id[StaticData.role_now - 1] = 0;
                    useDressId[5] = 0;


                    roleCamera.ChangeRolePart("dress2", "0");

                }

            }
            else
            {
                MsgTipUI.instance.ShowMsgBox(311);

                if (_part == 0)
                {

                    // A saved id of 0 means nothing is worn, so there is no old marker to turn off
                    // before the new one is shown.
                    if (StaticData.roles_hairId[StaticData.role_now - 1] != 0)
                    {
                        Transform mineTransform = minGroup[0].transform.FindChild(StaticData.roles_hairId[StaticData.role_now - 1].ToString());
                        GameObject useObj = mineTransform.FindChild("im_useShow").gameObject;
                        useObj.SetActive(false);

                    }

                    Transform mineT = minGroup[0].transform.FindChild(_id.ToString());
                    GameObject oneObj = mineT.FindChild("im_useShow").gameObject;
                    oneObj.SetActive(true);


                    StaticData.roles_hairId[StaticData.role_now - 1] = _id;
                    useDressId[0] = _id;
                    roleCamera.ChangeRolePart("hair", clothData[MyTools.GetXmlHeadStr(_id)]["model"]);

                }
                else if (_part == 1)
                {
                    if (StaticData.roles_clothId[StaticData.role_now - 1] != 0)
                    {
                        Transform mineTransform = minGroup[1].transform.FindChild(StaticData.roles_clothId[StaticData.role_now - 1].ToString());
                        GameObject useObj = mineTransform.FindChild("im_useShow").gameObject;
                        useObj.SetActive(false);

                    }
                    Transform mineT = minGroup[1].transform.FindChild(_id.ToString());
                    GameObject oneObj = mineT.FindChild("im_useShow").gameObject;
                    oneObj.SetActive(true);

                    StaticData.roles_clothId[StaticData.role_now - 1] = _id;
                    useDressId[1] = _id;
                    roleCamera.ChangeRolePart("cloth", clothData[MyTools.GetXmlHeadStr(_id)]["model"]);

                }
                else if (_part == 2)
                {
                    if (StaticData.roles_pantsId[StaticData.role_now - 1] != 0)
                    {
                        Transform mineTransform = minGroup[2].transform.FindChild(StaticData.roles_pantsId[StaticData.role_now - 1].ToString());
                        GameObject useObj = mineTransform.FindChild("im_useShow").gameObject;
                        useObj.SetActive(false);

                    }
                    Transform mineT = minGroup[2].transform.FindChild(_id.ToString());
                    GameObject oneObj = mineT.FindChild("im_useShow").gameObject;
                    oneObj.SetActive(true);
                    StaticData.roles_pantsId[StaticData.role_now - 1] = _id;
                    useDressId[2] = _id;
                    // Pants and shoes are updated with both preview ids, after useDressId has
                    // taken the new value.
                    roleCamera.ChangeRolePart("pants", clothData[MyTools.GetXmlHeadStr(_id)]["model"], useDressId[2], useDressId[3]);

                }
                else if (_part == 3)
                {
                    if (StaticData.roles_shoesId[StaticData.role_now - 1] != 0)
                    {
                        Transform mineTransform = minGroup[3].transform.FindChild(StaticData.roles_shoesId[StaticData.role_now - 1].ToString());
                        GameObject useObj = mineTransform.FindChild("im_useShow").gameObject;
                        useObj.SetActive(false);

                    }

                    Transform mineT = minGroup[3].transform.FindChild(_id.ToString());
                    GameObject oneObj = mineT.FindChild("im_useShow").gameObject;
                    oneObj.SetActive(true);
                    StaticData.roles_shoesId[StaticData.role_now - 1] = _id;
                    useDressId[3] = _id;
                    roleCamera.ChangeRolePart("shoes", clothData[MyTools.GetXmlHeadStr(_id)]["model"], useDressId[2], useDressId[3]);

                }
                else if (_part == 4)
                {
                    if (StaticData.roles_dress1Id[StaticData.role_now - 1] != 0)
                    {
                        Transform mineTransform = minGroup[4].transform.FindChild(StaticData.roles_dress1Id[StaticData.role_now - 1].ToString());
                        GameObject useObj = mineTransform.FindChild("im_useShow").gameObject;
                        useObj.SetActive(false);

                    }

                    // Dress1 and dress2 share minGroup[4], so the lookup works because every owned
                    // entry is named by its unique id.
                    Transform mineT = minGroup[4].transform.FindChild(_id.ToString());
                    GameObject oneObj = mineT.FindChild("im_useShow").gameObject;
                    oneObj.SetActive(true);
                    StaticData.roles_dress1Id[StaticData.role_now - 1] = _id;
                    useDressId[4] = _id;
                    roleCamera.ChangeRolePart("dress1", clothData[MyTools.GetXmlHeadStr(_id)]["model"]);

                }
                else if (_part == 5)
                {
                    if (StaticData.roles_dress2Id[StaticData.role_now - 1] != 0)
                    {
                        Transform mineTransform = minGroup[4].transform.FindChild(StaticData.roles_dress2Id[StaticData.role_now - 1].ToString());
                        GameObject useObj = mineTransform.FindChild("im_useShow").gameObject;
                        useObj.SetActive(false);

                    }
                    Transform mineT = minGroup[4].transform.FindChild(_id.ToString());
                    GameObject oneObj = mineT.FindChild("im_useShow").gameObject;
                    oneObj.SetActive(true);
                    StaticData.roles_dress2Id[StaticData.role_now - 1] = _id;
                    useDressId[5] = _id;
                    roleCamera.ChangeRolePart("dress2", clothData[MyTools.GetXmlHeadStr(_id)]["model"]);

                }
            }

        }

        else
        {
            // Any non-zero state only logs; the preview and StaticData stay unchanged.
            Debug.LogError(_id + "  没有这个衣服");
        }







    }

    public void OnRemoveDress()
    {

        // The request goes out only when at least one dress slot is worn, with slot 4 and id 0;
        // SetUseState treats that id as clearing both dress slots.
        if (StaticData.roles_dress1Id[StaticData.role_now - 1] != 0 || StaticData.roles_dress2Id[StaticData.role_now - 1] != 0)
        {

            Msg msg = SendMsgMng.Get().GetMsg(Protocol.CS_Change_Dress);
            msg.BeginPack();
            msg.PackByte(4);
            msg.PackInt32(0);
            msg.EndPack();
            msg.Send();

        }
        else
        {
            Debug.Log("no dress used");
        }



    }

    /// <summary>
    /// Clears both dress slots locally, without a request, and passes an empty model name to the
    /// preview. A slot that is already 0 is skipped.
    /// </summary>
    public void SetRemoveState()
    {
        if (StaticData.roles_dress1Id[StaticData.role_now - 1] != 0)
        {

            Transform mineTransform = minGroup[4].transform.FindChild(StaticData.roles_dress1Id[StaticData.role_now - 1].ToString());
            GameObject useObj = mineTransform.FindChild("im_useShow").gameObject;
            useObj.SetActive(false);


            StaticData.roles_dress1Id[StaticData.role_now - 1] = 0;
            useDressId[4] = 0;


            roleCamera.ChangeRolePart("dress1", string.Empty);

        }
        if (StaticData.roles_dress2Id[StaticData.role_now - 1] != 0)
        {

            Transform mineTransform = minGroup[4].transform.FindChild(StaticData.roles_dress2Id[StaticData.role_now - 1].ToString());
            GameObject useObj = mineTransform.FindChild("im_useShow").gameObject;
            useObj.SetActive(false);


            StaticData.roles_dress2Id[StaticData.role_now - 1] = 0;
            useDressId[5] = 0;


            roleCamera.ChangeRolePart("dress2", string.Empty);

        }
    }


    /// <summary>
    /// Buys every previewed item that is not owned yet, which is how try-ons from OnTryDress get
    /// bought.
    /// </summary>
    public void OnBuyAll()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");

        newDress.Clear();

        for (int i = 0; i < 6; i++)
        {
            // Slot value 0 means empty and is skipped. For example, if useDressId is {5,0,7,0,0,0}
            // and only 5 is owned, newDress is {7}.
            if (useDressId[i] != 0 &&  !StaticData.role_clothesAll.Contains(useDressId[i]))
            {
                newDress.Add(useDressId[i]);
            }
        }

        if (newDress.Count > 0)
        {
            // Sends one request per id; each reply arrives separately through SetBuyState.
            for (int i = 0; i < newDress.Count; i++)
            {
                OnBuyCloth(newDress[i]);
            }
        }
        else
        {
            MsgTipUI.instance.ShowMsgBox(114);
        }

    }

}
