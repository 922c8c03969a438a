/*
 * Drives a character-creation screen in Unity: it spawns a male or female preview model, dresses
 * it from XML data tables, and lets the player change eye, eyebrow and mouth, preset role and a
 * four-value rating before sending a create-player message. Start loads the modelling and clothes
 * tables, builds the default model, then sorts the face rows into per-sex, per-part name arrays
 * that the step buttons and the message packing index into. Changing sex or preset destroys and
 * re-instantiates the model through OnChangeModel, then ChangeModelType re-dresses it from the
 * default table. Every visible part change goes through ModelSet.AddPart or DeletePart, usually
 * preceded by DelayShowRole.
 */
using System;
using System.Timers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RoleSet : MonoBehaviour
{

    //眼
    int m_eyeId = 0;
    //眉
    int m_eyebrowId = 0;
    //嘴
    int m_mouthId = 0;
    
    /// <summary>
    /// Four rating values sent as the last four bytes of the create message; the starting 4,2,2,2
    /// is the same set onChoose1 writes.
    /// </summary>
    byte[] m_value = new byte[] { 4, 2, 2, 2 };
    //角色创建评价
    public InputField nameInput;
    /// <summary>
    /// Twelve star objects in four groups of three (indices 0-2, 3-5, 6-8, 9-11), one group per
    /// m_value entry; each onChoose lights value minus one stars in a group, so a value of 4 lights
    /// all three and 1 lights none.
    /// </summary>
    public GameObject[] valueStar;
    public GameObject[] im_chooseShow;
    public Canvas chooseCanvas;
    public GameObject[] sexGo;
    public GameObject btn_retrun;
    public GameObject[] introGo;
    // 性别，0代表男，1代表女；默认为女主
    private byte m_sex = 1;
    /// <summary>
    /// Preset id: 1001-1004 for male and 2001-2004 for female; it must agree with m_sex, which
    /// OnMale and OnFeMale keep by resetting both together.
    /// </summary>
    private int m_roleId = 2001;
    //当前角色
    private GameObject roleGo;
    private ModelSet modelSet;
    /// <summary>
    /// Cleared while the preset chooser canvas is open so Update stops rotating the model, and set
    /// again when a preset is picked.
    /// </summary>
    bool isRotateState = true;

    // 角色模型数据
    TableValue modelData;
    TableValue clothesData;

    // 眼睛、眉毛、嘴巴每个性别最多种类
    byte[] modelMaxNum = new byte[6];
    /// <summary>
    /// Each name array has four slots, so the modelling table must hold at most four rows for any
    /// one sex and body part.
    /// </summary>
    string[] maleEyeStr = { string.Empty, string.Empty, string.Empty, string.Empty };
    string[] maleEyebrowStr = { string.Empty, string.Empty, string.Empty, string.Empty };
    string[] maleMouthStr = { string.Empty, string.Empty, string.Empty, string.Empty };

    string[] femaleEyeStr = { string.Empty, string.Empty, string.Empty, string.Empty };
    string[] femaleEyebrowStr = { string.Empty, string.Empty, string.Empty, string.Empty };
    string[] femaleMouthStr = { string.Empty, string.Empty, string.Empty, string.Empty };
   
    /// <summary>
    /// Order matters here: OnChangeModel must run before ChangeModelType because the latter needs
    /// the new roleGo and modelSet, while the name arrays filled afterwards are only read later by
    /// button handlers and SendCreateMsg.
    /// </summary>
    void Start()
    {
        StaticData.nowSceneId = 0;
        modelData = XmlHelper.GetInstance().ReadFile("DataTable_Character_Modelling");
        clothesData = XmlHelper.GetInstance().ReadFile("DataTable_Character_Clothes");
        // With no existing roles there is no role list to go back to, so the return button is
        // hidden.
        if (StaticData.roles_num == 0)
        {
            btn_retrun.SetActive(false);
        }
        OnChangeModel();
        ChangeModelType();

        // Rows are visited in table order, so index 0 of each array is the first matching row;
        // body_parts 101, 102 and 103 are filed as eyebrow, eye and mouth.
        foreach (LineValue lineValue in modelData)
        {
            // Table sex "1" fills the male arrays and "2" the female ones, while m_sex itself uses
            // 0 for male and 1 for female.
            if (lineValue["sex"] == "1")
            {
                if (lineValue["body_parts"] == "102")
                {
                    maleEyeStr[modelMaxNum[0]] = lineValue.lineName;
                    modelMaxNum[0]++;
                }
                else if (lineValue["body_parts"] == "101")
                {
                    maleEyebrowStr[modelMaxNum[1]] = lineValue.lineName;
                    modelMaxNum[1]++;
                }
                else if (lineValue["body_parts"] == "103")
                {
                    maleMouthStr[modelMaxNum[2]] = lineValue.lineName;
                    modelMaxNum[2]++;
                }
            }
            else if (lineValue["sex"] == "2")
            {
                if (lineValue["body_parts"] == "102")
                {
                    femaleEyeStr[modelMaxNum[3]] = lineValue.lineName;
                    modelMaxNum[3]++;
                }
                else if (lineValue["body_parts"] == "101")
                {
                    femaleEyebrowStr[modelMaxNum[4]] = lineValue.lineName;
                    modelMaxNum[4]++;
                }
                else if (lineValue["body_parts"] == "103")
                {
                    femaleMouthStr[modelMaxNum[5]] = lineValue.lineName;
                    modelMaxNum[5]++;
                }
            }
        }
    }

    /// <summary>
    /// 角色设置界面UI相关处理函数集合
    /// </summary>
    #region 角色设置界面
    //眼型传值
    public void OnAdd5()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (m_sex == 0)
        {
            // The index only moves while below count minus one; for example with four male eye
            // rows, modelMaxNum[0] is 4 and m_eyeId stops at 3, after which further presses just
            // play the sound.
            if (m_eyeId < modelMaxNum[0] - 1)
            {
                m_eyeId++;
                // The index is updated even when no model exists, and the part is applied only
                // when both roleGo and modelSet are present.
                if (roleGo != null && modelSet != null)
                {
                    // 延迟显示角色
                    DelayShowRole();

                    modelSet.AddPart("eye", modelData[maleEyeStr[m_eyeId]]["model"]);
                }
            }
        }
        else if (m_sex == 1)
        {
            if (m_eyeId < modelMaxNum[3] - 1)
            {
                m_eyeId++;
                if (roleGo != null && modelSet != null)
                {
                    // 延迟显示角色
                    DelayShowRole();

                    modelSet.AddPart("eye", modelData[femaleEyeStr[m_eyeId]]["model"]);
                }
            }
        }
    }
     //眼型传值
    public void OnCut5()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (m_sex == 0)
        {
            // Lower bound is 0 for both sexes, so the male and female branches differ only in
            // which name array supplies the model.
            if (m_eyeId > 0)
            {
                m_eyeId--;
                if (roleGo != null && modelSet != null)
                {
                    // 延迟显示角色
                    DelayShowRole();

                    modelSet.AddPart("eye", modelData[maleEyeStr[m_eyeId]]["model"]);
                }
            }
        }
        else if (m_sex == 1)
        {
            if (m_eyeId > 0)
            {
                m_eyeId--;
                if (roleGo != null && modelSet != null)
                {
                    // 延迟显示角色
                    DelayShowRole();

                    modelSet.AddPart("eye", modelData[femaleEyeStr[m_eyeId]]["model"]);
                }
            }
        }
    }

    //眉型传值
    public void OnAdd6()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (m_sex == 0)
        {
            if (m_eyebrowId < modelMaxNum[1] - 1)
            {
                m_eyebrowId++;
                if (roleGo != null && modelSet != null)
                {
                    // 延迟显示角色
                    DelayShowRole();

                    modelSet.AddPart("eyebrow", modelData[maleEyebrowStr[m_eyebrowId]]["model"]);
                }
            }
        }
        else if (m_sex == 1)
        {
            if (m_eyebrowId < modelMaxNum[4] - 1)
            {
                m_eyebrowId++;
                if (roleGo != null && modelSet != null)
                {
                    // 延迟显示角色
                    DelayShowRole();

                    modelSet.AddPart("eyebrow", modelData[femaleEyebrowStr[m_eyebrowId]]["model"]);
                }
            }
        }
    }
     //眉型传值
    public void OnCut6()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (m_sex == 0)
        {
            if (m_eyebrowId > 0)
            {
                m_eyebrowId--;
                if (roleGo != null && modelSet != null)
                {
                    // 延迟显示角色
                    DelayShowRole();

                    modelSet.AddPart("eyebrow", modelData[maleEyebrowStr[m_eyebrowId]]["model"]);
                }
            }
        }
        else if (m_sex == 1)
        {
            if (m_eyebrowId > 0)
            {
                m_eyebrowId--;
                if (roleGo != null && modelSet != null)
                {
                    // 延迟显示角色
                    DelayShowRole();

                    modelSet.AddPart("eyebrow", modelData[femaleEyebrowStr[m_eyebrowId]]["model"]);
                }
            }
        }
    }

    //嘴型传值
    public void OnAdd7()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (m_sex == 0)
        {
            if (m_mouthId < modelMaxNum[2] - 1)
            {
                m_mouthId++;
                if (roleGo != null && modelSet != null)
                {
                    // 延迟显示角色
                    DelayShowRole();

                    modelSet.AddPart("mouth", modelData[maleMouthStr[m_mouthId]]["model"]);
                }
            }
        }
        else if (m_sex == 1)
        {
            if (m_mouthId < modelMaxNum[5] - 1)
            {
                m_mouthId++;
                if (roleGo != null && modelSet != null)
                {
                    // 延迟显示角色
                    DelayShowRole();

                    modelSet.AddPart("mouth", modelData[femaleMouthStr[m_mouthId]]["model"]);
                }
            }
        }
    }
    //嘴型传值
    public void OnCut7()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (m_sex == 0)
        {
            if (m_mouthId > 0)
            {
                m_mouthId--;
                if (roleGo != null && modelSet != null)
                {
                    // 延迟显示角色
                    DelayShowRole();

                    modelSet.AddPart("mouth", modelData[maleMouthStr[m_mouthId]]["model"]);
                }
            }
        }
        else if (m_sex == 1)
        {
            if (m_mouthId > 0)
            {
                m_mouthId--;
                if (roleGo != null && modelSet != null)
                {
                    // 延迟显示角色
                    DelayShowRole();

                    modelSet.AddPart("mouth", modelData[femaleMouthStr[m_mouthId]]["model"]);
                }
            }
        }
    }

    /// <summary>
    /// Switching sex resets the preset to the first of that sex and all face indices to 0, then
    /// rebuilds and re-dresses the model; pressing the already active sex does nothing beyond the
    /// sound.
    /// </summary>
    public void OnMale()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (m_sex != 0)
        {
            m_sex = 0;
            sexGo[0].SetActive(true);
            sexGo[1].SetActive(false);
            m_roleId = 1001;
            // These zeros keep later steps and SendCreateMsg inside the new sex's arrays, though
            // the face actually shown comes from the default table in ChangeModelType.
            m_eyeId = 0;
            m_eyebrowId = 0;
            m_mouthId = 0;
            OnChangeModel();
            ChangeModelType();

        }
    }

    public void OnFeMale()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (m_sex != 1)
        {
            m_sex = 1;
            sexGo[0].SetActive(false);
            sexGo[1].SetActive(true);
            m_roleId = 2001;
            m_eyeId = 0;
            m_eyebrowId = 0;
            m_mouthId=0;
            OnChangeModel();
            ChangeModelType();
        }
    }
    public void OnRoleChoose(int _newId)
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        chooseCanvas.enabled = false;
        // Closing the chooser restores rotation even when the same preset is picked again, in
        // which case nothing else changes.
        isRotateState = true;
        if (m_roleId != _newId)
        {
            m_roleId = _newId;
            // Maps the preset to a 0-7 number: 1001 gives 0, 1004 gives 3, 2001 gives 4 and 2004
            // gives 7, the same formula SendCreateMsg uses.
            int presetIndex = 0;
            if (m_roleId > 2000)
            {
                presetIndex = m_roleId - 1997; 
            }
            else
            {
                presetIndex = m_roleId - 1001;
            }
            // Face indices follow the preset: presetIndex % 4 maps 1001-1004 and 2001-2004 alike to 0-3,
            // so each preset opens on its own eye, eyebrow and mouth entry.
            m_eyeId = (byte)(presetIndex % 4);
            m_eyebrowId = (byte)(presetIndex % 4);
            m_mouthId = (byte)(presetIndex % 4);
            OnChangeModel();
            ChangeModelType();
        }
    }

    public void SaveRole()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // An empty name stops here with a message box and sends nothing; any non-empty text,
        // including spaces only, goes on to SendCreateMsg.
        if (nameInput.text == string.Empty)
        {
            MsgTipUI.instance.ShowMsgBox(112);
            return;
        }
        else
        {
            SendCreateMsg();
        }
        
    }
    public void RandRole()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // Range with int bounds excludes the upper bound, so each face index is drawn from 0 to 3
        // independently of the row counts in modelMaxNum.
        int eyeR = UnityEngine.Random.Range(0, 4);
        int browR = UnityEngine.Random.Range(0, 4);
        int mouthR = UnityEngine.Random.Range(0, 4);
        m_eyeId = eyeR;
        m_eyebrowId = browR;
        m_mouthId = mouthR;
        if (m_sex == 0)
        {
            if (roleGo != null && modelSet != null)
            {
                // 延迟显示角色
                DelayShowRole();

                modelSet.AddPart("eye", modelData[maleEyeStr[m_eyeId]]["model"]);
                modelSet.AddPart("eyebrow", modelData[maleEyebrowStr[m_eyebrowId]]["model"]);
                modelSet.AddPart("mouth", modelData[maleMouthStr[m_mouthId]]["model"]);
            }
        }
        else if (m_sex == 1)
        {
            if (roleGo != null && modelSet != null)
            {
                // 延迟显示角色
                DelayShowRole();

                modelSet.AddPart("eye", modelData[femaleEyeStr[m_eyeId]]["model"]);
                modelSet.AddPart("eyebrow", modelData[femaleEyebrowStr[m_eyebrowId]]["model"]);
                modelSet.AddPart("mouth", modelData[femaleMouthStr[m_mouthId]]["model"]);
            }
        }
    }
    /// <summary>
    /// Opening the chooser both enables its canvas and freezes touch rotation until OnRoleChoose
    /// runs.
    /// </summary>
    public void OnShowRole()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        chooseCanvas.enabled = true;
        isRotateState = false;
        AudioControl.GetInstance().playWhichAudio(chooseCanvas.gameObject, "ui_button_push");
    }
    #endregion
    
    // 创建角色
    public void SendCreateMsg()
    {
        // Female presets are offset by 1997 so 2001-2004 become 4-7, after the male range 0-3 from
        // subtracting 1001; the cast to byte is safe for these eight ids.
        byte presetIndex = 0;
        if (m_roleId > 2000)
        {
            presetIndex = (byte)(m_roleId - 1997);
        }
        else
        {
            presetIndex = (byte)(m_roleId - 1001);
        }
        // The payload order is name string, preset byte, eyebrow, eye and mouth as Int32, then the
        // four rating bytes; BeginPack must come first and EndPack before Send.
        Msg msg_role = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGCreatePlayer);
        msg_role.BeginPack();
        msg_role.PackString(nameInput.text);
        msg_role.PackByte(presetIndex);

        int brow = 0;
        int eye = 0;
        int mouth = 0;
        if (m_sex == 0)
        {
            // The numeric id is the text after the first underscore in the row name; for example a
            // row named card_5 splits into card and 5 and packs the integer 5, so a name without
            // an underscore or with a non-numeric second part makes Parse fail.
            brow = int.Parse(maleEyebrowStr[m_eyebrowId].Split('_')[1]);
            eye = int.Parse(maleEyeStr[m_eyeId].Split('_')[1]);
            mouth = int.Parse(maleMouthStr[m_mouthId].Split('_')[1]);
        }
        else
        {
            brow = int.Parse(femaleEyebrowStr[m_eyebrowId].Split('_')[1]);
            eye = int.Parse(femaleEyeStr[m_eyeId].Split('_')[1]);
            mouth = int.Parse(femaleMouthStr[m_mouthId].Split('_')[1]);
        }
        msg_role.PackInt32(brow);
        msg_role.PackInt32(eye);
        msg_role.PackInt32(mouth);
        // Rating bytes are sent in array order, so the meaning of each position is shared with the
        // star groups in valueStar.
        msg_role.PackByte(m_value[0]);
        msg_role.PackByte(m_value[1]);
        msg_role.PackByte(m_value[2]);
        msg_role.PackByte(m_value[3]);
        msg_role.EndPack();
        msg_role.Send();
    }

    /// <summary>
    /// Leaves creation by loading the RoleChoose scene; nothing entered here is sent or kept.
    /// </summary>
    public void onReturn()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        SceneManager.LoadScene("RoleChoose");
    }

    public void onChoose1()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        m_value[0] = 4;
        m_value[1] = 2;
        m_value[2] = 2;
        m_value[3] = 2;
        // With values 4,2,2,2 the groups light 3, 1, 1 and 1 stars: indices 0-2, 3, 6 and 9.
        valueStar[0].SetActive(true);
        valueStar[1].SetActive(true);
        valueStar[2].SetActive(true);
        valueStar[3].SetActive(true);
        valueStar[4].SetActive(false);
        valueStar[5].SetActive(false);
        valueStar[6].SetActive(true);
        valueStar[7].SetActive(false);
        valueStar[8].SetActive(false);
        valueStar[9].SetActive(true);
        valueStar[10].SetActive(false);
        valueStar[11].SetActive(false);

        // Exactly one of the four choice highlights and one of the four intro objects is shown,
        // both matching this option's position.
        im_chooseShow[0].SetActive(true);
        im_chooseShow[1].SetActive(false);
        im_chooseShow[2].SetActive(false);
        im_chooseShow[3].SetActive(false);
        // Index j equal to 0 is the only intro object left active; the other onChoose methods use
        // 1, 2 and 3.
        for (int j = 0; j < 4; j++)
        {
            if (j == 0)
            {
                introGo[j].SetActive(true);
            }
            else
            {
                introGo[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Values 2,4,1,3 light 1, 3, 0 and 2 stars: index 0, indices 3-5, none, then 9 and 10.
    /// </summary>
    public void onChoose2()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        m_value[0] = 2;
        m_value[1] = 4;
        m_value[2] = 1;
        m_value[3] = 3;
        valueStar[0].SetActive(true);
        valueStar[1].SetActive(false);
        valueStar[2].SetActive(false);
        valueStar[3].SetActive(true);
        valueStar[4].SetActive(true);
        valueStar[5].SetActive(true);
        valueStar[6].SetActive(false);
        valueStar[7].SetActive(false);
        valueStar[8].SetActive(false);
        valueStar[9].SetActive(true);
        valueStar[10].SetActive(true);
        valueStar[11].SetActive(false);

        im_chooseShow[0].SetActive(false);
        im_chooseShow[1].SetActive(true);
        im_chooseShow[2].SetActive(false);
        im_chooseShow[3].SetActive(false);
        for (int j = 0; j < 4; j++)
        {
            if (j == 1)
            {
                introGo[j].SetActive(true);
            }
            else
            {
                introGo[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Values 3,2,4,1 light 2, 1, 3 and 0 stars: indices 0-1, 3, 6-8, and none in the last group.
    /// </summary>
    public void onChoose3()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        m_value[0] = 3;
        m_value[1] = 2;
        m_value[2] = 4;
        m_value[3] = 1;
        valueStar[0].SetActive(true);
        valueStar[1].SetActive(true);
        valueStar[2].SetActive(false);
        valueStar[3].SetActive(true);
        valueStar[4].SetActive(false);
        valueStar[5].SetActive(false);
        valueStar[6].SetActive(true);
        valueStar[7].SetActive(true);
        valueStar[8].SetActive(true);
        valueStar[9].SetActive(false);
        valueStar[10].SetActive(false);
        valueStar[11].SetActive(false);

        im_chooseShow[0].SetActive(false);
        im_chooseShow[1].SetActive(false);
        im_chooseShow[2].SetActive(true);
        im_chooseShow[3].SetActive(false);

        for (int j = 0; j < 4; j++)
        {
            if (j == 2)
            {
                introGo[j].SetActive(true);
            }
            else
            {
                introGo[j].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Values 4,1,1,4 light 3, 0, 0 and 3 stars: indices 0-2 and 9-11 only.
    /// </summary>
    public void onChoose4()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        m_value[0] = 4;
        m_value[1] = 1;
        m_value[2] = 1;
        m_value[3] = 4;
        valueStar[0].SetActive(true);
        valueStar[1].SetActive(true);
        valueStar[2].SetActive(true);
        valueStar[3].SetActive(false);
        valueStar[4].SetActive(false);
        valueStar[5].SetActive(false);
        valueStar[6].SetActive(false);
        valueStar[7].SetActive(false);
        valueStar[8].SetActive(false);
        valueStar[9].SetActive(true);
        valueStar[10].SetActive(true);
        valueStar[11].SetActive(true);

        im_chooseShow[0].SetActive(false);
        im_chooseShow[1].SetActive(false);
        im_chooseShow[2].SetActive(false);
        im_chooseShow[3].SetActive(true);
        for (int j = 0; j < 4; j++)
        {
            if (j == 3)
            {
                introGo[j].SetActive(true);
            }
            else
            {
                introGo[j].SetActive(false);
            }
        }
    }


    /// <summary>
    /// Only the first touch is read, and rotation is applied every frame that touch is inside the
    /// horizontal band.
    /// </summary>
    void Update()
    {
        // 触摸屏滑动旋转
        if (isRotateState == true && Input.touchCount > 0)
        {
            // The band is the middle third of the screen; Screen.width / 3 is integer division, so
            // on a 1000-pixel screen it runs from x above 333 to below 660.
            if (Input.GetTouch(0).position.x > Screen.width / 3 && Input.GetTouch(0).position.x < Screen.width * 0.66f)
            {
                // Rotation is about the Y axis by three degrees per pixel of horizontal movement,
                // negated; a 10-pixel drag to the right turns the model by -30 degrees.
                roleGo.transform.Rotate(new Vector3(0, -Input.GetTouch(0).deltaPosition.x * 3, 0));
            }
        }
    }

    // 更改了角色性别,需要生成新的角色模型
    private void OnChangeModel()
    {
        // Both branches replace the previous model, reset its transform and swap in the display
        // animator controller; they differ in prefab, modelId and controller name.
        if (m_sex == 0)
        {
            if (roleGo != null)
            {
                // DestroyImmediate removes the old model at once, so it is gone before the new
                // instance and its ModelSet are assigned.
                DestroyImmediate(roleGo);
            }

            roleGo = Instantiate(GameManager.GetInstance().maleModel[0]);
            roleGo.transform.position = Vector3.zero;
            roleGo.transform.localScale = Vector3.one;
            // Each new model starts at the origin, unit scale and turned -20 degrees about Y,
            // discarding any rotation the player applied to the previous one.
            roleGo.transform.localRotation = Quaternion.Euler(new Vector3(0, -20, 0));
            modelSet = roleGo.GetComponent<ModelSet>();
            modelSet.modelId = 12;
            Animator anim = roleGo.GetComponent<Animator>();
            RuntimeAnimatorController rac = anim.runtimeAnimatorController;
            // The controller is loaded from Resources only when the prefab lacks one or carries a
            // differently named one; if the load returns something else, the as cast leaves the
            // animator with no controller.
            if (rac == null || rac.name != "maleDisplay")
            {
                string str = "Controller/maleDisplay";
                UnityEngine.Object obj = Resources.Load(str);
                anim.runtimeAnimatorController = obj as RuntimeAnimatorController;
            }

            // 延迟显示角色
            DelayShowRole();
        }
        else
        {
            if (roleGo != null)
            {
                DestroyImmediate(roleGo);
            }

            roleGo = Instantiate(GameManager.GetInstance().femaleModel[0]);
            roleGo.transform.position = Vector3.zero;
            roleGo.transform.localScale = Vector3.one;
            roleGo.transform.localRotation = Quaternion.Euler(new Vector3(0, -20, 0));
            modelSet = roleGo.GetComponent<ModelSet>();
            modelSet.modelId = 11;
            Animator anim = roleGo.GetComponent<Animator>();
            RuntimeAnimatorController rac = anim.runtimeAnimatorController;
            if (rac == null || rac.name != "femaleDisplay")
            {
                string str = "Controller/femaleDisplay";
                UnityEngine.Object obj = Resources.Load(str);
                anim.runtimeAnimatorController = obj as RuntimeAnimatorController;
            }

            // 延迟显示角色
            DelayShowRole();
        }
    }

    // 更改角色类型，完整过程
    private void ChangeModelType()
    {
        // The default table is read on every call; its row key comes from MyTools.GetXmlHeadStr
        // for the current preset id.
        TableValue tableValue = XmlHelper.GetInstance().ReadFile("DataTable_Character_Default");
        string chatHeadName = MyTools.GetXmlHeadStr(m_roleId);

        // Column names are used exactly as the table spells them, including ete for the eye value.
        ChangeModelEye(tableValue[chatHeadName]["ete"]);
        ChangeModelEyeBrow(tableValue[chatHeadName]["eye_brow"]);
        ChangeModelMouth(tableValue[chatHeadName]["mouth"]);
        ChangeModelHair(tableValue[chatHeadName]["hair"]);
        ChangeModelCloth(tableValue[chatHeadName]["clothes"]);
        ChangeModelPants(tableValue[chatHeadName]["pants"]);
        ChangeModelShoes(tableValue[chatHeadName]["shoes"]);

        // Socks are added only for preset 2004 and removed for every other preset, so switching
        // away from 2004 clears them.
        if (m_roleId == 2004)
        {
            ChangeModelSocks(true);
        }
        else
        {
            ChangeModelSocks(false);
        }
    }

    //  改变模型眼睛
    private void ChangeModelEye(string _str)
    {
        // Face values are looked up in the modelling table under card_ plus the value, while hair,
        // clothes, pants and shoes use the clothes table with the same prefix.
        string strEye = "card_" + _str;
        string modelEye = modelData[strEye]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("eye", modelEye);
        }
    }

    //  改变模型眉毛
    private void ChangeModelEyeBrow(string _str)
    {
        string strEyeBrow = "card_" + _str;
        string modelEyeBrow = modelData[strEyeBrow]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("eyebrow", modelEyeBrow);
        }
    }

    //  改变模型嘴巴
    private void ChangeModelMouth(string _str)
    {
        string strMouth = "card_" + _str;
        string modelMouth = modelData[strMouth]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("mouth", modelMouth);
        }
    }

    //  改变模型发型
    private void ChangeModelHair(string _str)
    {
        string strHair = "card_" + _str;
        string modelHair = clothesData[strHair]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("hair", modelHair);
        }
    }

    //  改变模型上衣
    private void ChangeModelCloth(string _str)
    {
        string strCloth = "card_" + _str;
        string modelCloth = clothesData[strCloth]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("cloth", modelCloth);
        }
    }

    //  改变模型裤子
    private void ChangeModelPants(string _str)
    {
        // Null, empty or "0" means no pants, so the part is removed instead of looked up; the same
        // rule applies to both dress methods.
        if (_str == null || _str == string.Empty || _str == "0")
        {
            // 如果不穿裤子，那么去除裤子模型
            if (roleGo != null && modelSet != null)
            {
                modelSet.DeletePart("pants");
            }
        }
        else
        {
            string strPants = "card_" + _str;
            string modePants = clothesData[strPants]["model"];
            if (roleGo != null && modelSet != null)
            {
                modelSet.AddPart("pants", modePants);
            }
        }
    }

    //  改变模型鞋子
    private void ChangeModelShoes(string _str)
    {
        string strShoes = "card_" + _str;
        string modelShoes = clothesData[strShoes]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("shoes", modelShoes);
        }
    }

    //  改变模型袜子(话唠姐的袜子)
    private void ChangeModelSocks(bool isAdd)
    {
        // The socks model name is fixed here rather than read from a table.
        if (roleGo != null && modelSet != null)
        {
            if (isAdd)
            {
                modelSet.AddPart("socks", "female_shoes_004_1");
            }
            else
            {
                modelSet.DeletePart("socks");
            }
        }
    }

    //  改变模型裙子为单层
    private void ChangeModelDress1(string _str)
    {
        // Single-layer dress part, stored under dress1 and kept separate from the two-layer dress2
        // part.
        if (_str == null || _str == string.Empty || _str == "0")
        {
            // 如果不穿裙子，那么去除裙子（一层）模型
            if (roleGo != null && modelSet != null)
            {
                modelSet.DeletePart("dress1");
            }
        }
        else
        {
            string strDress1 = "card_" + _str;
            string modelDress1 = clothesData[strDress1]["model"];
            if (roleGo != null && modelSet != null)
            {
                modelSet.AddPart("dress1", modelDress1);
            }
        }
    }

    //  改变模型裙子为双层
    private void ChangeModelDress2(string _str)
    {
        // Two-layer dress part under dress2; removing or adding it does not touch dress1.
        if (_str == null || _str == string.Empty || _str == "0")
        {
            // 如果不穿裙子，那么去除裙子（两层）模型
            if (roleGo != null && modelSet != null)
            {
                modelSet.DeletePart("dress2");
            }
        }
        else
        {
            string strDress2 = "card_" + _str;
            string modelDress2 = clothesData[strDress2]["model"];
            if (roleGo != null && modelSet != null)
            {
                modelSet.AddPart("dress2", modelDress2);
            }
        }
    }

    // 输出提示
    private void ShowTipMsg(string str)
    {
        // Loads the tip prefab from Resources and creates a new instance each call, so repeated
        // calls stack separate tip objects.
        GameObject _tipMsg = Resources.Load("Prefabs/Effect/TipEffect", typeof(GameObject)) as GameObject;
        GameObject go = GameObject.Instantiate(_tipMsg);
        // 将对象放入到MainCanvas下
        go.transform.SetParent(GameObject.Find("MainCanvas").transform);
        go.transform.localPosition = new Vector3(-400, -170, 0);    // 本地坐标设置
        go.transform.localScale = Vector3.one;
        Text text = go.GetComponent<Text>();
        text.text = str;
    }

    private void DelayShowRole()
    {
        // Hides the model before the caller swaps a part; each call schedules its own
        // reactivation, so several rapid calls just queue several re-shows.
        roleGo.SetActive(false);
        // Invoke finds the method by name, so renaming DelayShowRoleEnd would stop the model from
        // ever reappearing; 0.025 seconds is the hide time.
        Invoke("DelayShowRoleEnd", 0.025f);
    }

    private void DelayShowRoleEnd()
    {
        // Runs after the Invoke delay and reactivates whatever roleGo refers to at that moment.
        roleGo.SetActive(true);
    }
}
