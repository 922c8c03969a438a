/*
 * Runs the settings panel. ShowUI enables its Canvas and sets each toggle's images from
 * StaticData. The button handlers flip a StaticData flag, save it to PlayerPrefs, swap the images
 * and notify AudioControl or GameManager. Each handler plays the button sound first and changes
 * nothing when the setting already has the requested value. OnExitGame either leaves the tutorial
 * for the main scene through the loading scene and reports this to the server, or opens a choice
 * box.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SettingUI : MonoBehaviour {

    /// <summary>
    /// The Canvas on this object; hiding the panel disables only the Canvas, so the object and its
    /// scripts stay active.
    /// </summary>
    private Canvas setCanvas;

    public GameObject im_soundOn;
    public GameObject im_soundOff;

    public GameObject im_musicOn;
    public GameObject im_musicOff;

    public GameObject im_opnMode1;
    public GameObject im_opnMode2;

    private void Awake() {
        setCanvas = GetComponent<Canvas>();
    }

    /*退出*/
    public void OnExitGame() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // In the tutorial, exiting skips the choice box.
        if (StaticData.isGuidance) {
            StaticData.isGuidance = false;
            GameManager.GetInstance().ClearAll();
            // The load target is written to static fields before LoadScene, so the values survive
            // into LoadingScene.
            StaticData.loadType = 0;
            StaticData.loadSceneName = "MainScene";
            SceneManager.LoadScene("LoadingScene");

            // The guide message is packed and sent after the scene load is requested; LoadScene
            // finishes the switch in a later frame, so this code still runs.
            Msg msg0 = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGGuide);
            msg0.BeginPack();
            msg0.PackByte(1);
            msg0.EndPack();
            msg0.Send();
        } else {
            // Outside the tutorial nothing is torn down here; MsgTipUI shows choice box 104
            // instead.
            MsgTipUI.instance.ShowChooseBox(104);
        }
    }

    public void ShowUI() {
        setCanvas.enabled = true;
        // The images work opposite to their names: the On image shows while the setting is off and
        // the Off image while it is on, e.g. with music on, im_musicOff is visible.
        im_musicOn.SetActive(!StaticData.isMusicOn);
        im_musicOff.SetActive(StaticData.isMusicOn);

        im_soundOn.SetActive(!StaticData.isSoundOn);
        im_soundOff.SetActive(StaticData.isSoundOn);

        // GameOpnMode 0 shows im_opnMode1, and any other value shows im_opnMode2.
        if (StaticData.GameOpnMode == 0) {
            im_opnMode1.SetActive(true);
            im_opnMode2.SetActive(false);
        }else {
            im_opnMode1.SetActive(false);
            im_opnMode2.SetActive(true);
        }
    }

    //关闭设置界面
    public void OnSettingClose() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        setCanvas.enabled = false;
    }

    //打开声音
    public void OnSoundOn() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (!StaticData.isSoundOn) {
            StaticData.isSoundOn = true;
            // The stored values are inverted: 0 means on and 1 means off, for both soundState and
            // musicState.
            PlayerPrefs.SetInt("soundState", 0);
            im_soundOn.SetActive(!StaticData.isSoundOn);
            im_soundOff.SetActive(StaticData.isSoundOn);
        }
    }

    //关闭声音
    public void OnSoundOff() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (StaticData.isSoundOn) {
            StaticData.isSoundOn = false;
            PlayerPrefs.SetInt("soundState", 1);
            im_soundOn.SetActive(!StaticData.isSoundOn);
            im_soundOff.SetActive(StaticData.isSoundOn);
        }
    }

    //打开音乐
    public void OnMusicOn() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (!StaticData.isMusicOn) {
            StaticData.isMusicOn = true;
            PlayerPrefs.SetInt("musicState", 0);

            im_musicOn.SetActive(!StaticData.isMusicOn);
            im_musicOff.SetActive(StaticData.isMusicOn);
            // Turning music on also starts the background music right away, and turning it off
            // stops audio through stopWhichAudio.
            AudioControl.GetInstance().playBGMAudio();
        }
    }

    //关闭音乐
    public void OnMusicOff() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        if (StaticData.isMusicOn) {
            StaticData.isMusicOn = false;
            PlayerPrefs.SetInt("musicState", 1);

            im_musicOn.SetActive(!StaticData.isMusicOn);
            im_musicOff.SetActive(StaticData.isMusicOn);
            AudioControl.GetInstance().stopWhichAudio();
        }
    }

    //自动攻击
    public void OnopnMode1() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // Selecting mode 1 shows im_opnMode2, matching ShowUI; GameManager.ChangeOpnMode is called
        // only when the mode actually changes.
        if(StaticData.GameOpnMode != 1) {
            StaticData.GameOpnMode = 1;
            PlayerPrefs.SetInt("opnMode", 1);

            im_opnMode1.SetActive(false);
            im_opnMode2.SetActive(true);
            GameManager.GetInstance().ChangeOpnMode(); 
        }
    }

    //点击攻击
    public void OnopnMode2() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // This mirrors OnopnMode1 for mode 0, showing im_opnMode1.
        if(StaticData.GameOpnMode != 0) {
            StaticData.GameOpnMode = 0;
            PlayerPrefs.SetInt("opnMode", 0);

            im_opnMode1.SetActive(true);
            im_opnMode2.SetActive(false);
            GameManager.GetInstance().ChangeOpnMode();  
        }
    }
}
