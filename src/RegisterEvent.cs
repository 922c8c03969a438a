/*
 * Connects the login screen to the Android activity through AndroidJavaObject calls. Awake turns
 * off Unity's debug logger and caches the current activity in the static jo, which RegisterEvent1
 * also calls into, so this Awake must run before those calls. login stores the user id, notifies
 * LoginUI and starts the network login.
 */
using UnityEngine;

public class RegisterEvent : MonoBehaviour
{
    public static string SpecialGoodsName = "钻石";
    public static string SpecialGoodsAmount = "30";
    public static string SpecialGoodsKey = "YOUR_GOODS_KEY";
    public static bool isRegister = false;
    public static bool isShelter = false; 

    public static AndroidJavaClass jc;
    public static AndroidJavaObject jo;
	public static string sdkUserID = " ";
	public static string sdkToken = " ";

    void Awake()
    {
        Debug.logger.logEnabled = false;
        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
    }
    
    void Start ()
    {
    }

    public static void shelterOFF()
    {
    }

    // Update is called once per frame
    void Update ()
    {
        //如果登录成功未进入的话 显示登录界面
        if (RegisterEvent.isRegister == false)
        {
            this.gameObject.SetActive(true);
        }
        else
        {
            // Once the object is inactive its Update stops running, so it will not show itself
            // again if isRegister later turns false.
            this.gameObject.SetActive(false);
        }
    }



    public void login(string userId)
    {
        StaticData.deviceUID = userId;
        //登录按钮消失
        GameObject.Find("MainCanvas").GetComponent<LoginUI>().TouchScreen();
        NetManager.GetInstance().OnLogin();
    }

    public void RegisterClickEvent()
    {
        jo.Call("loginEvent");
    }

    public void MobleClickEvent()
    {
        jo.Call("MobleEvent");
    }

    public void SpecialClickEvent()
    {
        jo.Call("PayEvent", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
    }
}
