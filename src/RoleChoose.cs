/*
 * Runs the role-selection screen. Start makes the last existing role the selection, fills in each
 * filled slot's head icon and intro-panel index, highlights the selected button and builds its
 * preview through reSetData. Each onChooseN either ignores a tap on the slot already selected,
 * switches role_now and refreshes the display, or loads the RoleSet scene when slot N is beyond
 * the number of roles. reSetData rebuilds the model, the name and the stat pips for role_now.
 * Socks here follow the model id, and onStartGame sends the selection once per scene load.
 */
using UnityEngine;
using LuaInterface;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class RoleChoose : MonoBehaviour
{
    /// <summary>
    /// Sixteen pip objects, four per stat: stat k (0 to 3) uses indices 4k to 4k+3.
    /// </summary>
    public GameObject[] setGo;
    public Text nameText;
    /// <summary>
    /// Button n-1 belongs to slot n, so role_now 1 maps to index 0.
    /// </summary>
    public Button[] btn_role;
    /// <summary>
    /// The highlight is moved under the selected button and centred on it.
    /// </summary>
    public Transform im_choose;
    /// <summary>
    /// Four intro panels; only the one whose index matches valueType for the selected slot is
    /// shown.
    /// </summary>
    public GameObject[] introGo;

    private GameObject roleGo;                                  //人物
    private ModelSet modelSet;                                  //模型衣服
    /// <summary>
    /// Number of existing roles, taken once in Start; slots above it open the create scene.
    /// </summary>
    private int roleNum;
    /// <summary>
    /// Set after the first send and never cleared in this class, so onStartGame sends only once
    /// until the scene is loaded again.
    /// </summary>
    private bool isWaiting;
    /// <summary>
    /// One intro-panel index per slot, mapped from roles_value4: 2→0, 3→1, 1→2, 4→3. Any other
    /// value leaves the default 0.
    /// </summary>
    private int[] valueType = new int[4];
    private TableValue modelData;
    private TableValue clothesData;

    void Start()
    {
        StaticData.nowSceneId = 0;
        modelData = XmlHelper.GetInstance().ReadFile("DataTable_Character_Modelling");
        clothesData = XmlHelper.GetInstance().ReadFile("DataTable_Character_Clothes");
        // The selection starts on the last role; for example, three roles select slot 3.
        StaticData.role_now = StaticData.roles_num;
        roleNum = StaticData.role_now;
        // With no roles, Start returns before building any of the display. The slot handlers still
        // work: each finds roleNum too small and opens RoleSet.
        if (roleNum == 0)
        {
            Debug.Log("Data error");
            return;
        }

        reSetData();
        
        for (int i = 0; i < StaticData.MAX_ROLE_NUM; i++)
        {
            if (i < roleNum)
            {
                // The icon path is built from the model id (id 5 gives "pic/HeadPic/im_head5"). It
                // is loaded as a prefab, and its SpriteRenderer sprite is copied to the button at
                // native size.
                string pic_url = "pic/HeadPic/im_head" + StaticData.roles_modelId[i].ToString();
				Image img = btn_role[i].GetComponent<Image>();
				img.sprite = Resources.Load<GameObject>(pic_url).GetComponent<SpriteRenderer>().sprite;
				img.SetNativeSize();
				if (StaticData.roles_value4[i] == 2)
                {
                    valueType[i] = 0;
                }
                else if (StaticData.roles_value4[i] == 3)
                {
                    valueType[i] = 1;
                }
                else if (StaticData.roles_value4[i] == 1)
                {
                    valueType[i] = 2;
                }
                else if (StaticData.roles_value4[i] == 4)
                {
                    valueType[i] = 3;
                }
            }
        }
        // The highlight marks the last role, matching role_now set above.
        im_choose.SetParent(btn_role[StaticData.role_now - 1].transform);
        im_choose.localPosition = Vector3.zero;

        // Shows only the panel whose index equals the selected slot's mapped value.
        for (int k = 0; k < 4; k++)
        {
            if (valueType[roleNum - 1] == k)
            {
                introGo[k].SetActive(true);
            }
            else
            {
                introGo[k].SetActive(false);
            }
        }
        // Disables buttons whose index is greater than roleNum. With two roles and four slots,
        // index 3 is disabled, while index 2 (slot 3) stays usable and leads to CreateNewRole.
        for (int i = 0; i < StaticData.MAX_ROLE_NUM; i++)
        {
            if (i > roleNum)
            {
                btn_role[i].interactable = false;
            }
        }
    }

    public void onStartGame()
    {
        // The click sound plays before the isWaiting check, so repeated taps still make a sound.
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");

        if (isWaiting)
        {
            return;
        }
        // The select message carries role_now, the 1-based slot, packed as one byte.
        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGSelectPlayer);
        
        msg.BeginPack();
		msg.PackByte(StaticData.role_now);
        msg.EndPack();

		msg.Send();
        // Set after sending, so any later tap returns early.
        isWaiting = true;
    }

    public void onChoose1()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // Tapping the slot that is already selected does nothing but play the sound. With no
        // characters slot 1 is empty and opens the create scene, as the other empty slots do.
        if (StaticData.role_now == 1)
        {
        }
        else if (roleNum < 1)
        {
            CreateNewRole();
        }
        else
        {
                StaticData.role_now = 1;
                reSetData();
            im_choose.SetParent(btn_role[0].transform);
            im_choose.localPosition = Vector3.zero;
            // Shows slot 1's intro panel, using valueType index 0.
            for (int i = 0; i < 4; i++)
            {
                if (valueType[0] == i)
                {
                    introGo[i].SetActive(true);
                }
                else
                {
                    introGo[i].SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Slots 2 to 4 follow one pattern: tapping the selected slot does nothing, a filled slot
    /// becomes role_now and refreshes, and an empty slot loads RoleSet.
    /// </summary>
    public void onChoose2()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (StaticData.role_now == 2)
        {
        }
        else
        {
            if (roleNum >= 2)
            {
                StaticData.role_now = 2;
                reSetData();
                im_choose.SetParent(btn_role[1].transform);
                im_choose.localPosition = Vector3.zero;
                for (int i = 0; i < 4; i++)
            {
                    if (valueType[1] == i)
                    {
                        introGo[i].SetActive(true);
                    }
                    else
                    {
                        introGo[i].SetActive(false);
                    }
                }
            }
            else
            {
                CreateNewRole();
            }
        }
    }
    /// <summary>
    /// Slot 3 uses button and valueType index 2.
    /// </summary>
    public void onChoose3()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (StaticData.role_now == 3)
        {
        }
        else
        {
            if (roleNum >= 3)
            {
                StaticData.role_now = 3;
                reSetData();
                im_choose.SetParent(btn_role[2].transform);
                im_choose.localPosition = Vector3.zero;
                for (int i = 0; i < 4; i++)
            {
                    if (valueType[2] == i)
                    {
                        introGo[i].SetActive(true);
                }
                else
                {
                        introGo[i].SetActive(false);
                }
            }
        }
            else
            {
            CreateNewRole();
        }
        }
    }
    /// <summary>
    /// Slot 4 uses button and valueType index 3.
    /// </summary>
    public void onChoose4()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (StaticData.role_now == 4)
        {
        }
        else
        {
            if (roleNum >= 4)
            {
                StaticData.role_now = 4;
                reSetData();
                im_choose.SetParent(btn_role[3].transform);
                im_choose.localPosition = Vector3.zero;
                for (int i = 0; i < 4; i++)
            {
                    if (valueType[3] == i)
                    {
                        introGo[i].SetActive(true);
                }
                else
                {
                        introGo[i].SetActive(false);
                }
            }
        }
        else
        {
            CreateNewRole();
        }
    }
    }

    /// <summary>
    /// Rebuilds the model first, then the name, then the pips. For each stat value v, the first v
    /// of its four pips are shown: value1 = 3 turns on setGo 0 to 2 and turns off 3. A value of 4
    /// or more shows all four, and 0 or less shows none.
    /// </summary>
    private void reSetData()
    {
        //人物模型
        OnChangeModel();
        //名字
        StaticData.PlayerName = StaticData.roles_name[StaticData.role_now - 1];
        // PlayerName is a static field, so later scenes see the selected role's name as well as
        // the label here.
        nameText.text = StaticData.PlayerName;
        //属性
        for (int i = 0; i < 4; i++)
        {
            if (i < StaticData.roles_value1[StaticData.role_now - 1])
            {
                setGo[i].SetActive(true);
            }
            else
            {
                setGo[i].SetActive(false);
            }

            if (i < StaticData.roles_value2[StaticData.role_now - 1])
            {
                setGo[i + 4].SetActive(true);
            }
            else
            {
                setGo[i + 4].SetActive(false);
            }

            if (i < StaticData.roles_value3[StaticData.role_now - 1])
            {
                setGo[i + 8].SetActive(true);
            }
            else
            {
                setGo[i + 8].SetActive(false);
            }
            if (i < StaticData.roles_value4[StaticData.role_now - 1])
            {
                setGo[i + 12].SetActive(true);
            }
            else
            {
                setGo[i + 12].SetActive(false);
            }
        }
    }
    private void OnChangeModel()
    {
        // Same as the selection's model rule: a model id below 4 uses the male prefab with
        // ModelSet id 12, and any other id uses the female prefab with id 11.
        if (StaticData.roles_modelId[StaticData.role_now - 1] < 4)
        {
            if (roleGo != null)
            {
                GameObject.Destroy(roleGo);
            }
            roleGo = GameObject.Instantiate(GameManager.GetInstance().maleModel[0]);
            roleGo.transform.position = Vector3.zero;
            roleGo.transform.localScale = Vector3.one;
            roleGo.transform.localRotation = Quaternion.Euler(new Vector3(0, -20, 0));

            modelSet = roleGo.GetComponent<ModelSet>();
            modelSet.modelId = 12;

            Animator anim = roleGo.GetComponent<Animator>();
            RuntimeAnimatorController anicon = anim.runtimeAnimatorController;
            if (anicon == null || anicon.name != "maleDisplay")
            {
                //加载动画控制器
                string controllerUrl = "Controller/maleDisplay";
                Object obj = Resources.Load(controllerUrl);
                anim.runtimeAnimatorController = obj as RuntimeAnimatorController;
            }
            // Parts are applied only after modelSet has been set.
            ChangeModelType();
        }
        else
        {
            if (roleGo != null)
            {
                GameObject.Destroy(roleGo);
            }
            roleGo = GameObject.Instantiate(GameManager.GetInstance().femaleModel[0]);
            roleGo.transform.position = Vector3.zero;
            roleGo.transform.localScale = Vector3.one;
            roleGo.transform.localRotation = Quaternion.Euler(new Vector3(0, -20, 0));

            modelSet = roleGo.GetComponent<ModelSet>();
            modelSet.modelId = 11;

            Animator anim = roleGo.GetComponent<Animator>();
            RuntimeAnimatorController anicon = anim.runtimeAnimatorController;
            if (anicon == null || anicon.name != "femaleDisplay")
            {
                //加载动画控制器
                string controllerUrl = "Controller/femaleDisplay";
                Object obj = Resources.Load(controllerUrl);
                anim.runtimeAnimatorController = obj as RuntimeAnimatorController;
            }
            ChangeModelType();
        }
    }
    //////////////////////////////////////////////////////////
    // 功能：换装
    //////////////////////////////////////////////////////////
    private void ChangeModelType()
    {
        string tempstr;

        tempstr = string.Format("{0}", StaticData.roles_eyeId[StaticData.role_now - 1]);
        ChangeModelEye(tempstr);
        tempstr = string.Format("{0}", StaticData.roles_eyebrowId[StaticData.role_now - 1]);
        ChangeModelEyeBrow(tempstr);
        tempstr = string.Format("{0}", StaticData.roles_mouthId[StaticData.role_now - 1]);
        ChangeModelMouth(tempstr);

        tempstr = string.Format("{0}", StaticData.roles_hairId[StaticData.role_now - 1]);
        ChangeModelHair(tempstr);

        tempstr = string.Format("{0}", StaticData.roles_clothId[StaticData.role_now - 1]);
        ChangeModelCloth(tempstr);
        tempstr = string.Format("{0}", StaticData.roles_pantsId[StaticData.role_now - 1]);
        ChangeModelPants(tempstr);
        tempstr = string.Format("{0}", StaticData.roles_shoesId[StaticData.role_now - 1]);
        ChangeModelShoes(tempstr);
        // Here socks depend only on model id 7, decided after the shoes are applied. The pants and
        // shoes helpers in this class never touch socks.
        if (StaticData.roles_modelId[StaticData.role_now - 1] == 7)
        {
            ChangeModelSocks(true);
        }
        else
        {
            ChangeModelSocks(false);
        }

        tempstr = string.Format("{0}", StaticData.roles_dress1Id[StaticData.role_now - 1]);
        ChangeModelDress1(tempstr);
        tempstr = string.Format("{0}", StaticData.roles_dress2Id[StaticData.role_now - 1]);
        ChangeModelDress2(tempstr);
    }
    /// <summary>
    /// 修改role
    /// </summary>
    /// <param name="_str"></param>
    private void ChangeModelEye(string _str)
    {
        string tmpStr = "card_" + _str;
        // The table cell is cast to string before it is passed to AddPart as the resource name.
        string res = (string)modelData[tmpStr]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("eye", res);
        }
    }
    private void ChangeModelEyeBrow(string _str)
    {
        string tmpStr = "card_" + _str;
        string res = (string)modelData[tmpStr]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("eyebrow", res);
        }
    }
    private void ChangeModelMouth(string _str)
    {
        string tmpStr = "card_" + _str;
        string res = (string)modelData[tmpStr]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("mouth", res);
        }
    }

    private void ChangeModelHair(string _str)
    {
        string tmpStr = "card_" + _str;
        string res = (string)clothesData[tmpStr]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("hair", res);
        }
    }

    private void ChangeModelCloth(string _str)
    {
        string tmpStr = "card_" + _str;
        string res = (string)clothesData[tmpStr]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("cloth", res);
        }
    }
    private void ChangeModelPants(string _str)
    {
        // Null, empty or "0" removes the part instead of looking it up in the table.
        if (_str == null || _str == string.Empty || _str == "0")
        {
            if (roleGo != null && modelSet != null)
            {
                modelSet.DeletePart("pants");
            }
        }
        else
        {
            string tmpStr = "card_" + _str;
            string res = (string)clothesData[tmpStr]["model"];
            if (roleGo != null && modelSet != null)
            {
                modelSet.AddPart("pants", res);
            }
        }
    }
    private void ChangeModelShoes(string _str)
    {
        string tmpStr = "card_" + _str;
        string res = (string)clothesData[tmpStr]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("shoes", res);
        }
    }
    private void ChangeModelSocks(bool isAdd)
    {
        if (roleGo != null && modelSet != null)
        {
            if (isAdd)
            {
                // Adding socks always uses this one fixed resource name.
                modelSet.AddPart("socks", "female_shoes_004_1");
            }
            else
            {
                modelSet.DeletePart("socks");
            }
        }
    }
    private void ChangeModelDress1(string _str)
    {
        // Same empty rule as pants, applied to the first dress slot.
        if (_str == null || _str == string.Empty || _str == "0")
        {
            if (roleGo != null && modelSet != null)
            {
                modelSet.DeletePart("dress1");
            }
        }
        else
        {
            string tmpStr = "card_" + _str;
            string res = (string)clothesData[tmpStr]["model"];
            if (roleGo != null && modelSet != null)
            {
                modelSet.AddPart("dress1", res);
            }
        }
    }
    private void ChangeModelDress2(string _str)
    {
        // Same empty rule, applied to the second dress slot.
        if (_str == null || _str == string.Empty || _str == "0")
        {
            if (roleGo != null && modelSet != null)
            {
                modelSet.DeletePart("dress2");
            }
        }
        else
        {
            string tmpStr = "card_" + _str;
            string res = (string)clothesData[tmpStr]["model"];
            if (roleGo != null && modelSet != null)
            {
                modelSet.AddPart("dress2", res);
            }
        }
    }
    private void CreateNewRole()
    {
        // Loads RoleSet in single mode, replacing this scene; the preview model, created in this
        // scene, is destroyed with it.
        SceneManager.LoadScene("RoleSet");
    }
}
