/*
 * Drives the login screen. Start restores saved weapon and card choices and the audio settings
 * from PlayerPrefs, then starts background music. TouchScreen runs onLogin, and when
 * StaticData.isFirstLogin is false it moves straight on with EnterNext(1). onYes and onNo answer a
 * prompt shown through TipPanel by sending network messages. isWaiting blocks repeated touches
 * once a login is under way.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginUI : MonoBehaviour {

    public GameObject TipPanel;


    private bool isWaiting = false;
	// Use this for initialization

    //#region StaticData

    void Start() 
    {
        StaticData.nowSceneId = 0;
        LoginManager.GetInstance();

        //#region 读取上次战斗的角色武器装备配置
        for (int i = 0; i < StaticData.MAX_ROLE_NUM; i++)
        {
            // Each key is the prefix plus the role index, so role 0 reads "wpnC10"; a missing key
            // gives 0.
            StaticData.roles_wpnChoose1[i] = PlayerPrefs.GetInt("wpnC1" + i, 0);
            StaticData.roles_wpnChoose2[i] = PlayerPrefs.GetInt("wpnC2" + i, 0);
            //#region 读取生化卡片配置
            StaticData.AdviceCardId[i] = PlayerPrefs.GetInt("AdviceCardId" + i, 0);
            //#endregion
        }
        //#endregion
        StaticData.GameOpnMode = (byte)PlayerPrefs.GetInt("opnMode", 1);

        // A stored 0 means on, so missing keys leave music and sound enabled.
        int musicState = PlayerPrefs.GetInt("musicState", 0);
        int soundState = PlayerPrefs.GetInt("soundState", 0);

        if(musicState == 0)
        {
            StaticData.isMusicOn = true;
        }
        else
        {
            StaticData.isMusicOn = false;
        }
        if(soundState == 0)
        {
            StaticData.isSoundOn = true;
        }
        else
        {
            StaticData.isSoundOn = false;
        }

        AudioControl.GetInstance().playBGMAudio();
    }

   // #endregion

    //#region function

    public void showTip()
    {
        TipPanel.SetActive(true);
    }
    public void hideTip()
    {
        TipPanel.SetActive(false);
    }

    //#endregion

    //#region UI处理



    public void TouchScreen()
    {
        // Once isWaiting is set, later touches do nothing.
        if (isWaiting)
        {
            return;
        }
        onLogin();
        if (StaticData.isFirstLogin)
        {
            // On a first login the screen stays here with isInGame false.
            LoginManager.GetInstance().isInGame = false;
        }
        else
        {
            isWaiting = true;
            LoginManager.GetInstance().isInGame = true;
            LoginManager.GetInstance().EnterNext(1);
        }
    }

    public void onYes()
    {
        // Packs the player name and a zero byte between BeginPack and EndPack before sending.
        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGEnterScene);
        msg.BeginPack();
        msg.PackString(StaticData.PlayerName);
        msg.PackByte(0);
        msg.EndPack();
        msg.Send();
    }
    public void onNo()
    {
        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGContinuGame);
        msg.BeginPack();
        msg.PackByte(0);
        msg.EndPack();
        msg.Send();

        // Closes the prompt before moving to the next step.
        hideTip();
        LoginManager.GetInstance().isInGame = true;
        LoginManager.GetInstance().EnterNext(1);
    }

    public void onReConnect()
    {
        onLogin();
    }

    public void onLogin()
    {
        isWaiting = true;
        // Needs an object named "im_tip" in the scene; its effect is turned off before NetManager
        // starts the login.
        TipEffect tipEffect = GameObject.Find("im_tip").GetComponent<TipEffect>();
        if (tipEffect != null)
            tipEffect.setState(false);
        NetManager.GetInstance().OnLogin();
    }

    //#endregion

}
