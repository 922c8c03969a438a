/*
 * Shows a turnable 3D preview of the role selected by StaticData.role_now, with two camera
 * layouts. ShowDressRole and ShowPrepareRole each enable and place the camera and set layerId.
 * Then OnChangeModel rebuilds the model from a male or female prefab, and ChangeModelType applies
 * every stored part. Each part id is made into a "card_<id>" key and looked up in the two tables
 * that Start loads, so Start must run before either Show method. The resulting resource name goes
 * to ModelSet.AddPart. Update turns the model with a one-finger drag inside the screen strip that
 * layerId selects, and the public ChangeRolePart overloads swap one part while the model is hidden
 * for a moment.
 */
using UnityEngine;
using LuaInterface;
using UnityEngine.UI;
public class RoleCamera : MonoBehaviour
{
    /// <summary>
    /// Turned on and moved by the two Show methods and turned off by HideRole; the model itself is
    /// left in place when the camera is hidden.
    /// </summary>
    public Camera roleCamera;                                   //相机

    private GameObject roleGo;                                  //人物
    private ModelSet modelSet;                                  //模型衣服
    private TableValue modelData;
    private TableValue clothesData;
    /// <summary>
    /// Stays 0 until a Show method runs, so Update rotates nothing before then; 1 and 2 each choose
    /// which screen strip accepts the drag.
    /// </summary>
    private int layerId = 0;                                   //层串
    /// <summary>
    /// Both tables are read once here and used by every part lookup, so a Show method called before
    /// Start would look up a table that is still null.
    /// </summary>
    void Start()
    {
        modelData = XmlHelper.GetInstance().ReadFile("DataTable_Character_Modelling");
        clothesData = XmlHelper.GetInstance().ReadFile("DataTable_Character_Clothes");
    }
    /// <summary>
    /// Only the first touch counts: each frame the model turns about y by -3 times that touch's
    /// horizontal delta in pixels, so a 10 px drag to the right turns it -30 degrees.
    /// </summary>
    void Update()
    {
        if (roleGo!=null)
        {
            // Layout 1 accepts touches strictly between 0 and a quarter of the screen width; with
            // a width of 1920 that is 0 < x < 480 (integer division).
            if (layerId==1)
            {
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).position.x > 0)
                    {
                        if (Input.GetTouch(0).position.x < Screen.width / 4)
                        {
                            roleGo.transform.Rotate(new Vector3(0, -Input.GetTouch(0).deltaPosition.x * 3, 0));
                        }
                    }
                }
            }
            else if(layerId==2)
            {
                // Layout 2 accepts the right half; with a width of 1920 that is 960 < x < 1920.
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).position.x > Screen.width / 2)
                    {
                        if (Input.GetTouch(0).position.x < Screen.width)
                        {
                            roleGo.transform.Rotate(new Vector3(0, -Input.GetTouch(0).deltaPosition.x * 3, 0));
                        }
                    }
                }
            }
        }
    }
    //////////////////////////////////////////////////////////
    // 功能：换装相机
    //////////////////////////////////////////////////////////
    public void ShowDressRole()
    {
        roleCamera.enabled = true;
        // The two layouts share y and z and differ only in x.
        roleCamera.transform.position = new Vector3(-2.09f, 0.52f, 8.59f);
        layerId = 1;
        // The model is rebuilt on every Show call, so any rotation from dragging is lost and it
        // starts again at -20 degrees of yaw.
        OnChangeModel();
    }
    //////////////////////////////////////////////////////////
    // 功能：成男相机
    //////////////////////////////////////////////////////////
    public void ShowPrepareRole()
    {
        roleCamera.enabled = true;
        roleCamera.transform.position = new Vector3(0.81f, 0.52f, 8.59f);
        layerId = 2;
        OnChangeModel();
    }
    public void HideRole()
    {
        roleCamera.enabled = false;
    }
    //////////////////////////////////////////////////////////
    // 功能：加载角色
    //////////////////////////////////////////////////////////
    private void OnChangeModel()
    {
        // role_now is 1-based, so its arrays are read at role_now - 1. A model id below 4 uses the
        // male prefab and ModelSet id 12; any other id uses the female prefab and id 11.
        if (StaticData.roles_modelId[StaticData.role_now - 1] < 4)
        {
            if (roleGo != null)
            {
                // The old preview is destroyed before the new one is created, so repeated Show
                // calls leave only one preview.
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
            // The display controller is loaded only when the prefab has none or has one with
            // another name. The cast uses "as", so an asset of another type leaves the controller
            // null.
            if (anicon == null || anicon.name != "maleDisplay")
            {
                //加载动画控制器
                string controllerUrl = "Controller/maleDisplay";
                Object obj = Resources.Load(controllerUrl);
                anim.runtimeAnimatorController = obj as RuntimeAnimatorController;
            }
            // Runs after modelSet has been set, because each part helper checks modelSet before
            // calling AddPart.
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
    public void ChangeModelType()
    {
        // Face parts come from the modelling table and clothing parts from the clothes table.
        // Pants and shoes each recompute socks: pants compares against the stored shoes id and
        // shoes against the stored pants id, so with consistent StaticData both reach the same
        // result. The two dress slots are applied last.
        string tempstr;

        // The id is formatted as text for the key; for example, eye id 5 gives "5", and the helper
        // looks up "card_5".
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
        // The lookup runs before the null check, so the key must exist in the table even when
        // there is no model. The row's "model" column is the resource name passed to AddPart.
        string res = modelData[tmpStr]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("eye", res);
        }
    }
    private void ChangeModelEyeBrow(string _str)
    {
        string tmpStr = "card_" + _str;
        string res = modelData[tmpStr]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("eyebrow", res);
        }
    }
    private void ChangeModelMouth(string _str)
    {
        string tmpStr = "card_" + _str;
        string res = modelData[tmpStr]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("mouth", res);
        }
    }

    private void ChangeModelHair(string _str)
    {
        string tmpStr = "card_" + _str;
        string res = clothesData[tmpStr]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("hair", res);
        }
    }

    private void ChangeModelCloth(string _str)
    {
        string tmpStr = "card_" + _str;
        string res = clothesData[tmpStr]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("cloth", res);
        }
    }
    private void ChangeModelPants(string _str)
    {
        // Null, empty or "0" removes the part instead of looking it up. Ids formatted from the
        // stored numbers can reach this branch only as "0".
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
            string res = clothesData[tmpStr]["model"];
            if (roleGo != null && modelSet != null)
            {
                modelSet.AddPart("pants", res);
            }
        }

        // Socks are added only when the stored shoes id is 28 and this pants id is not "18". For
        // example, shoes 28 with pants "5" adds socks, and pants "18" removes them.
        if (StaticData.roles_shoesId[StaticData.role_now - 1] == 28 && _str != "18")
        {
            ChangeModelSocks(true);
        }
        else
        {
            ChangeModelSocks(false);
        }
    }
    private void ChangeModelShoes(string _str)
    {
        string tmpStr = "card_" + _str;
        string res = clothesData[tmpStr]["model"];
        if (roleGo != null && modelSet != null)
        {
            modelSet.AddPart("shoes", res);
        }

        // The same socks rule, seen from the shoes side: here the stored pants id is compared with
        // 18.
        if (_str == "28" && StaticData.roles_pantsId[StaticData.role_now - 1] != 18)
        {
            ChangeModelSocks(true);
        }
        else
        {
            ChangeModelSocks(false);
        }
    }
    /// <summary>
    /// Adding always uses the one fixed resource name below; false removes the part. Neither does
    /// anything without a model.
    /// </summary>
    private void ChangeModelSocks(bool isAdd)
    {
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
    private void ChangeModelDress1(string _str)
    {
        // Same empty rule as pants: null, empty or "0" removes the dress part.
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
            string res = clothesData[tmpStr]["model"];
            if (roleGo != null && modelSet != null)
            {
                modelSet.AddPart("dress1", res);
            }
        }
    }
    private void ChangeModelDress2(string _str)
    {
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
            string res = clothesData[tmpStr]["model"];
            if (roleGo != null && modelSet != null)
            {
                modelSet.AddPart("dress2", res);
        }
        }
    }
    //////////////////////////////////////////////////////////
    // 功能：延迟显示role
    //////////////////////////////////////////////////////////
    private void DelayShowRole()
    {
        // There is no null check, so roleGo must already exist from a Show method. Invoke finds
        // DelayShowRoleEnd by name and turns the model back on 0.025 seconds later.
        roleGo.SetActive(false);
        Invoke("DelayShowRoleEnd", 0.025f);
    }
    private void DelayShowRoleEnd()
    {
        roleGo.SetActive(true);
    }
    /// <summary>
    /// Swaps one part while the model is hidden briefly. This overload leaves socks unchanged.
    /// </summary>
    public void ChangeRolePart(string part, string res)
    {
        DelayShowRole();
        modelSet.AddPart(part, res);
    }
    //////////////////////////////////////////////////////////
    // 功能：换装
    //////////////////////////////////////////////////////////
    public void ChangeRolePart(string part, string res, int _pantsId, int _shoesId)
    {
        DelayShowRole();
        modelSet.AddPart(part, res);


        if (_shoesId == 28 && _pantsId != 18)
        {
            ChangeModelSocks(true);
        }
        else
        {
            ChangeModelSocks(false);
        }
    }
}
