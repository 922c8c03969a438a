/*
 * Drives the weapon bag screen. It builds a grid of five-cell rows sized from
 * StaticData.bag_capacity and fills one cell per entry of StaticData.role_weaponAll. For the
 * selected weapon it shows the enhance, promote, resolve and part panels. Button handlers pack a
 * request through SendMsgMng, and the matching *State callbacks edit StaticData.role_weaponAll and
 * role_partAll before redrawing. The shared selection fields tie the steps together: chooseWpnGid,
 * costWpnGid, the wpnPartId slot cache and pageId. ShowNowWeapon must run before the part
 * handlers, because it fills wpnPartId, which ShowNowPart and OnPartInlay read.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lives on a Canvas. It is shown and hidden by toggling the Canvas component, so the GameObject
/// stays active and its built cells and listeners persist between openings.
/// </summary>
public class BagUI : MonoBehaviour {

    /// <summary>
    /// Set in Awake from the same GameObject. ShowUI and OnReturn only flip its enabled flag.
    /// </summary>
    private Canvas bagCanvas; 
    public Text T_bagNum;   //背包容量
    public Transform bagContent;
    public Text T_tips;
    /// <summary>
    /// OnChangePage shows tipStr1 on page 0 and tipStr2 on page 1. Any other page keeps whatever
    /// tip was last shown.
    /// </summary>
    string tipStr1 = "提示：强化武器需要消耗其他武器作为材料";
    string tipStr2 = "提示：晋升武器品质需要消耗制作材料";

    [Header("武器信息")]    
    public Image Im_WpnBg;      //武器信息底板
    public Image Im_WpnIcon;     //武器图标
    public Image Im_WpnQuality; //武器品质
    public Text T_WpnLevel;    //武器等级
    public Text T_WpnName;//武器名称
    /// <summary>
    /// ShowNowWeapon and ResetWpnMsgShow toggle the first four entries together, so the array needs
    /// at least four elements.
    /// </summary>
    public GameObject[] WpnBtnGo;
    [Header("强化")]
    byte extraPercent;
    public Image Im_CostWpnBg; 
    public Image Im_CostWpnIcon;     
    public Image Im_CostWpnQuality; 
    public Text T_CostWpnLevel;
    public Text T_IntensifyCostNum;
    public Text T_RateNum;
    public Text T_ExtraRateNum;
    public Text T_NowWpnAttack2;
    public Text T_NewWpnAttack2;

    [Header("晋升")]
    public Image Im_WpnMat1;     //材料1
    public Text T_MatCostNum1;  //需要材料1数量
    public Text T_MatAllNum1;   //已有材料1数量
    public Image Im_WpnMat2;     //材料2
    public Text T_MatCostNum2;  //需要材料2数量
    public Text T_MatAllNum2;   //已有材料2数量

    public Text T_NowWpnAttack3;
    public Text T_NewWpnAttack3;


    [HeaderAttribute("分解")]
    [SerializeField]
    public Image Im_ResolveMat;//分解所得材料   
    /// <summary>
    /// Result popup opened by ShowResolveResult and closed by HideResolveResult.
    /// </summary>
    public GameObject L_resolve;
    /// <summary>
    /// resolveMat and resolveExtra are placed side by side at x = −100 and x = 100 when a resolve
    /// also yields an extra item. When it does not, resolveMat alone is centred.
    /// </summary>
    public GameObject resolveMat;
    public GameObject resolveExtra;

    [HeaderAttribute("配件")]
    [SerializeField]
    public GameObject part_panel;
    public Transform partContent;
    //选择的武器栏
    public Image Im_WpnBg2;
    public Image Im_WpnIcon2;
    public Image Im_WpnQuality2;
    public Text T_WpnLevel2;
    public Text T_WpnName2;

    //武器可镶嵌的三个配件栏
    public Image[] Im_WpnPartBg;
    public Image[] Im_WpnPartIcon;
    public Image[] Im_WpnPartQuality;
    public Text[] T_WpnPartValue;


    //选择的配件栏
    public Text T_NowPartName;
    public Image Im_NowPartBg;
    public Image Im_NowPartIcon;
    public Image Im_NowPartQuality;
    public Text T_NowPartValue;

    //选择配件操作
    public GameObject Btn_PartInlay;
    public GameObject Btn_PartIntensify;
    public GameObject Btn_PartDismantle;
    //分解配件
    public GameObject reslovePartLayer;
    public Text T_chanceNum;
    public Text T_coinNum;
    public Text T_diaNum;
    /// <summary>
    /// 0 is the enhance page, where a second weapon click picks the material weapon instead of
    /// replacing the target. Every other value makes each click replace the target.
    /// </summary>
    int pageId = 0;

    //数值参考
    int[] rateValue = new int[6] { 100, 50, 25, 10, 1, 0 };
    /// <summary>
    /// Holds the number of cells placed by the last ShowAllWpn. The next call reads it to know how
    /// many rows to empty before rebuilding.
    /// </summary>
    private int bagNowNum = 0;   //背包存放的已有武器数量
    //选择操作的武器
    [HideInInspector]
    public int chooseWpnGid = 0;

    /// <summary>
    /// 0 means no material weapon. Only ShowCostWeapon sets it, and ResetCostWpnShow clears it.
    /// </summary>
    private int costWpnGid = 0; //强化作为材料的武器
    /// <summary>
    /// The part shown in the part detail box. ShowNowPart sets it, and OnPartInlay sends it.
    /// </summary>
    private int choosePartsGid = 0; //选择的配件Gid
    /// <summary>
    /// A 1-based slot found by OnPartInlay; 0 means no free slot. OnPartInlayState writes the part
    /// into PartGid[choosePartsIndex − 1], so this value must not change between the request and
    /// its response.
    /// </summary>
    private int choosePartsIndex = 0;//选择的配件位置（客户端） 1-3
    //武器配件相关
    private byte chooseWpnPartIndex = 0;//选择工具的位置 1-3
    /// <summary>
    /// The gid of the mounted part picked through OnWpnPart. OnPartDismantle and
    /// OnPartDismantleState look it up in role_partAll.
    /// </summary>
    private int chooseWpnPartGid = 0;
    /// <summary>
    /// A per-slot copy of the selected weapon's PartGid array, filled by ShowNowWeapon for the
    /// slots the weapon has. 0 marks an empty slot.
    /// </summary>
    int[] wpnPartId = new int[3];

    //表格
    private TableValue wpnData;
    /// <summary>
    /// Both tables are indexed first by MyTools.GetXmlHeadStr(listId) and then by column name.
    /// </summary>
    private TableValue partData;

	/// <summary>
	/// Loads the stars and plugs tables into XmlHelper, so later ReadFile calls in ShowNowWeapon
	/// and ShowResolveResult find them. The weapon and part tables are cached in fields before
	/// Start builds the grid.
	/// </summary>
	void Awake () {
        bagCanvas = GetComponent<Canvas>();
        XmlHelper.GetInstance().LoadFile("DataTable_Weapons_Stars");
        XmlHelper.GetInstance().LoadFile("DataTable_Weapons_Plugs");
        wpnData = XmlHelper.GetInstance().ReadFile("DataTable_Weapons");
        partData = XmlHelper.GetInstance().ReadFile("DataTable_Weapons_Plugs");
      
	}

    void Start()
    {
        // Records the weapon count as a baseline. OnReturn and OnResolveState compare against it
        // to tell whether the bag changed while open.
        StaticData.wpnNumNow = StaticData.role_weaponAll.Count;
        InitBagData();//初始化背包内物品

    }

    #region 背包状态
    /// <summary>
    /// 显示背包后的逻辑
    /// </summary>
    public void ShowUI()
    {
        // Opening passes false to bagHDShow. Closing passes true only when the weapon count moved
        // away from the baseline.
        MainMenuManager.GetInstance().bagHDShow(false);
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        bagCanvas.enabled = true;
        // The expand button's animation follows MsgTipUI.instance.IsToBig. IsToBig is reset before
        // IsNull is set so a pending IsToBig trigger cannot fire afterwards.
        if (MsgTipUI.instance.IsToBig)
        {
            btn_add.GetComponent<Animator>().SetTrigger("IsToBig");
        }
        else
        {
            btn_add.GetComponent<Animator>().ResetTrigger("IsToBig");
            btn_add.GetComponent<Animator>().SetTrigger("IsNull");
        }
    }
    public void OnReturn()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        bagCanvas.enabled = false;
        // The baseline is updated after the notice, so the next close does not raise it again for
        // the same change.
        if (StaticData.wpnNumNow != StaticData.role_weaponAll.Count)
        {
            MainMenuManager.GetInstance().bagHDShow(true);
            StaticData.wpnNumNow = StaticData.role_weaponAll.Count;
        }
    }
    #endregion


    #region 背包信息
    /// <summary>
    /// 初始化加载所有星级的背包信息
    /// </summary>
    public void InitBagData()
    {
        // Removes every existing row and placeholder under bagContent before the grid is rebuilt.
        for (int i = 0; i < bagContent.childCount; i++)
        {
            GameObject temp = bagContent.GetChild(i).gameObject;
            Destroy(temp);
        }
        //相关背包信息
        T_bagNum.text = StaticData.bag_capacity.ToString();
        // Integer division drops the remainder. A capacity of 23 gives 4 rows, named prop_five0 to
        // prop_five3, so 3 slots are never drawn.
        int totalLine = StaticData.bag_capacity / 5;
        for (int i = 0; i < totalLine; i++)//有几行
        {
            creatProp_five(i);
        }
        // The accepted range is 2 to 40 rows. Outside it, the code only logs and adds no
        // placeholder. At exactly 2 rows a second placeholder, prop_null0, is added; OnExpandState
        // removes it on the first expansion. From 3 to 39 rows there is one trailing prop_null,
        // and at 40 rows it is removed.
        if (totalLine < 2 || totalLine > 40)
        {
            Debug.LogError("error lineNum=" + totalLine);
        }
        else if (totalLine == 2)//当总行数为2 则 再放置一行来占位置
        {
            GameObject prefab = Resources.Load<GameObject>("Prefabs/UI/prop_null");
            GameObject instance = Instantiate<GameObject>(prefab);
            instance.transform.SetParent(bagContent, false);
            instance.name = "prop_null0";
            createProp_null();

        }
        else if (totalLine < 40)//一般情况都应该 2-40 
        {
            createProp_null();
        }
        else if (totalLine == 40)//最大值
        {
            deleteProp_null();
            Debug.Log("bag Max");
        }
  

        //放置所有的武器(已有的武器放置完成)
        ShowAllWpn();

    }
    /// <summary>
    /// 按照每行对应的武器放置背包里每行的五个位置
    /// </summary>
    void ShowAllWpn()
    {
        //计算占了几行（当为0是，一行也不占，在InitBagData放置一行，把所有图片放回）
        int totalLine = (bagNowNum - 1 ) / 5 + 1;
        int lineNum = 0;
        int columnNum = 0;
        //放置之前先删除掉界面上显示的占位
        for (int i = 0; i < totalLine; i++)
        {
            // Empties rows 0 to n − 1, where n is computed from the previous bagNowNum. C# integer
            // division truncates toward zero, so 7 weapons give 6/5 + 1 = 2 rows, and 0 weapons
            // give (−1)/5 + 1 = 1 row.
            Transform propTr1 = bagContent.FindChild("prop_five" + i.ToString());
            if (propTr1 != null)
            {
                for (int j = 0; j < propTr1.childCount; j++)
                {
                    GameObject temp = propTr1.GetChild(j).gameObject;
                    Destroy(temp);
                }
            }
        }
        //重置显示武器的数量
        bagNowNum = 0;
        // Cells follow the dictionary's enumeration order, so a weapon's cell position can change
        // whenever entries are removed and re-added.
        foreach (var item in StaticData.role_weaponAll)
        {
            //放置第几行的第几列位置
            lineNum = bagNowNum / 5;
            // The n-th weapon (0-based) goes to row n/5, column n%5. For example, n = 11 lands in
            // prop_five2 as Wpn_Cell1. The row must already exist from InitBagData or
            // OnExpandState.
            columnNum = bagNowNum % 5;
            int wpnGid = item.Key;

            // Looks the row up by the exact name given by creatProp_five, so the two naming
            // schemes must stay identical.
            Transform prop_tr = bagContent.FindChild("prop_five" + lineNum.ToString());
            GameObject wpnCell = Resources.Load("Prefabs/UI/Wpn_Cell", typeof(GameObject)) as GameObject; 
            Transform wpnTr = Instantiate<GameObject>(wpnCell, prop_tr).transform;
            wpnTr.name = "Wpn_Cell" + columnNum;
            wpnTr.gameObject.SetActive(true);
            
            //武器图标、品质、等级、BTN回掉
            int wpn_listId = item.Value.ListId;
            Image img_wpnIcon = wpnTr.FindChild("im_wpnIcon").GetComponent<Image>();
            img_wpnIcon.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + wpn_listId.ToString());

            int wpn_qlt = item.Value.Quality;
            Image img_wpnKuang = wpnTr.FindChild("im_wpnKuang").GetComponent<Image>();
            img_wpnKuang.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_"+ wpn_qlt.ToString());

            Image im_cellBg = wpnTr.GetComponent<Image>();
            im_cellBg.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_" + wpn_qlt.ToString());

            Text T_level = wpnTr.FindChild("T_level").GetComponent<Text>();
            T_level.text = "+" + item.Value.Level.ToString();
            Button btn_wpn = wpnTr.GetComponent<Button>();
            // wpnGid and wpnTr are declared inside the loop, so each lambda captures its own
            // cell's values. A click first updates the selection panels and then moves the
            // highlight mark.
            btn_wpn.onClick.AddListener(() =>
            {
                OnClickWeapon(wpnGid);
                OnChooseWeapon(wpnGid, wpnTr);
            });

            // The count is rebuilt from zero on each pass. Afterwards it equals
            // role_weaponAll.Count.
            bagNowNum++;
        }
    }
    #endregion

    #region 配件信息
    public void OnShowPartPanel()
    {
        // ShowAllPart indexes role_weaponAll with chooseWpnGid, so the panel refuses to open
        // without a selected weapon.
        if (chooseWpnGid == 0)
        {
            return;
        }
        part_panel.SetActive(true);
        ShowAllPart();
    }
    /// <summary>
    /// Also clears the part detail box and its three action buttons.
    /// </summary>
    public void OnHidePartPanel()
    {
        part_panel.SetActive(false);
        ResetNowPart();
    }
    /// <summary>
    /// 放置所有的配件信息
    /// </summary>
    void ShowAllPart()
    {
        // Rebuilds the part list from scratch on every call. The inlay, sell and dismantle
        // callbacks call it again to reflect changes.
        for (int i = 0; i < partContent.childCount; i++)
        {
            GameObject temp = partContent.GetChild(i).gameObject;
            Destroy(temp);
        }
       // The selected weapon's "type" column is the key a part must list in its own used_type
       // column to be shown.
       string partXmlHeadStr =  wpnData[MyTools.GetXmlHeadStr(StaticData.role_weaponAll[chooseWpnGid].ListId)]["type"];
        foreach (var item in StaticData.role_partAll)
        {
            //没带在武器上的 即为展示物
            if (item.Value.WpnGid != 0)
            {
                // Mounted parts have a non-zero WpnGid and are skipped. They appear only in the
                // weapon's slot row.
                continue;
            }        
            int partGid = item.Key;
            int part_listId =item.Value.ListId;
            string partXmlStr = MyTools.GetXmlHeadStr(part_listId);

            // used_type is split on commas and compared by exact string equality. A weapon type
            // "3" matches a used_type of "1,3" but not "1, 3".
            string []used_type = partData[partXmlStr]["used_type"].Split(',');
            bool isShow = false;
            for (int i = 0; i < used_type.Length; i++)
            {
                if(used_type[i]==partXmlHeadStr)
                {
                    isShow = true;
                    break;
                }
            }
            if (!isShow)
            {
                continue;
            }

            GameObject partCell = Resources.Load("Prefabs/UI/Part_Cell", typeof(GameObject)) as GameObject;
            Transform partTr = Instantiate<GameObject>(partCell, partContent).transform;
            partTr.name = "Part_Cell" + partGid;
            //配件图标、品质、武器名、名称等级、选择按钮回调
            Image img_partIcon = partTr.FindChild("part_icon").GetComponent<Image>();
            img_partIcon.sprite = MyTools.LoadSprite("pic/partIcon/im_PartIcon" + part_listId.ToString());

            string part_qlt = partData[partXmlStr]["quality"];
            Image img_wpnKuang = partTr.FindChild("part_kuang").GetComponent<Image>();
            img_wpnKuang.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_" + part_qlt);

            Image img_cell = partTr.GetComponent<Image>();
            img_cell.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_" + part_qlt);

            Button btnTr = partTr.GetComponent<Button>();
            // partGid is a per-iteration local, so each button opens its own part. Type 0 marks
            // the part as unmounted, which enables the inlay check in ShowNowPart.
            btnTr.onClick.AddListener(() =>
            {
                ShowNowPart(0, partGid);
            });
        }
    }

    #endregion
    /// <summary>
    /// 点击页面切换（强化、晋升、分解）
    /// </summary>
    /// <param name="_id"></param>
    public void OnChangePage(int _id )
    {
        // Leaving the enhance page drops any chosen material weapon, since a material only has
        // meaning on page 0.
        pageId = _id;

        //如果不为强化界面下，隐藏操作框
        if (pageId != 0)
        {
            ResetCostWpnShow();
        }
        //更改Tip
        if (_id== 0)
        {
            T_tips.text = tipStr1;
        }
        else if(_id == 1)
        {
            T_tips.text = tipStr2;
        }
    }

    /// <summary>
    /// 点击某个武器
    /// </summary>
    /// <param name="_gid"></param>
    public void OnClickWeapon(int _gid)
    {
        //强化
        if (pageId == 0)
        {
            //还未选择要强化的目标武器，且已选择的强化武器不为该目标武器
            if (chooseWpnGid == 0)
            {
                // On the enhance page, the first click picks the target. Later clicks go to
                // ShowCostWeapon, which ignores the target itself. Changing the target needs
                // OnRemoveNowWpn first.
                chooseWpnGid = _gid;
                ShowNowWeapon();
            }
            else
            {
                ShowCostWeapon(_gid);
            }
        }
        else
        {
            // On the other pages every click replaces the target and redraws all its panels.
            chooseWpnGid = _gid;
            ShowNowWeapon();
        }
    }

    /// <summary>
    /// 当强化、分解、晋升界面中武器信息面板时
    /// </summary>
    public void OnRemoveNowWpn()
    {
        ResetWpnMsgShow();
    }

    public void OnRemoveCostWpn()
    {
        ResetCostWpnShow();
    }
 

    #region 武器信息显示
    /// <summary>
    /// 重置武器信息、强化武器、后三个界面的武器数据
    /// </summary>
    void ResetWpnMsgShow()
    {
        //如果已经点击选择了目标
        if (chooseWpnGid!=0)
        {
            // Runs only when a weapon is selected. It clears the selection, blanks every panel
            // back to its placeholder sprites and "0" labels, then drops the material weapon too.
            chooseWpnGid = 0;
            for (int i = 0; i < 4; i++)
            {
                WpnBtnGo[i].SetActive(false);
            }
      
            //武器图标、品质、名称等级、强化信息
            Im_WpnIcon.sprite = MyTools.LoadSprite("pic/im_null");
            Im_WpnQuality.sprite = MyTools.LoadSprite("pic/im_null");
            Im_WpnBg.sprite = MyTools.LoadSprite("pic/im_null");
            T_WpnLevel.text = string.Empty;
            T_WpnName.text = string.Empty;

            T_IntensifyCostNum.text = string.Empty;
            T_NowWpnAttack2.text = "0";
            T_NewWpnAttack2.text = "0";

            T_ExtraRateNum.text = string.Empty;
          
            T_NowWpnAttack3.text = "0";
            T_NewWpnAttack3.text = "0";     //晋升材料
            Im_WpnMat1.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon002");
            T_MatCostNum1.text = "0";
            T_MatAllNum1.text = "0";
            // Re-enables the second material and resolve icons, because ShowNowWeapon may have
            // hidden them for the last weapon.
            Im_WpnMat2.gameObject.SetActive(true);
            Im_WpnMat2.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon002");
            T_MatCostNum2.text = "0";
            T_MatAllNum2.text = "0";

            Im_ResolveMat.gameObject.SetActive(true);//分解武器
            Im_ResolveMat.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon002");


            Im_WpnBg2.sprite= MyTools.LoadSprite("pic/im_null");
            Im_WpnIcon2.sprite = MyTools.LoadSprite("pic/im_null");
            Im_WpnQuality2.sprite = MyTools.LoadSprite("pic/im_null");
            T_WpnLevel2.text = string.Empty;
            T_WpnName2.text = string.Empty;
            ResetCostWpnShow();
        }
    }

    /// <summary>
    /// 重置强化材料武器信息
    /// </summary>
    void ResetCostWpnShow()//重置强化时消耗的武器数据
    {
        //如果点击了材料武器
        if (costWpnGid != 0)
        {
            // Runs only when a material is set. It restores the empty-slot sprites and the "0%"
            // rate.
            Im_CostWpnBg.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_1");
            Im_CostWpnIcon.sprite = MyTools.LoadSprite("pic/im_null");
            Im_CostWpnQuality.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_0");
            T_CostWpnLevel.text = string.Empty;
            //清空数据
            costWpnGid = 0;
            T_RateNum.text = "0%";
            T_ExtraRateNum.text = string.Empty;
        }
    }
    /// <summary>
    /// 显示当前选择的武器
    /// </summary>
    void ShowNowWeapon()
    {
        // With no selection, there is nothing to look up in role_weaponAll.
        if (chooseWpnGid == 0)
        {
            return;
        }
        for (int i = 0; i < 4; i++)
        {
            WpnBtnGo[i].SetActive(true);
        }
        // The stars table is keyed by the weapon's current quality, not by its list id. Upgrade
        // cost, promotion materials and resolve output all come from that one row.
        TableValue intensify_xmlTable = XmlHelper.GetInstance().ReadFile("DataTable_Weapons_Stars");

        int wpn_listId = StaticData.role_weaponAll[chooseWpnGid].ListId;
        int wpn_qlt=StaticData.role_weaponAll[chooseWpnGid].Quality;
        int wpn_Level= StaticData.role_weaponAll[chooseWpnGid].Level;

        string wpnXmlHeadStr = MyTools.GetXmlHeadStr(wpn_listId);
        string qltXmlHeadStr = MyTools.GetXmlHeadStr(wpn_qlt);

        //武器信息底板、图标、名称、品质图标、等级
        Im_WpnBg.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_" + wpn_qlt.ToString());
        Im_WpnIcon.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + wpn_listId);
        Im_WpnIcon.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(90, 90);
        Im_WpnQuality.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_" + wpn_qlt.ToString());
        // The table's base quality for this weapon type. The exponent (current − base) doubles
        // attack once for each quality step gained.
        int old_wpnQuality = int.Parse(wpnData[wpnXmlHeadStr]["quality"]);
        if (wpn_Level > 0)
        {
            T_WpnLevel.text = "+" + wpn_Level.ToString();
        }
        else
        {
            T_WpnLevel.text = string.Empty;
        }
        T_WpnName.text = wpnData[wpnXmlHeadStr]["name"];

        //现在武器属性值 = 基础属性值 × （1 + 0.1 ×等级）×（2的N-0次方）
        int wpnAtk = int.Parse(wpnData[wpnXmlHeadStr]["atk"]);//表格数据，基础攻击
        // With atk 100, level 2, current quality 5 and base 3, the result is 100 × 1.2 × 2² = 480.
        // The next-level preview at level 3 gives 100 × 1.3 × 4 = 520.
        float nowWpnAtk = wpnAtk * (1 + 0.1f * wpn_Level) * Mathf.Pow(2, (wpn_qlt - old_wpnQuality));
        T_NowWpnAttack2.text = nowWpnAtk.ToString();
        // Level 5 is treated as the enhance cap, so the preview repeats the current value.
        if (wpn_Level == 5)
        {
            T_NewWpnAttack2.text =  T_NowWpnAttack2.text;
        }
        else
        {
            float newWpnAtk = wpnAtk * (1 + 0.1f * (wpn_Level + 1)) * Mathf.Pow(2, (wpn_qlt - old_wpnQuality));
            T_NewWpnAttack2.text =  newWpnAtk.ToString();//新的武器属性值 = 基础属性值 × （1 + 0.1 ×等级+1）×（2的N-0次方）
        }
    

        //强化数据
        string lottery_cost = intensify_xmlTable[qltXmlHeadStr]["upgrade_val"];
        // The cost text comes from the upgrade_val column of the current quality's stars row.
        T_IntensifyCostNum.text = "本次强化需要" + lottery_cost + "金币";
        //晋升属性
        T_NowWpnAttack3.text = nowWpnAtk.ToString();
        // Quality 9 is treated as the top tier, so the promotion preview repeats the current
        // value.
        if (wpn_qlt == 9)//如果为9星武器
        {
            T_NewWpnAttack3.text = T_NowWpnAttack3.text;
        }
        else
        {
            // The promotion preview uses the next power of two without the level factor. With atk
            // 100, current quality 5 and base 3, it shows 100 × 2³ = 800.
            float newWpnAtk = wpnAtk * Mathf.Pow(2, (wpn_qlt - old_wpnQuality + 1));
            T_NewWpnAttack3.text = newWpnAtk.ToString();
        }
        //晋升物资
        if (wpn_qlt < 9)
        {
            Im_WpnMat1.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon301");//武器制作材料图标
            T_MatCostNum1.text = intensify_xmlTable[qltXmlHeadStr]["adv_val1"];
            T_MatAllNum1.text = StaticData.materialNum.ToString();
            // adv_costype2 picks which owned currency is shown against the second cost. Any other
            // value hides the second material slot.
            string wpnCostType = intensify_xmlTable[qltXmlHeadStr]["adv_costype2"];
            if (wpnCostType== "501")
            {
                Im_WpnMat2.gameObject.SetActive(true);
                Im_WpnMat2.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon501");//白银图标
                T_MatCostNum2.text = intensify_xmlTable[qltXmlHeadStr]["adv_val2"];
                T_MatAllNum2.text = StaticData.base_silver.ToString();
            }
            else if (wpnCostType == "502")
            {
                Im_WpnMat2.gameObject.SetActive(true);
                Im_WpnMat2.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon502");//黄金图标
                T_MatCostNum2.text = intensify_xmlTable[qltXmlHeadStr]["adv_val2"];
                T_MatAllNum2.text = StaticData.base_gold.ToString();
            }
            else if (wpnCostType == "503")
            {
                Im_WpnMat2.gameObject.SetActive(true);
                Im_WpnMat2.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon503");//钻石图标
                T_MatCostNum2.text = intensify_xmlTable[qltXmlHeadStr]["adv_val2"];
                T_MatAllNum2.text = StaticData.base_diamond.ToString();
            }
            else
            {
                // The sprite and labels are still reset so a later reactivation starts blank.
                Im_WpnMat2.gameObject.SetActive(false);

                Im_WpnMat2.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon002");
                T_MatCostNum2.text = "0";
                T_MatAllNum2.text = "0";
            }
        }
        else//9星武器
        {
            // At quality 9 both material labels read "0". Im_WpnMat2 keeps whatever active state
            // it had before.
            Im_WpnMat1.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon002");
            T_MatCostNum1.text = "0";
            T_MatAllNum1.text = "0";
            Im_WpnMat2.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon002");
            T_MatCostNum2.text = "0";
            T_MatAllNum2.text = "0";
        }
        //分解材料
        string wpnResolveType = intensify_xmlTable[qltXmlHeadStr]["breaks_type"];
        if (wpnResolveType =="0")
        {
            Im_ResolveMat.gameObject.SetActive(false);
        }
        else if (wpnResolveType == "501")
        {
            Im_ResolveMat.gameObject.SetActive(true);
            Im_ResolveMat.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon501");
        }
        else if (wpnResolveType == "502")
        {
            Im_ResolveMat.gameObject.SetActive(true);
            Im_ResolveMat.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon502");
        }
        else if (wpnResolveType == "503")
        {
            Im_ResolveMat.gameObject.SetActive(true);
            Im_ResolveMat.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon503");
        }



        #region 武器配件数据更新
        //武器信息底板、图标、名称、品质图标、等级
        Im_WpnBg2.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_" + wpn_qlt.ToString());
        Im_WpnIcon2.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + wpn_listId);
        Im_WpnQuality2.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_" + wpn_qlt.ToString());

        if (wpn_Level > 0)
        {
            T_WpnLevel2.text = "+" + wpn_Level.ToString();
        }
        else
        {
            T_WpnLevel2.text = string.Empty;
        }
        T_WpnName2.text = wpnData[wpnXmlHeadStr]["name"];

        // slot_default is the number of usable slots, 0 to 3. Slots below it show either the
        // mounted part or the empty background im_PartIcon001. Slots at or above it show
        // im_PartIcon002.
        int wpnSlot = int.Parse(wpnData[wpnXmlHeadStr]["slot_default"]);
        for (int i = 0; i < 3; i++)
        {//显示不同的槽栏
            if (i < wpnSlot)
            {
                // This refreshes the wpnPartId cache that ShowNowPart, OnWpnPart and OnPartInlay
                // rely on.
                wpnPartId[i] = StaticData.role_weaponAll[chooseWpnGid].PartGid[i];
                //如果可选位置上插入了配件
                if (wpnPartId[i] != 0)
                {
                    // A gid that is missing from role_partAll is only logged. That slot keeps the
                    // sprites from the last draw.
                    if (!StaticData.role_partAll.ContainsKey(wpnPartId[i]))
                    {
                        Debug.LogError(wpnPartId[i] + "  is not exist ");
                    }
                    else
                    {
                        int part_listId = StaticData.role_partAll[wpnPartId[i]].ListId;
                        string partXmlHeadStr = MyTools.GetXmlHeadStr(part_listId);
                        string partQuality = partData[partXmlHeadStr]["quality"];
                        Im_WpnPartIcon[i].sprite = MyTools.LoadSprite("pic/partIcon/im_PartIcon" + part_listId.ToString());
                        Im_WpnPartQuality[i].sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_" + partQuality);
                        Im_WpnPartBg[i].sprite= MyTools.LoadSprite("pic/lottery/kuang_1_"+ partQuality);
                        T_WpnPartValue[i].text = partData[partXmlHeadStr]["context"];
                    }
                }
                else//若没在武器位置上插入配件，显示镶嵌提示
                {
                    Im_WpnPartBg[i].sprite = MyTools.LoadSprite("pic/partIcon/im_PartIcon001");
                    Im_WpnPartIcon[i].sprite = MyTools.LoadSprite("pic/im_null");
                    Im_WpnPartQuality[i].sprite = MyTools.LoadSprite("pic/im_null");
                    T_WpnPartValue[i].text = string.Empty;
                }
            }
            else
            {
                Im_WpnPartBg[i].sprite = MyTools.LoadSprite("pic/partIcon/im_PartIcon002");
                Im_WpnPartIcon[i].sprite = MyTools.LoadSprite("pic/im_null");
                Im_WpnPartQuality[i].sprite = MyTools.LoadSprite("pic/im_null");
                T_WpnPartValue[i].text = string.Empty;
            }
        }

        #endregion

    }

    /// <summary>
    /// 显示强化时消耗的材料武器
    /// </summary>
    /// <param name="_gid"></param>
    void ShowCostWeapon(int _gid)
    {
        // Picking the target itself as material is ignored. Nothing changes, not even costWpnGid.
        if (_gid != chooseWpnGid)
        {
            costWpnGid = _gid;
            WpnAttribute attr = StaticData.role_weaponAll[_gid];
            int wpnListId = attr.ListId;
            //显示材料武器的图标品质，
            Im_CostWpnIcon.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + wpnListId.ToString());
            int wpn_qlt = attr.Quality;
            Im_CostWpnQuality.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_" + wpn_qlt.ToString());
            Im_CostWpnBg.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_" + wpn_qlt.ToString());

            if (attr.Level > 0)
            {
                T_CostWpnLevel.text = "+" + attr.Level.ToString();
            }
            else
            {
                T_CostWpnLevel.text = string.Empty;
            }
            //如果材料武器的品质大于强化武器，不强化
            if (StaticData.role_weaponAll[costWpnGid].Quality <= StaticData.role_weaponAll[chooseWpnGid].Quality)
            {
                // The rate depends only on how far the material's quality sits below the target's.
                // A higher-quality material skips to "无法强化", and OnIntensify refuses it
                // separately.
                int qltnum = (StaticData.role_weaponAll[chooseWpnGid].Quality - StaticData.role_weaponAll[costWpnGid].Quality);
                // A gap of 5 or more always shows 0% and no bonus text.
                if (qltnum < 5)
                {
                    // rateValue maps the quality gap to a percentage. With target quality 4 and
                    // material quality 2, the gap is 2, so 25% is shown. A gap of 0 shows 100%.
                    T_RateNum.text = rateValue[qltnum] + "%";
                    // extraPercent is the byte last received as "person" in OnIntensifyState. It
                    // starts at 0 until the first enhance response arrives.
                    T_ExtraRateNum.text = "+(" + extraPercent + "%)";

                }
                else
                {
                    T_RateNum.text = "0%";
                    T_ExtraRateNum.text = string.Empty;
                }

            }
            else
            {
                // Only the labels signal refusal here. costWpnGid has already been set above.
                T_RateNum.text = "无法强化";
                T_ExtraRateNum.text = string.Empty;
                
            }


        }

    }
    #endregion

    #region 配件信息显示
    /// <summary>
    /// 显示当前选择的配件信息
    /// </summary>
    /// <param name="_type">0 为未装备配件，1为装备配件（改变按钮）</param>
    /// <param name="_gid"></param>
    void ShowNowPart(byte _type, int _gid)
    {
        // _type 0 comes from the unmounted part list and 1 from a weapon slot through OnWpnPart.
        // For type 0, chooseWpnGid must be valid because its slot count is read.
        choosePartsGid = _gid;
        int part_listId = StaticData.role_partAll[_gid].ListId;
        string partXmlHeadStr = MyTools.GetXmlHeadStr(part_listId);
        string partQuality = partData[partXmlHeadStr]["quality"];

        T_NowPartName.text = partData[partXmlHeadStr]["name"];
        Im_NowPartIcon.sprite = MyTools.LoadSprite("pic/partIcon/im_PartIcon" + part_listId.ToString());
        Im_NowPartQuality.sprite = MyTools.LoadSprite("pic/weaponIcon/bag_kuang_" + partQuality);
        Im_NowPartBg.sprite = MyTools.LoadSprite("pic/lottery/kuang_1_" + partQuality);

        T_NowPartValue.text = partData[partXmlHeadStr]["context"];
        // The part list offers only inlay, and only while the weapon has a free usable slot. A
        // slot picked from the weapon offers only dismantle.
        if (_type == 0)
        {
            int wpn_listId = StaticData.role_weaponAll[chooseWpnGid].ListId;
            string wpnXmlHeadStr = MyTools.GetXmlHeadStr(wpn_listId);
            int wpnSlot = int.Parse(wpnData[wpnXmlHeadStr]["slot_default"]);

            // With slot_default 2 and wpnPartId {5, 0, 0}, slot 1 is usable and empty, so inlay is
            // offered. With {5, 6, 0}, slot 2 is beyond the limit and inlay is hidden.
            bool isCanInlay = false;
            for (int i = 0; i < 3; i++)
            {
                if (i < wpnSlot&&wpnPartId[i]==0)
                {
                    isCanInlay = true;
                    break;
                }
            }

            Btn_PartInlay.SetActive(isCanInlay);
            Btn_PartIntensify.SetActive(false);
            Btn_PartDismantle.SetActive(false);
        }
        else
        {
            Btn_PartInlay.SetActive(false);
            Btn_PartIntensify.SetActive(false);
            Btn_PartDismantle.SetActive(true);
        }

    }

    /// <summary>
    /// 重置当前配件信息界面
    /// </summary>
    void ResetNowPart()
    {
        // Returns the detail box to its empty state and hides all three part action buttons.
        T_NowPartName.text = string.Empty;
        Im_NowPartBg.sprite = MyTools.LoadSprite("pic/partIcon/im_PartIcon001");
        Im_NowPartIcon.sprite = MyTools.LoadSprite("pic/im_null");
        Im_NowPartQuality.sprite = MyTools.LoadSprite("pic/im_null");
        T_NowPartValue.text = string.Empty;
        Btn_PartInlay.SetActive(false);
        Btn_PartIntensify.SetActive(false);
        Btn_PartDismantle.SetActive(false);
    }
    #endregion


    /// <summary>
    /// 更新武器数据和显示
    /// </summary>
    /// <param name="state">true 重置当前选择的武器信息；false 刷新当前武器显示</param>
    public void UpdateBagData(bool state)
    {
        // Rebuilds every cell first. Passing true then clears the selection and highlight. Passing
        // false keeps the selected gid and redraws its panels from the updated StaticData.
        ShowAllWpn();
        if (state)
        {
            // A gid of 0 routes OnChooseWeapon into its clearing branch.
            OnChooseWeapon(0, null);
        }
        else
        {
            ShowNowWeapon();
        }

    }

    #region 扩充背包容量（10）
    public GameObject btn_add;
    /// <summary>
    /// 扩充背包表现
    /// </summary>
    public void OnExpand()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        Debug.Log("OnExpand");
        btn_add.GetComponent<Animator>().ResetTrigger("IsToBig");
        btn_add.GetComponent<Animator>().SetTrigger("IsNull");
        // OnExpand plays the sound, resets the button animation and raises choose box 404. The
        // request itself is sent by OnExpandSure.
        MsgTipUI.instance.ShowChooseBox(404);
    }
    /// <summary>
    /// 扩充背包协议
    /// </summary>
    public void OnExpandSure()
    {
        // The expansion request carries no fields. The new capacity arrives in OnExpandState as
        // _num.
        Msg _msg = SendMsgMng.Get().GetMsg((int)OutMessage.OPEN_WPN_GRID);
        _msg.BeginPack();
        _msg.EndPack();
        _msg.Send();
    }
    public void OnExpandState(byte state, short _num,byte _times)
    {
        if (state == 0)
        {
            // On success, the capacity becomes the server's value rather than a locally added
            // amount.
            StaticData.bag_capacity = _num;
            T_bagNum.text = StaticData.bag_capacity.ToString();
            // _times equal to 1 removes the extra prop_null0 placeholder that InitBagData creates
            // for a 2-row bag.
            if (_times==1)
            {
                Transform propTr1 = bagContent.FindChild("prop_null0");
                if (propTr1 != null)
                {

                    Destroy(propTr1.gameObject);
                }
            }
            // Adds exactly one row per response, named after the last index. Going from capacity
            // 10 to 15 creates prop_five2.
            int totalLine = StaticData.bag_capacity / 5;
            creatProp_five(totalLine-1);
            // Replacing the placeholder re-parents it as the last child, so it stays below the new
            // row.
            createProp_null();

            MsgTipUI.instance.ShowMsgBox(302);
        }
        else if (state == 1)
        {
            MsgTipUI.instance.ShowMsgBox(305);
        }
        else if (state == 2)
        {
            MsgTipUI.instance.ShowMsgBox(304);
        }
        else if (state == 7)
        {
            MsgTipUI.instance.ShowMsgBox(301);
        }
       
        else
        {
            MsgTipUI.instance.ShowErrorMsg(state);

        }
        Debug.Log("StaticData.bag_capacity"+ StaticData.bag_capacity);
    }
    #endregion


    #region 出售武器功能（11）
    /// <summary>
    /// Only plays the sound and logs. The sale result is handled in OnSaleState.
    /// </summary>
    public void OnSale()
    {
        Debug.Log("OnSale");
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
    }
    public void OnSaleState(byte _state, int _gid)
    {
        if (_state == 0)
        {
            // A sale also deletes any parts mounted on the weapon from role_partAll. Part gids
            // that are not found are only logged.
            if (StaticData.role_weaponAll.ContainsKey(_gid))
            {
                int partGid = 0;
                //出售，将其配件也删掉
                for (int i = 0; i < 3; i++)
                {
                    partGid = StaticData.role_weaponAll[_gid].PartGid[i];
                    if (partGid != 0)
                    {
                        if (StaticData.role_partAll.ContainsKey(partGid))
                        {
                            StaticData.role_partAll.Remove(partGid);
                        }
                        else
                        {
                            Debug.LogError(partGid + "    is not exist");
                        }
                    }


                }
                // MainMenuManager is told through ReSetChooseWpn which gid left the bag.
                StaticData.role_weaponAll.Remove(_gid);
                MainMenuManager.GetInstance().ReSetChooseWpn(_gid);
            }
            else
            {
                Debug.LogError(_gid + "    is not exist");
            }
            // The grid is rebuilt and the selection cleared even when the gid was not found.
            UpdateBagData(true);
        }
    }
    #endregion

    #region 武器分解功能（20）
    /// <summary>
    /// 分解武器
    /// </summary>
    public void OnResolve()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // Checks run in order and only the first match asks for confirmation. Quality 5 or more
        // gives 403, any mounted part gives 401, and a level above 0 gives 402. A weapon at
        // quality 3 and level 2 with no parts gets 402. A weapon passing all checks is sent
        // without asking.
        if (chooseWpnGid != 0)
        {
            if (StaticData.role_weaponAll[chooseWpnGid].Quality>=5)
            {
                MsgTipUI.instance.ShowChooseBox(403);
            }
            else if (StaticData.role_weaponAll[chooseWpnGid].PartGid[0] != 0 ||
                StaticData.role_weaponAll[chooseWpnGid].PartGid[1] != 0 ||
                StaticData.role_weaponAll[chooseWpnGid].PartGid[2] != 0)
            {
                MsgTipUI.instance.ShowChooseBox(401);
            }
            else if(StaticData.role_weaponAll[chooseWpnGid].Level >0)
            {
                MsgTipUI.instance.ShowChooseBox(402);
            }
            else
            {
                OnResolveWpnSure();
            }
        }
    }
    public void OnResolveWpnSure()
    {
        // Sends the currently selected gid, so the selection must not change between confirmation
        // and send.
        Msg _msg = SendMsgMng.Get().GetMsg((int)OutMessage.BREAK_WPN);
        _msg.BeginPack();
        _msg.PackInt32(chooseWpnGid);
        _msg.EndPack();
        _msg.Send();
    }

    /// <summary>
    /// 分解武器协议返回
    /// </summary>
    /// <param name="_state"></param>
    /// <param name="_gid"></param>
    public void OnResolveState(byte _state,int _gid)
    {
        if (_state==0)
        {
            if (StaticData.role_weaponAll.ContainsKey(_gid))
            {
                // The quality is read before the weapon is removed, because ShowResolveResult
                // needs it after the entry is gone.
                byte wpnQuality= StaticData.role_weaponAll[_gid].Quality;
                int partGid = 0;
                //分解，将其配件也删掉
                for (int i = 0; i < 3; i++)
                {
                   partGid = StaticData.role_weaponAll[_gid].PartGid[i];
                    if (partGid != 0)
                    {
                        if (StaticData.role_partAll.ContainsKey(partGid))
                        {
                            StaticData.role_partAll.Remove(partGid);
                        }
                        else
                        {
                            Debug.LogError(partGid + "    is not exist");
                        }
                    }


                }
                StaticData.role_weaponAll.Remove(_gid);
                MainMenuManager.GetInstance().ReSetChooseWpn(_gid);
                //武器背包删除，重置背包，重新分布
                ShowResolveResult(wpnQuality);
            }
            else
            {
                Debug.LogError(_gid + "    is not exist");
            }
            UpdateBagData(true);
            // The same baseline check as OnReturn, since resolving changes the weapon count while
            // the bag stays open.
            if (StaticData.wpnNumNow != StaticData.role_weaponAll.Count)
            {
                MainMenuManager.GetInstance().bagHDShow(true);
                StaticData.wpnNumNow = StaticData.role_weaponAll.Count;
            }
        }
        else
        {
            MsgTipUI.instance.ShowErrorMsg(_state);
        }
    }
    public void ShowResolveResult(byte _qlt)
    {
        // Reads the stars row for the resolved weapon's former quality.
        TableValue intensify_xmlTable = XmlHelper.GetInstance().ReadFile("DataTable_Weapons_Stars");

        string nowQltStr = MyTools.GetXmlHeadStr(_qlt);

        L_resolve.SetActive(true);
        //处理显示

        Text T_matNum = resolveMat.transform.FindChild("T_prizeCount").GetComponent<Text>();
        // The base material count is always shown. The extra item appears only when breaks_val is
        // not "0".
        T_matNum.text=intensify_xmlTable[nowQltStr]["materials"];

        //存在武器制作材料，否则不存在
        if (intensify_xmlTable[nowQltStr]["breaks_val"]!="0")
        {
            // The extra item's name is set only for types "501", "502" and "503". For any other
            // type the previous name stays.
            resolveExtra.SetActive(true);
            resolveExtra.transform.localPosition =new Vector3(100f,0,0);
            Text T_extraName= resolveExtra.transform.FindChild("T_prizeName").GetComponent<Text>();
            Image Im_extraIcon= resolveExtra.transform.FindChild("im_prizeIcon").GetComponent<Image>();
            if (intensify_xmlTable[nowQltStr]["breaks_type"]=="501")
            {
                T_extraName.text = "白银基底";
            }
            else if (intensify_xmlTable[nowQltStr]["breaks_type"]=="502")
            {
                T_extraName.text = "黄金基底";
            }
            else if (intensify_xmlTable[nowQltStr]["breaks_type"] == "503")
            {
                T_extraName.text = "钻石基底";
            }
               
            Im_extraIcon.sprite=MyTools.LoadSprite("pic/lottery/im_prizeIcon"+ intensify_xmlTable[nowQltStr]["breaks_type"]);
            resolveMat.transform.localPosition =new Vector3(-100, 0, 0);
        }
        else
        {
            // With no extra item, the single material cell is recentred at the origin.
            resolveExtra.SetActive(false);
            resolveMat.transform.localPosition = Vector3.zero;
        }
           
    }
    /// <summary>
    /// 点击确认后隐藏
    /// </summary>
    public void HideResolveResult()
    {
        L_resolve.SetActive(false);
    }
    #endregion

    #region 武器强化功能（21）
    /// <summary>
    /// 强化武器点击
    /// </summary>
    public void OnIntensify()
    {
        // Checks run in order: a target must exist (115), a material must exist (116), and the
        // material's quality must not exceed the target's (309). After that, a material of quality
        // 5 or more, or with a mounted part, asks for confirmation. Otherwise the request is sent
        // at once.
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        //未选中强化武器
        if (chooseWpnGid == 0)
        {
            MsgTipUI.instance.ShowMsgBox(115);
            return;
        }
        //无消耗材料武器
        if (costWpnGid == 0)
        {
            MsgTipUI.instance.ShowMsgBox(116);
            return;
        }
        //材料星级高于目标星级
        if (StaticData.role_weaponAll[costWpnGid].Quality> StaticData.role_weaponAll[chooseWpnGid].Quality)
        {
            MsgTipUI.instance.ShowMsgBox(309);
            return;
        }
        
         if (StaticData.role_weaponAll[costWpnGid].Quality >= 5)
        {
            MsgTipUI.instance.ShowChooseBox(405);
        }
        else if (StaticData.role_weaponAll[costWpnGid].PartGid[0] != 0 ||
            StaticData.role_weaponAll[costWpnGid].PartGid[1] != 0 ||
            StaticData.role_weaponAll[costWpnGid].PartGid[2] != 0)
        {
            MsgTipUI.instance.ShowChooseBox(406);
        }
        else
        {
            OnIntensifyWpnSure();
        }

    }

    public void OnIntensifyWpnSure()
    {
        // Target gid first, then material gid. Both must still be set when a confirmation leads
        // here.
        Msg _msg = SendMsgMng.Get().GetMsg((int)OutMessage.UPGRADE_WPN);
        _msg.BeginPack();
        _msg.PackInt32(chooseWpnGid);
        _msg.PackInt32(costWpnGid);
        _msg.EndPack();
        _msg.Send();
    }
    /// <summary>
    /// 武器强化协议返回
    /// </summary>
    /// <param name="_state"></param>
    /// <param name="_gid"></param>
    public void OnIntensifyState(byte _state, int _gid, int _gid2,byte person)
    {
        // _gid2 is the consumed material. Both success (0) and failure (4) remove it with its
        // mounted parts.
        if (_state == 0)
        {
            if (StaticData.role_weaponAll.ContainsKey(_gid2))
            {
                int partGid = 0;
                //强化，将其配件也删掉
                for (int i = 0; i < 3; i++)
                {
                    partGid = StaticData.role_weaponAll[_gid2].PartGid[i];
                    if (partGid != 0)
                    {
                        if (StaticData.role_partAll.ContainsKey(partGid))
                        {

                            StaticData.role_partAll.Remove(partGid);
                        }
                        else
                        {
                            Debug.LogError(partGid + "    is not exist");
                        }
                    }


                }
                // Removing the material and clearing costWpnGid keep the target selected for
                // another attempt.
                StaticData.role_weaponAll.Remove(_gid2);
                MainMenuManager.GetInstance().ReSetChooseWpn(_gid2);
                // ResetCostWpnShow blanks T_ExtraRateNum, so the new bonus is written after it.
                ResetCostWpnShow();

                //处理武器强化时的额外预赠概率
                extraPercent = person;
                T_ExtraRateNum.text = "+(" + extraPercent+ "%)";

            }
            else
            {
                Debug.LogError(_gid2 + "    is not exist");
            }
            // Passing false keeps the target selected and redraws it with its new level.
            UpdateBagData(false);
            MsgTipUI.instance.ShowMsgBox(210);
        }
        else if (_state == 1)
        {
            MsgTipUI.instance.ShowMsgBox(305);
        }
        else if (_state == 2)  //武器未找到
        {
            MsgTipUI.instance.ShowMsgBox(304);
        }
        else if (_state == 4)//强化失败
        {
            // A failed attempt still consumes the material. The bonus from "person" is written
            // after the redraw, because ShowNowWeapon does not touch that label.
            if (StaticData.role_weaponAll.ContainsKey(_gid2))
            {
                int partGid = 0;
                //强化，将其配件也删掉
                for (int i = 0; i < 3; i++)
                {
                    partGid = StaticData.role_weaponAll[_gid2].PartGid[i];
                    if (partGid != 0)
                    {
                        if (StaticData.role_partAll.ContainsKey(partGid))
                        {

                            StaticData.role_partAll.Remove(partGid);
                        }
                        else
                        {
                            Debug.LogError(partGid + "    is not exist");
                        }
                    }


                }
                StaticData.role_weaponAll.Remove(_gid2);
                MainMenuManager.GetInstance().ReSetChooseWpn(_gid2);
                ResetCostWpnShow();

            }
            else
            {
                Debug.LogError(_gid2 + "    is not exist");
            }

            UpdateBagData(false);
            MsgTipUI.instance.ShowMsgBox(209);
            //处理武器强化时的额外预赠概率
            extraPercent = person;
            T_ExtraRateNum.text = "+(" + extraPercent + "%)";
        }
        else if (_state == 5)  //消耗道具不够 
        {
            MsgTipUI.instance.ShowErrorMsg(_state);//消耗道具不够
        }
        else if (_state == 7) ///< DB事务执行失败
        {
            MsgTipUI.instance.ShowConfirmBox(202);
        }
        else
        {
            MsgTipUI.instance.ShowErrorMsg(_state);
        }
    }
    #endregion

    #region 武器晋升功能（22）
    /// <summary>
    /// 晋升武器点击
    /// </summary>
    public void OnPromote()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // Sends only the target gid with no local cost check. Material shortfalls come back as a
        // state code.
        if (chooseWpnGid != 0)
        {
            Msg _msg = SendMsgMng.Get().GetMsg((int)OutMessage.ADVANCE_WPN);
            _msg.BeginPack();
            _msg.PackInt32(chooseWpnGid);
            _msg.EndPack();
            _msg.Send();
        }

    }
    /// <summary>
    /// 武器晋升协议状态
    /// </summary>
    /// <param name="_state"></param>
    /// <param name="_gid"></param>
    public void OnPromoteState(byte _state, int _gid)
    {
        // Success only shows a message. This handler does not change StaticData or redraw.
        if (_state == 0)
        {
            MsgTipUI.instance.ShowMsgBox(205);
        }
        else if (_state == 7) ///< 消耗道具不够
        {
            MsgTipUI.instance.ShowConfirmBox(201);
        }
        else if (_state == 8) //武器已满级(已达到最高品级)
        {
            MsgTipUI.instance.ShowMsgBox(306);
        }
        else if (_state == 9) //  DB事务执行失败
        {
            MsgTipUI.instance.ShowConfirmBox(203);
        }
        else
        {
            MsgTipUI.instance.ShowErrorMsg(_state);

        }
    }
    #endregion

    #region 武器配件功能（23）
    /// <summary>
    /// 镶嵌
    /// </summary>
    public void OnPartInlay()
    {
        // Uses the first empty cached slot across all three slots, 1-based. With wpnPartId {7, 0,
        // 0} the index is 2, and with {7, 8, 9} it stays 0.
        choosePartsIndex = 0;
        for (int i = 0; i < 3; i++)
        {
            if (wpnPartId[i] == 0)
            {
                //发送协议的索引（从1开始）
                choosePartsIndex =i+1;
                break;
            }
        }
        // The request packs part gid, weapon gid and the 1-based slot as a byte.
        if (choosePartsIndex!=0)
        {
            Msg _msg = SendMsgMng.Get().GetMsg((int)OutMessage.LOAD_PARTS);
            _msg.BeginPack();
            _msg.PackInt32(choosePartsGid);
            _msg.PackInt32(chooseWpnGid);
            _msg.PackByte((byte)choosePartsIndex);
            _msg.EndPack();
            _msg.Send();
        }
        else
        {
            MsgTipUI.instance.ShowMsgBox(307);
        }
    }
    public void OnPartInlayState(byte _state, int _gid)
    {
        if (_state==0)
        {
            //数据重新赋值
            PartAttrubute attr2 = new PartAttrubute();
            // The entry is replaced with a new PartAttrubute built from ListId and Level, with
            // WpnGid set to the selected weapon.
            attr2.ListId = StaticData.role_partAll[_gid].ListId;
            attr2.Level = StaticData.role_partAll[_gid].Level;
            attr2.WpnGid = chooseWpnGid;
            // Remove followed by Add keeps the same key with the rebuilt value.
            StaticData.role_partAll.Remove(_gid);
            StaticData.role_partAll.Add(_gid, attr2);
            // The weapon's slot holds the part now; ShowNowWeapon redraws the slots and their cache.
            StaticData.role_weaponAll[chooseWpnGid].PartGid[choosePartsIndex - 1] = _gid;

      
            // ShowAllPart now skips the mounted part, and the detail box is cleared because the
            // part left the list.
            ShowAllPart();
                ResetNowPart();
            ShowNowWeapon();
            MsgTipUI.instance.ShowMsgBox(311);
        }
        else
        {
            MsgTipUI.instance.ShowErrorMsg(_state);
        }


    }
    /// <summary>
    /// 配件强化
    /// </summary>
    public void OnPartIntensify()
    {

        // Only logs; the button is also hidden by every path in ShowNowPart.
        Debug.Log("OnPartIntensify");
    }
    /// <summary>
    /// 配件出售
    /// </summary>
    public void OnPartSell()
    {
        Debug.Log("OnPartSell");
    }
    public void OnPartSellState(byte _state, int _gid,int _coinNum)
    {
        // Only state 0 is handled. The part is removed and the list redrawn, and other states are
        // ignored.
        if (_state == 0)
        {
            StaticData.role_partAll.Remove(_gid);
            ShowAllPart();
            ResetNowPart();
        }
    }
    public void OnPartDismantle()
    {
        // Requires chooseWpnPartGid from OnWpnPart. The cost table is loaded here on demand before
        // it is read.
        reslovePartLayer.SetActive(true);
       
        //读取拆卸配件的费用计算表格

        int part_listId = StaticData.role_partAll[chooseWpnPartGid].ListId;
        string partXmlHeadStr = MyTools.GetXmlHeadStr(part_listId);
        string partQuality = partData[partXmlHeadStr]["quality"];
        XmlHelper.GetInstance().LoadFile("DataTable_Weapons_Plugs_Stars");
        TableValue XmlTable = XmlHelper.GetInstance().ReadFile("DataTable_Weapons_Plugs_Stars");

        // Rows are keyed by "card_" plus the part's quality string, so a quality of "3" reads row
        // card_3.
        string card_pareXmlHeadStr = "card_" + partQuality;

        // unload_lucky, unload_cost and unload_luckycost are shown as raw table strings.
        string chance = XmlTable[card_pareXmlHeadStr]["unload_lucky"];
        //普通拆卸概率提升为概率
        T_chanceNum.text = chance;

        string coinNum = XmlTable[card_pareXmlHeadStr]["unload_cost"];
        string diaNum = XmlTable[card_pareXmlHeadStr]["unload_luckycost"];
        T_coinNum.text = coinNum;
        T_diaNum.text = diaNum;


    }
    public void OnPartDismantleSure(int _type)
    {
        reslovePartLayer.SetActive(false);
        //协议发送
        Msg _msg = SendMsgMng.Get().GetMsg((int)OutMessage.UNLOAD_PARTS);
        // Packs the chosen mode byte, the weapon gid and the 1-based slot from OnWpnPart, in that
        // order.
        _msg.BeginPack();
        _msg.PackByte((byte)_type);
        _msg.PackInt32(chooseWpnGid);
        _msg.PackByte(chooseWpnPartIndex);
        _msg.EndPack();
        _msg.Send();
    }
    public void OnPartDismantleCancle()
    {
        reslovePartLayer.SetActive(false);

    }

    public void OnPartDismantleState(byte _state,int _wpnGid,byte _type ,byte _index )
    {
        // On success the part stays owned but is unmounted with WpnGid 0, and its weapon slot is
        // set to 0. ShowAllPart lists it again, and ShowNowWeapon refreshes the slot cache.
        if (_state==0)
        {

            //数据重新赋值
            PartAttrubute attr2 = new PartAttrubute();
            // Rebuilt the same way as in OnPartInlayState, copying ListId and Level.
            attr2.ListId = StaticData.role_partAll[chooseWpnPartGid].ListId;
            attr2.Level = StaticData.role_partAll[chooseWpnPartGid].Level;
            attr2.WpnGid = 0;
            StaticData.role_partAll.Remove(chooseWpnPartGid);
            StaticData.role_partAll.Add(chooseWpnPartGid, attr2);
            StaticData.role_weaponAll[chooseWpnGid].PartGid[chooseWpnPartIndex - 1] = 0;
            ShowAllPart();
            ResetNowPart();
            ShowNowWeapon();
            MsgTipUI.instance.ShowMsgBox(208);
        }
        else if (_state == 1)
        {
            MsgTipUI.instance.ShowMsgBox(305);
        }
        else if (_state == 2)
        {
            MsgTipUI.instance.ShowMsgBox(304);
        }
        else if (_state == 4)//拆卸失败
        {
            // On state 4 the part is deleted outright rather than unmounted. ShowAllPart is not
            // needed, because a mounted part was never in the list.
            StaticData.role_partAll.Remove(chooseWpnPartGid);
            StaticData.role_weaponAll[chooseWpnGid].PartGid[chooseWpnPartIndex - 1] = 0;
            ResetNowPart();
            ShowNowWeapon();
            //拆卸配件失败，节点消失
            MsgTipUI.instance.ShowMsgBox(207);
        }

        else
        {
            MsgTipUI.instance.ShowErrorMsg(_state);
        }
    }
    /// <summary>
    /// 选择某件武器，并让它具有状态效果
    /// </summary>
    /// <param name="wpnGid"></param>
    public void OnChooseWeapon(int wpnGid, Transform tf)
    {
        
        // Gid 0 removes the highlight and clears the selection and material. It is used by
        // UpdateBagData(true).
        if( wpnGid == 0)
        {
            if (nowClickWpn != null)
            {
                nowClickWpn.FindChild("mark").GetComponent<Image>().enabled = false;
                nowClickWpn = null;
            }
      
            ResetWpnMsgShow();
            ResetCostWpnShow();
        }
        else
        {
            AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
            // The "mark" image moves from the previous cell to the clicked one. Every cell prefab
            // needs a child named "mark" with an Image.
            if (nowClickWpn == null)
            {
                nowClickWpn = tf;
            }
            else
            {
                nowClickWpn.FindChild("mark").GetComponent<Image>().enabled = false;
                nowClickWpn = tf;
            }

            nowClickWpn.FindChild("mark").GetComponent<Image>().enabled = true;
        }
        
    }
    /// <summary>
    /// The currently highlighted cell, or null when nothing is selected.
    /// </summary>
    Transform nowClickWpn;
    /// <summary>
    /// 武器的配件按钮
    /// </summary>
    /// <param name="_id"></param>
    public void OnWpnPart(int _id)
    {
        // _id is a 0-based slot index. An empty slot does nothing, and a filled one stores the
        // 1-based index and gid for dismantling.
        if (wpnPartId[_id] != 0)
        {
            chooseWpnPartIndex = (byte)(_id + 1);
            chooseWpnPartGid = wpnPartId[_id];
            ShowNowPart(1, wpnPartId[_id]);
        }

    }
    #endregion
    /// <summary>
    /// 在背包里创建一行物体
    /// </summary>
    /// <param name="_line"></param>
    public  void creatProp_five( int _line)
    {
        // Loaded from Resources on every call. worldPositionStays is false in SetParent, so the
        // row keeps its prefab layout inside the content.
        GameObject prefab = Resources.Load<GameObject>("Prefabs/UI/prop_five");
        GameObject instance = Instantiate<GameObject>(prefab);
        instance.transform.SetParent(bagContent, false);
        instance.name = "prop_five" + _line;

    }

    /// <summary>
    /// 放置占位物体
    /// </summary>
    public  void createProp_null()//放置占位物体
    {
        // Deleting the old placeholder keeps a single prop_null, which SetParent then places last
        // under bagContent.
        Transform tr = bagContent.FindChild("prop_null");
        if (tr != null)
        {
            Destroy(tr.gameObject);
        }
        GameObject prefab = Resources.Load<GameObject>("Prefabs/UI/prop_null");
        GameObject instance = Instantiate<GameObject>(prefab);
        instance.transform.SetParent(bagContent, false);
        instance.name = "prop_null";
    }
    /// <summary>
    /// Used when the bag reaches 40 rows, so no placeholder follows the last row.
    /// </summary>
    public  void deleteProp_null()//删除占位物体
    {
        Transform tr = bagContent.transform.FindChild("prop_null");
        if (tr != null)
        {
            Destroy(tr.gameObject);
        }
    }

}
