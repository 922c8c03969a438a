/*
 * Runs the ready-room screen: four player slots whose heads and ready marks are found by name in
 * Awake, a count of ready players and a 30-second countdown. Slot 0 belongs to the first entry of
 * StaticData.group1Gid and slots 1 to 3 to the three entries of group2Gid. ShowReadyMsg fills the
 * heads, UpdateNewMsg lights the marks, and OnSureReady sends a confirm message with an empty
 * body.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReadyUI : MonoBehaviour {
    private Canvas canvas;
    private Image[] im_heads;
    private GameObject[] im_ready;
    private Text T_readyNum,T_time;
    private bool isTimeState;
    private int readyNum;
    private int timeNum = 30;

    void Awake() {
        canvas = GetComponent<Canvas>();

        T_readyNum = transform.FindChild("T_ready2").GetComponent<Text>();
        T_time = transform.FindChild("T_time1").GetComponent<Text>();

        im_heads = new Image[4];
        im_ready = new GameObject[4];
        // Children must be named im_msg1 to im_msg4, each with an im_head and an im_ready child,
        // and all of them start hidden.
        for(int i = 0; i < 4; i++) {
            string cName = "im_msg" + (i + 1);
            im_heads[i] = transform.FindChild(cName).FindChild("im_head").GetComponent<Image>();
            im_ready[i] = transform.FindChild(cName).FindChild("im_ready").gameObject;

            //初始化
            im_heads[i].gameObject.SetActive(false);
            im_ready[i].SetActive(false);
        }
    }
    void Start() {
    }
    //show ui
    public void ShowUI() {
        canvas.enabled = true;
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_start");

        for (int i = 0; i < 4; i++) {
            im_ready[i].SetActive(false);
        }
        readyNum = 0;
        T_readyNum.text = readyNum.ToString();

        // The countdown starts only when it is not already running, so showing the screen again
        // mid-count keeps the time left; ready marks and the count are reset on every show.
        if (!isTimeState) {
            isTimeState = true;
            timeNum = 30;
            T_time.text = timeNum.ToString();
            InvokeRepeating("TimePerSec", 1f, 1f);
        }
    }
    //xxx s 
    private void TimePerSec() {
        timeNum--;
        if (timeNum <= 0) {
            CancelInvoke("TimePerSec");
            isTimeState = false;
            timeNum = 0;
        }
        // The text is set after clamping, so the last tick shows 0.
        T_time.text = timeNum.ToString();
    }
    //hide ui
    public void HideUI() {
        canvas.enabled = false;
        if (isTimeState) {
            isTimeState = false;
            CancelInvoke("TimePerSec");
            timeNum = 30;
            T_time.text = timeNum.ToString();
        }
    }

    public void UpdateNewMsg(long _gid) {
        bool changeReadyNum =false;
        // Example: a gid equal to group2Gid[1] lights mark 2 and raises the count, while the same
        // gid arriving again finds that mark on and changes nothing; the count stops at 4.
        if (_gid == StaticData.group1Gid[0]) {
            if (!im_ready[0].activeSelf) {
                changeReadyNum = true;
                im_ready[0].SetActive(true);
            }
        } else {
            for(int i = 0; i < 3; i++) {
                if (_gid == StaticData.group2Gid[i]) {
                    if (!im_ready[i+1].activeSelf) {
                        changeReadyNum = true;
                        im_ready[i + 1].SetActive(true);
                        break;
                    }
                }
            }
        }

        if (changeReadyNum) {
            readyNum++;
            if (readyNum >= 4) { readyNum = 4; }
            T_readyNum.text = readyNum.ToString();
        }
    }
    //start ready
    public void ShowReadyMsg() {
        im_heads[0].gameObject.SetActive(true);
        string path = string.Empty;
        path = "pic/HeadPic/im_head" + StaticData.group1Mid[0];
        im_heads[0].sprite = MyTools.LoadSprite(path);

        for(int i = 1; i < 4; i++) {
            // A zero gid leaves that slot's head hidden, as Awake set it.
            if (StaticData.group2Gid[i - 1] != 0) {
                im_heads[i].gameObject.SetActive(true);
                path = "pic/HeadPic/im_head" + StaticData.group2Mid[i-1];
                im_heads[i].sprite = MyTools.LoadSprite(path);
            }
        }
    }
    /// <summary>
    /// when ready ok
    /// </summary>
    public void OnSureReady() {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        
        // Uses the same message type as the weapon confirm in PrepareUI but sends it with no
        // payload.
        Msg reg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGConfirm);
        reg.BeginPack();
        reg.EndPack();
        reg.Send();
    }
}
