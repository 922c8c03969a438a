/*
 * Runs the tutorial scene as a script of numbered steps. Button handlers and gameplay callbacks
 * read step counters (btn_nextCkickNum, btnUIClickNum, btn_move_imageCkickNum,
 * btn_rotate_imageCkickNum, jumpNum), show the matching help row from the
 * "DataTable_System_GameHelp" table, toggle the guide overlays and then set the counter for the
 * next step. Start picks one of two paths: startSet for the move, dodge and attack lessons, or
 * statSet_fight for a fight practice in which pickups drop in five strips and AI enemies spawn
 * every five seconds until ten kills. CancelInvoke is used at the end of phases, and it stops
 * every repeating invoke on this component at once (computeFire, aiMoveGo, creatPwore1).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;


// 新手引导特殊场景
public class GuidanceControl : MonoBehaviour
{


    /// <summary>
    /// Static instance that Awake sets to this component. GetInstance returns it, so handlers in
    /// this class that go through GetInstance reach the same live scene object.
    /// </summary>
    private static GuidanceControl GC = null;
    /// <summary>
    /// The ring under the player. cricleLength scales it so that its size matches the player's
    /// attack reach, and the setup steps move it to the player's position.
    /// </summary>
    public GameObject cricle;                             //脚下光圈

    /// <summary>
    /// 文本的剧情转换值，目前设为：开始游戏 — 左虚拟摇杆操作 — 闪避子弹攻击 — 击败公友军 — 进入PK模式战斗 — 右虚拟游戏开始s
    /// </summary>
    private int btn_nextCkickNum = 0;    //剧情步骤
    /// <summary>
    /// Selects the branch in btnUIClickEvent: 1 is the fire-button hint, 2 opens the settings
    /// canvas and 3 finishes the setup. It is set by btn_nextClickEvent cases 4 and 5 and by
    /// btnUIClickEvent case 2.
    /// </summary>
    private int btnUIClickNum = 0;       //开始及临时游戏按钮
    /// <summary>
    /// Selects the branch in btn_move_imageClockEvent. It is 1 for the first walk lesson (set in
    /// startSet) and 2 once start_dodge has run.
    /// </summary>
    private int btn_move_imageCkickNum = 0;  //摇杆操作按钮   
    /// <summary>
    /// Stays 0, so btn_rotate_imageClockEvent ignores presses, until SetDoneEvent sets it to 1.
    /// </summary>
    private int btn_rotate_imageCkickNum = 0;  //摇杆操作按钮   

    /// <summary>
    /// Starts at 3. defeated_dodge sets it to 0, and that is the only place in this class that
    /// changes it.
    /// </summary>
    public int TriggerSafeNum = 3;     //触发动态改变编队信息地点（显示层）（防止气泡冲突问题）
    public int TriggerEnemyNum = 0;  //触发动态改变编队信息地点（预留设置层）（防止气泡冲突问题）

    /// <summary>
    /// Scene references assigned in the Inspector. Several of them (shade, btnUI, hand_kill,
    /// show_text_image_all and its children) are moved between canvases by later steps, so their
    /// parent at any moment depends on how far the script has run.
    /// </summary>
    public GameObject Guidance_UI;          //游戏开始界面
    public GameObject shade;                //透明图
    public Text show_text_image;            //对话内容
    public GameObject show_text_image_kuang;    //对话框
    public GameObject show_text_image_all;      //对话容器
    public GameObject show_text_image_npc;      //npc底下的三角部分
    public GameObject btn_next;             //白色背景按钮（剧情继续）
    public GameObject btnUI;                //剧情临时游戏背景按钮
    public GameObject move_image;           //操作透明图
    public GameObject move_btn;             //操作按钮
    public GameObject rotate_btn_image;           //操作按钮
    public GameObject rotate_btn;           //操作按钮
    public GameObject fire_btn;             //操作按钮
    public GameObject btn_setting;          //编队按钮指向
    public GameObject SettingCanvas;         //编队界面
    public GameObject HighScore;            //动态击杀指示
    public GameObject hand_kill;            //击杀说明
    /// <summary>
    /// Raised by kill_numChange. The tenth kill ends the fight practice. The value is cast to byte
    /// when it is passed to ShowSingleEndLayer.
    /// </summary>
    public int kill_num;                   //击杀数
    public byte dead_num;

    /// <summary>
    /// 角色预设
    /// </summary>
    public GameObject player;                  //玩家
    public GameObject toMove;                  //走到地点
    public GameObject movePoint;               //走到地点提示
    /// <summary>
    /// Created lazily by btn_nextClickEvent case 1 when it is null. A retry after defeated_dodge
    /// therefore reuses the same enemy instead of spawning another one.
    /// </summary>
    public GameObject computer;                //电脑
    public GameObject firstFire;               //电脑位置提示
    public GameObject safe;                    //进入安全区提示

    /// <summary>
    /// In fight mode the player is added first. aiMoveGo spawns only while Count is below 5, so at
    /// most four AI are added before the cap is reached, and this class only ever adds to the list.
    /// </summary>
    public List<GameObject> ai_all = new List<GameObject>();   //ai集合
    /// <summary>
    /// Used both as the AI's Gid and as its GameObject name. aiMoveGo increments it on every tick,
    /// including ticks that spawn nothing, so the ids are not always consecutive.
    /// </summary>
    private long ai_id = 1;                                      //ai唯一id 
    public int[] propId;                            //道具id
    public int propNum = 200;                       //随机道具数量>0
    /// <summary>
    /// Next free pickup id. With propNum 200, creatPwore uses ids 200–399 and then moves this to
    /// 400. Each creatPwore1 tick then takes five more ids, for example 400–404 and then 405–409.
    /// </summary>
    private int propIDChange = 200;
    /// <summary>
    /// Filled in Awake by cardIdList_all. cardId draws from it when aiMoveGo gives cards to a new
    /// AI.
    /// </summary>
    public List<int> cardIdList = new List<int>();
    private NavMeshAgent NMA;                  //脚底寻路AI
    //flag
    public bool isTouchLeft1 = false;
    //flag1
    public bool isTouchLeft2 = true;
    /// <summary>
    /// Progress flags. isDodgeDone, isAttack1Done and isAttack2Done gate btn_nextClickEvent cases
    /// 3, 5 and 6. isSetDone gates the rotate step, isCardDone gates hand_killClickEvent, and
    /// isDeadDone separates the first death from later ones.
    /// </summary>
    public bool isMoveDone;
    public bool isDodgeBegin = false;
    public bool isDodgeDefeated = false;
    public bool isDodgeDone = false;
    public bool isAttack1Done = false;
    public bool isDanzhou = false;
    public bool isSetDone = false;
    public bool isAttack2Done = false;
    public bool isWpnDone = false;
    public bool isCardDone = false;
    public bool isKillnumDone = false;
    public bool isDeadDone = false;

    //选取武器ID
    private int[] wpnId = {
                               2001, 3001, 4001, 5001
                          };

    /// <summary>
    /// Rows are looked up by the key from MyTools.GetXmlHeadStr. show_text_Change reads the
    /// "context" and "class" columns.
    /// </summary>
    private TableValue msgData;              // 配置文件数据
    /// <summary>
    /// Stage counter for jump_btnClickEvent, 0 to 4. Each press finishes the current lesson and
    /// moves to the next stage.
    /// </summary>
    private int jumpNum;



    /// <summary>
    /// Returns the instance stored in GC. After Awake, that is this scene component.
    /// </summary>
    public static GuidanceControl GetInstance()
    {
        if(GC == null)
        {
            GC = new GuidanceControl();
        }
        return GC;
    }


    private void Awake()
    {
        // Assigned in Awake so that GetInstance already returns this component when Start and the
        // first click handlers run.
        GC = this;
        StaticData.GameOpnMode = 1;//自动火炮开启
        // The card list must exist before aiMoveGo calls cardId.
        cardIdList_all();
        // LoadFile has to run before ReadFile. msgData must be filled before Start calls
        // show_text_Change.
        XmlHelper.GetInstance().LoadFile("DataTable_System_GameHelp");// 读取配置信息
        msgData = XmlHelper.GetInstance().ReadFile("DataTable_System_GameHelp");
        // When isWhichUWP is false, the on-screen controls are shrunk to zero scale. Later
        // SetActive calls then leave them invisible, and btn_nextClickEvent case 4 and end_attack1
        // also branch on this value to skip the fire-button and settings lessons.
        if (StaticData.isWhichUWP == false)
        {
            move_btn.transform.localScale = Vector3.zero;
            move_image.transform.localScale = Vector3.zero;
            rotate_btn_image.transform.localScale = Vector3.zero;
            rotate_btn.transform.localScale = Vector3.zero;
            fire_btn.transform.localScale = Vector3.zero;
        }
    }

    // Use this for initialization
    void Start()
    {
        // isFight chooses the path: true runs the fight practice with a type 3 player, false runs
        // the tutorial with a type 1 player. Both spawn the player at (20, 20).
        if (StaticData.isFight)
        {
            // role_now is used 1-based here, so role_now - 1 indexes the role arrays.
            creatPlayer(3, StaticData.PlayerGid, StaticData.roles_name[StaticData.role_now - 1], 0, new Vector2(20, 20), 0);
            // The player is found by its default clone name and renamed at once. That way the
            // later Find("npc(Clone)") calls for the computer and the AI pick up the newer object
            // and not the player.
            player = GameObject.Find("npc(Clone)");
            player.name = "Self";
            ai_all.Add(player);
            statSet_fight();

        }
        else
        {


            creatPlayer(1, StaticData.PlayerGid, StaticData.roles_name[StaticData.role_now - 1], 0, new Vector2(20, 20), 0);
            player = GameObject.Find("npc(Clone)");
            player.name = "Self";
            startSet();
        }

    }
    /// <summary>
    /// Size equals twice NpcValue.m_AttackLength on all three axes. For example, an attack length
    /// of 3 gives a scale of (6, 6, 6). Nothing happens when player is null.
    /// </summary>
    public void cricleLength()
    {
        if (player != null)
        {
            float width = player.GetComponent<NpcValue>().m_AttackLength * 2;
            cricle.transform.localScale = new Vector3(width, width, width);
        }
    }
    private void cricleScale()
    {
    }

    //开始设置
    private void startSet()
    {
        // Shows the start panel over the first help text (row 1). The player's NpcControl is
        // disabled until the first joystick step turns it back on.
        Guidance_UI.SetActive(true);
        show_text_image_all.SetActive(true);
        player.GetComponent<NpcControl>().enabled = false;
        show_text_Change(1);
        show_text_ChangeNPC(1);
        btn_move_imageCkickNum = 1;
        // Step 9 sends the white continue button to the joystick step, but only while isTouchLeft1
        // is false and isTouchLeft2 is true.
        btn_nextCkickNum = 9;
        //场景
        shade.SetActive(false);
        btn_next.SetActive(true);
        move_btn.SetActive(true);
        fire_btn.SetActive(false);
        rotate_btn.SetActive(false);
        rotate_btn_image.SetActive(false);
        btn_setting.SetActive(false);
        HighScore.SetActive(false);
        hand_kill.SetActive(false);
        firstFire.SetActive(false);
        move_image.SetActive(true);
        // Plays the "isMove" hint animation on the joystick overlay.
        move_image.GetComponentInChildren<Animator>().SetTrigger("isMove");
        btn_move_imageCkickNum = 1;
        StaticData.nowSceneId = 2;
        StaticData.GameChooseMode = 0;
        cricle.SetActive(false);

    }
    //战斗教学设置
    private void statSet_fight()
    {
        // Hides the start panel, shows help row 19, and sets GameOnline false and isFight and
        // isGuidance true for the offline practice.
        Guidance_UI.SetActive(false);
        show_text_image_all.SetActive(true);
        shade.SetActive(true);
        btn_next.SetActive(false);
        move_image.SetActive(false);
        rotate_btn_image.SetActive(false);
        movePoint.SetActive(false);
        firstFire.SetActive(false);
        safe.SetActive(false);
        show_text_Change(19);
        show_text_ChangeNPC(1);
        hand_kill.SetActive(false);
        HighScore.SetActive(false);
        StaticData.GameOnline = false;
        StaticData.isFight = true;
        StaticData.isGuidance = true;
        // Places the first batch of pickups, and five seconds later starts the once-a-second
        // creatPwore1 drops.
        creatPwore();
        GameManager.GetInstance().GetWpnChoose(1001, 2001, 3001, 4001);
        cricle.SetActive(true);
        if (player != null)
        {
            // Puts the ring on the player's position and resizes it to the player's attack reach.
            cricle.transform.position = player.transform.localPosition;
            cricleLength();
        }
    }

    // 根据当前的教学位置切换剧情
    public void show_text_Change(int _id)
    {
        // Turns the numeric step into a table key and shows its "context" text. A "class" of "1"
        // makes the pointer and dialog frame opaque white and shows the pointer. A "class" of "2"
        // makes both transparent and hides the pointer. Any other value keeps the previous look.
        string id = MyTools.GetXmlHeadStr(_id);
        show_text_image.text = msgData[id]["context"];
        string _npcType = msgData[id]["class"];

        if (_npcType == "1")
        {
            show_text_image_npc.GetComponent<Image>().color = Vector4.one;
            show_text_image_npc.SetActive(true);
            show_text_image_kuang.GetComponent<Image>().color = Vector4.one;
        }
        if (_npcType == "2")
        {
            show_text_image_npc.GetComponent<Image>().color = Vector4.zero;
            show_text_image_npc.SetActive(false);
            show_text_image_kuang.GetComponent<Image>().color = Vector4.zero;
        }


    }


    public void show_text_ChangeNPC(int WhichOne)
    {

        // Puts the three dialog parts back under their home containers first, because other steps
        // move them onto other canvases. Passing false keeps the local values, so the positions
        // below are relative to show_text_image_all.
        show_text_image_npc.transform.SetParent(show_text_image_all.transform, false);
        show_text_image_kuang.transform.SetParent(show_text_image_all.transform, false);
        show_text_image.transform.SetParent(show_text_image_kuang.transform, false);
        // Layout presets. 1 puts the pointer on the right. 0 puts it near the centre. -1 and -2
        // put it on the left and mirror it (x scale -1), and -2 also lifts the frame to y 200. -3
        // only makes the pointer and frame transparent. -4 is the death layout.
        if (WhichOne == 1)
        {
            show_text_image_npc.transform.localPosition = new Vector3(353f, 0f, 0f);
            show_text_image_npc.transform.localScale = Vector3.one;
            show_text_image_kuang.transform.localPosition = new Vector3(120f, -230f, 0f);
        }
        else if (WhichOne == 0)
        {
            show_text_image_npc.transform.localPosition = new Vector3(-63f, 0f, 0f);//新手引导
            show_text_image_npc.transform.localScale = Vector3.one;
            show_text_image_kuang.transform.localPosition = new Vector3(-5f, -230f, 0f);
        }
        else if (WhichOne == -1)
        {
            show_text_image_npc.transform.localPosition = new Vector3(-362f, 0f, 0f);
            show_text_image_npc.transform.localScale = new Vector3(-1, 1, 1);
            show_text_image_kuang.transform.localPosition = new Vector3(-60f, -230f, 0f);
        }
        else if (WhichOne == -2)
        {
            show_text_image_npc.transform.localPosition = new Vector3(-362f, 0f, 0f);
            show_text_image_npc.transform.localScale = new Vector3(-1, 1, 1);
            show_text_image_kuang.transform.localPosition = new Vector3(150f, 200f, 0f);

        }
        else if (WhichOne == -3)
        {
            // Only the colours change here, and the positions stay as they were. The next
            // show_text_Change with class "1" makes them visible again.
            show_text_image_npc.GetComponent<Image>().color = Vector4.zero;
            show_text_image_kuang.GetComponent<Image>().color = Vector4.zero;
        }
        else if (WhichOne == -4)//死亡
        {
            show_text_image_npc.transform.localPosition = new Vector3(-362f, 0f, 0f);
            show_text_image_npc.transform.localScale = new Vector3(-1, 1, 1);
            show_text_image_kuang.transform.localPosition = new Vector3(50f, -230f, 0f);
            // SetParent with one argument keeps the world position, so the pointer stays where
            // this branch put it on screen while it moves under the relive layer.
            show_text_image_npc.transform.SetParent(GameObject.Find("EndCanvas").transform.FindChild("ReliveLayer/Image"));
        }

    }
    //开始引导
    public void GuidanceStart()
    {
        // Only closes the start panel. The first help text and joystick hint from startSet are
        // already showing underneath.
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");//按钮音效
        Guidance_UI.SetActive(false);
    }
    //跳过引导
    public void GuidanceSkip()
    {
        // Leaves the tutorial. It clears the manager's objects, sets the loading scene's target to
        // MainScene, loads LoadingScene, and sends a RoomEndExit message packed with a single byte
        // 1.
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");//按钮音效
        StaticData.isGuidance = false;
        GameManager.GetInstance().ClearAll();
        StaticData.loadType = 0;
        StaticData.loadSceneName = "MainScene";
        SceneManager.LoadScene("LoadingScene");
        Msg skipMsg = SendMsgMng.Get().GetMsg((int)MsgConst.MsgIdType.RoomEndExit);
        skipMsg.BeginPack();
        skipMsg.PackByte(1);
        skipMsg.EndPack();
        skipMsg.Send();
    }
    //跳跃
    public void jump_btnClickEvent(GameObject jump_btn)
    {
        // Skip button. Each stage calls the same finishing method that the normal lesson would
        // reach, then moves jumpNum on. Stage 4 leaves jumpNum at 4, so every later press repeats
        // that ending.
        switch (jumpNum)
        {
            case 0:
                // moveDone only acts when isTouchLeft1 is true, so the flag is set just before the
                // call.
                isTouchLeft1 = true;
                moveDone();
                move_image.SetActive(false);
                jumpNum = 1;
                break;
            case 1:
                end_dodge();
                jumpNum = 2;
                break;
            case 2:
                end_attack2();
                jumpNum = 3;
                break;
            case 3:
                StaticData.GameChooseMode = 0;
                // All objects are destroyed before the new player is created, so
                // Find("npc(Clone)") returns the new player. This stage then switches into the
                // fight practice within the same scene.
                GameManager.GetInstance().DestroyAllGo();
                StaticData.isGuidance = true;
                StaticData.isFight = true;
                creatPlayer(3, StaticData.PlayerGid, StaticData.roles_name[StaticData.role_now - 1], 0, new Vector2(20, 20), 0);
                player = GameObject.Find("npc(Clone)");
                player.name = "Self";
                ai_all.Add(player);
                statSet_fight();
                jumpNum = 4;
                // Assigning parent keeps the world position. The localPosition on the next line
                // then places the button at (515, 280) in ChooseCanvas.
                jump_btn.transform.parent = GameObject.Find("ChooseCanvas").transform;
                jump_btn.transform.localPosition = new Vector3(515f, 280f, 0f);
                break;
            case 4:
                // Repeats the ending that kill_numChange runs at ten kills, without its follow-up
                // dialog.
                GameManager.GetInstance().ShowSingleEndLayer(1, (byte)kill_num, 99, 100);
                show_text_image_all.SetActive(false);
                hand_kill.SetActive(false);
                CancelInvoke();
                GameManager.GetInstance().DestroyAllGo();
                isKillnumDone = true;
                break;
        }
    }
    //游戏设置退出
    public void btn_nextClickEvent()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");//按钮音效
        // White continue button. Typical order: 9 for walking, then moveDone sets 1, case 1 sets
        // 2, start_dodge sets 9, defeated_dodge sets back to 1 or end_dodge sets 3, case 3 sets 4,
        // end_attack1 sets 5 or 7, end_attack2 sets 6, case 6 sets 7, and kill_numChange sets 10
        // and case 10 sets 11.
        switch (btn_nextCkickNum)
        {

            case 1:
                if (computer == null)
                {
                    // The enemy is created as type 2 in group 12 at (20, 27) and is renamed at
                    // once, so later name searches for clones skip it.
                    creatPlayer(2, 1, "敌人", 12, new Vector2(20, 27), 0);
                    computer = GameObject.Find("npc(Clone)");
                    computer.name = "computer";
                }
                // Both fighters are put back at their start points on every entry, which is what
                // resets a failed dodge attempt.
                computer.transform.localPosition = new Vector3(20, 0, 27);
                // Its position is frozen in X, Y and Z, as set at locationGameObject.
                locationGameObject(computer);
                firstFire.SetActive(true);
                player.transform.localPosition = new Vector3(20, 0, 20);
                show_text_Change(5);
                show_text_ChangeNPC(1);
                btn_nextCkickNum = 2;
                break;
            case 2:
                // start_dodge sets btn_move_imageCkickNum to 2 and isDodgeBegin to true.
                // btn_move_imageClockEvent then runs straight away, slows the bullet and replaces
                // help row 4 with row 6.
                GetInstance().start_dodge();
                btn_move_imageClockEvent();
                // Shots start after one second and repeat every 1.5 seconds. computeFire skips a
                // tick while a bullet still exists.
                InvokeRepeating("computeFire", 1, 1.5f);
                shade.SetActive(false);
                btn_next.SetActive(false);
                break;
            case 3:
                // Before end_dodge has run, the press does nothing and the counter stays at 3.
                if (isDodgeDone)
                {
                    show_text_Change(9);
                    show_text_ChangeNPC(1);
                    StaticData.GameChooseMode = 1;
                    move_btn.SetActive(false);
                    // The enemy is moved to (21, 0, 24), and a friendly unit (type 1, Gid 2) is
                    // created at (19, 24) for the first attack lesson.
                    computer.transform.localPosition = new Vector3(21, 0, 24);
                    creatPlayer(1, 2, "友军", 0, new Vector2(19, 24), 0);
                    shade.SetActive(false);
                    btn_nextCkickNum = 4;
                }
                break;
            case 4:
                // On this path the player gets control straight away and the fire-button and
                // settings lessons are skipped. The other branch first points btnUI at the fire
                // button and sets btnUIClickNum to 1.
                if (StaticData.isWhichUWP == false)
                {
                    StaticData.GameOnline = false;
                    shade.SetActive(false);
                    btn_next.SetActive(false);
                    show_text_Change(11);
                    show_text_ChangeNPC(-2);
                    player.GetComponent<NpcControl>().enabled = true;


                    cricle.SetActive(true);
                    if (player != null)
                    {
                        cricle.transform.position = player.transform.localPosition;
                        cricleLength();
                    }

                }
                else
                {
                    show_text_Change(10);
                    btn_next.SetActive(false);
                    move_btn.SetActive(true);
                    fire_btn.SetActive(true);
                    shade.SetActive(true);
                    show_text_ChangeNPC(-1);
                    btnUI.SetActive(true);
                    btnUIAnim();
                    btnUI.transform.position = fire_btn.transform.position;
                    btnUIClickNum = 1;
                }
                break;
            case 5:
                if (isAttack1Done)
                {

                    btn_next.SetActive(false);
                    btnUI.SetActive(true);
                    btnUIAnim();
                    // The offset is scaled from a 640×672 layout to the real screen. On a
                    // 1280×1344 screen it is (15, 28) pixels below and left of the settings
                    // button. The arrow is then mirrored with an x scale of -1.
                    btnUI.transform.position = btn_setting.transform.position - new Vector3(7.5f / 640 * Screen.width, 14f / 672 * Screen.height);
                    btnUI.GetComponent<RectTransform>().localScale = new Vector3(-1, 1, 1);
                    show_text_Change(13);
                    show_text_ChangeNPC(-2);
                    btnUIClickNum = 2;
                }
                break;
            case 6:
                if (isAttack2Done)
                {
                    show_text_Change(17);
                    show_text_ChangeNPC(0);
                    btn_nextCkickNum = 7;
                }
                break;
            case 7:
                // Loads MainScene through LoadingScene and destroys the spawned objects.
                // isGuidance and isFight are set to true, so when this scene next starts, Start
                // takes the fight branch.
                StaticData.GameChooseMode = 0;
                StaticData.loadSceneName = "MainScene";
                SceneManager.LoadScene("LoadingScene");
                GameManager.GetInstance().DestroyAllGo();
                StaticData.isGuidance = true;
                StaticData.isFight = true;
                break;
            case 8:
                break;

            case 9:                          //剧情9
                // True at startup and again after moveDone. After the first joystick step,
                // isTouchLeft1 is true and isTouchLeft2 is false, so presses are ignored until
                // moveDone.
                if (!GetInstance().isTouchLeft1 && GetInstance().isTouchLeft2)
                {
                    GetInstance().btn_move_imageClockEvent();

                }
                break;
            case 10:
                // Reached only after ten kills, when kill_numChange set step 10. It shows help row
                // 26 and then makes step 11 hide the shade.
                show_text_Change(26);
                show_text_ChangeNPC(0);
                btn_nextCkickNum = 11;
                break;
            case 11:
                shade.SetActive(false);
                break;
        }

    }

    //游戏临时按钮退出
    public void btnUIClickEvent()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");
        // Temporary highlight button that follows btnUIClickNum: the fire-button hint, then
        // opening settings, then finishing the setup.
        switch (btnUIClickNum)
        {
            case 1:
                StaticData.GameOnline = false;
                shade.SetActive(false);
                btnUI.SetActive(false);
                show_text_Change(11);
                cricle.SetActive(true);
                if (player != null)
                {
                    cricle.transform.position = player.transform.localPosition;
                    cricleLength();
                }
                // Layout -2 positions the dialog first. It is then moved to EffectCanvas and made
                // transparent with -3, so it keeps that position but is no longer shown.
                show_text_ChangeNPC(-2);
                player.GetComponent<NpcControl>().enabled = true;
                show_text_image_all.transform.SetParent(GameObject.Find("EffectCanvas").transform, false);
                show_text_ChangeNPC(-3);
                break;
            case 2:
                // Opens settings through ShowOwnMsg on MainCanvas, then finds SettingCanvas by
                // name and enables it. The shade, the arrow and the dialog are moved onto it, so
                // they draw with it.
                GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>().onSetting();
                SettingCanvas = GameObject.Find("SettingCanvas");
                SettingCanvas.GetComponent<Canvas>().enabled = true;
                AudioControl.GetInstance().playWhichAudio(SettingCanvas.gameObject, "ui_dlg_popup");
                shade.SetActive(true);
                // Assigning parent keeps the world position, so localPosition is reset to zero to
                // centre the shade on the settings canvas.
                shade.transform.parent = SettingCanvas.transform;
                shade.transform.localPosition = Vector3.zero;
                btnUI.transform.parent = SettingCanvas.transform;
                btnUI.GetComponent<RectTransform>().localScale = Vector3.one;
                btnUI.transform.localPosition = new Vector3(-68, 0, 0);
                show_text_image_all.transform.SetParent(SettingCanvas.transform, false);
                // The frame goes to (10, 250) inside the settings canvas.
                show_text_image_kuang.transform.localPosition = new Vector3(10, 510 - 256 - 4, 0);
                btnUIClickNum = 3;
                break;
            case 3:
                isDanzhou = false;
                // isSetDone has to be true before SetDoneEvent runs, because the later rotate step
                // checks it.
                isSetDone = true;
                SetDoneEvent();
                break;
        }
    }



    //摇杆操作（剧情 闪避子弹）
    public void btn_move_imageClockEvent()
    {
        // These first lines run for every counter value, including ones that have no case below.
        // They give the player control and clear the overlays.
        player.GetComponent<NpcControl>().enabled = true;
        shade.SetActive(false);
        btn_next.SetActive(false);
        move_image.SetActive(false);
        switch (btn_move_imageCkickNum)
        {
            case 1:
                move_btn.SetActive(true);
                show_text_Change(2);
                show_text_ChangeNPC(-2);
                toMove.SetActive(false);
                // isTouchLeft1 lets moveDone act later. isTouchLeft2 set to false makes
                // btn_nextClickEvent case 9 ignore further presses.
                isTouchLeft1 = true;
                isTouchLeft2 = false;
                break;
            case 2:
                // Consumes the flag set by start_dodge, so the slowdown and help row 6 happen once
                // per dodge start.
                if (isDodgeBegin)
                {
                    isDodgeBegin = false;
                    // FindGameObjectWithTag returns a single object, so only that one "Buttle"
                    // bullet is slowed.
                    GameObject Buttle = GameObject.FindGameObjectWithTag("Buttle");
                    if (Buttle != null)
                    {
                        Buttle.GetComponent<BulletControl>().speed = 0.15f;
                    }
                    show_text_Change(6);
                    show_text_ChangeNPC(-2);
                }
                break;

        }

    }
    //摇杆操作（剧情 游戏开始）
    public void btn_rotate_imageClockEvent()
    {
        switch (btn_rotate_imageCkickNum)
        {

            case 1:
                // Acts once after SetDoneEvent. Clearing isSetDone makes a second press do
                // nothing.
                if (isSetDone)
                {
                    rotate_btn_image.SetActive(false);
                    show_text_Change(15);
                    show_text_ChangeNPC(-2);
                    isSetDone = false;
                }
                break;
        }
    }
    //临时游戏中的击杀指示
    public void hand_killClickEvent()
    {
        AudioControl.GetInstance().playWhichAudio(gameObject, "ui_button_push");//按钮音效
        // isCardDone is set by HighScoreOpen. After that, each press slides the hand 100 units to
        // the right in its own space, hides the dialog and starts the AI spawning.
        if (isCardDone)
        {
            hand_kill.transform.Translate(Vector3.right * 100);
            shade.SetActive(false);
            show_text_image_all.SetActive(false);
            FightControl();
        }
    }

    //剧情提示动态击杀
    public void HighScoreOpen()
    {
        // Shows the kill counter and the hand hint with help row 24. It also turns on isCardDone,
        // which hand_killClickEvent needs.
        shade.SetActive(true);
        HighScore.SetActive(true);
        hand_kill.SetActive(true);
        isCardDone = true;
        show_text_Change(24);
        show_text_ChangeNPC(-1);

    }
    //击杀ai+1
    public void kill_numChange()
    {
        // Updates the "T_ownScore" text under HighScore. Only the tenth kill matches the equality
        // check below.
        kill_num++;
        HighScore.transform.FindChild("T_ownScore").GetComponent<Text>().text = kill_num.ToString();
        if (kill_num == 10)
        {
            GameManager.GetInstance().ShowSingleEndLayer(1, (byte)kill_num, 99, 100);
            show_text_image_all.SetActive(false);
            hand_kill.SetActive(false);
            // Stops AI spawning and pickup drops together before the spawned objects are
            // destroyed.
            CancelInvoke();
            GameManager.GetInstance().DestroyAllGo();
            isKillnumDone = true;
            // The dialog was hidden above and is shown again here under the shade on EndCanvas,
            // with help row 25 and continue step 10.
            show_text_image_all.SetActive(true);
            shade.SetActive(true);
            show_text_image_all.transform.SetParent(shade.transform, false);
            shade.transform.SetParent(GameObject.Find("EndCanvas").transform, false);
            show_text_Change(25);
            show_text_ChangeNPC(-1);
            btn_next.SetActive(true);
            btn_nextCkickNum = 10;

        }
    }

    //玩家死亡
    public void playerDead()
    {
        // The death dialog waits half a second. On deaths after the first one, the dialog and hand
        // are also hidden right away.
        Invoke("playerDeaddelay", 0.5f);
        if (isDeadDone)
        {
            show_text_image_all.SetActive(false);
            hand_kill.SetActive(false);
        }
    }
    public void playerDeaddelay()
    {
        // First death: help row 21 with the relive layout, the hand hint on EndCanvas at (143, 14)
        // with its circle hidden and its button disabled, and the game paused.
        if (!isDeadDone)
        {
            show_text_Change(21);
            // Assigning parent keeps the world position. show_text_ChangeNPC(-1) then sets the
            // local layout, and -4 moves the pointer onto the relive layer.
            show_text_image_all.transform.parent = GameObject.Find("EndCanvas").transform;
            show_text_ChangeNPC(-1);
            show_text_ChangeNPC(-4);
            show_text_image_all.SetActive(true);
            hand_kill.transform.parent = GameObject.Find("EndCanvas").transform;
            hand_kill.transform.localPosition = new Vector3(143, 14, 0);
            hand_kill.transform.FindChild("circle").gameObject.SetActive(false);
            hand_kill.transform.FindChild("btn_Image").GetComponent<Button>().enabled = false;
            // A time scale of 0 also stops the scaled-time Invoke timers (aiMoveGo, creatPwore1)
            // until the time scale is raised again.
            Time.timeScale = 0;
            isDeadDone = true;
        }
        else
        {
            show_text_image_all.SetActive(false);
            hand_kill.SetActive(false);
        }
    }

    private void gameOver()
    {

    }

    //左虚拟摇杆点击闪避子弹
    public void moveDone()
    {
        // Acts only after the first joystick step or the skip button sets isTouchLeft1. The flags
        // flip so that step 9 forwards presses again, and the joystick and player movement are
        // switched off while help row 3 waits on continue step 1.
        if (isTouchLeft1)
        {
            isTouchLeft1 = false;
            isTouchLeft2 = true;
            isMoveDone = true;
            movePoint.SetActive(false);
            shade.SetActive(true);
            show_text_Change(3);
            show_text_ChangeNPC(1);
            btn_next.SetActive(true);
            btn_nextCkickNum = 1;
            GameManager.GetInstance().setJoyState(false);
            player.GetComponent<NpcControl>().stopMove();
            player.GetComponent<NpcControl>().enabled = false;

        }
    }
    //展开闪避教学提示
    public void start_dodge()
    {
        // Sets up the dodge lesson: the move target, the joystick hint, the safe-zone marker and
        // help row 4. Continue is set to step 9 and the player is frozen. move_btn is hidden and
        // then shown again, so it ends up active.
        isDodgeBegin = true;
        toMove.SetActive(true);
        move_btn.SetActive(false);
        shade.SetActive(true);
        move_btn.SetActive(true);
        move_image.SetActive(true);
        move_image.GetComponentInChildren<Animator>().SetTrigger("isMove");
        show_text_Change(4);
        show_text_ChangeNPC(1);
        btn_move_imageCkickNum = 2;
        btn_next.SetActive(true);
        btn_nextCkickNum = 9;
        firstFire.SetActive(false);
        safe.SetActive(true);
        player.GetComponent<NpcControl>().enabled = false;
        player.GetComponent<NpcControl>().isMoving = false;
    }
    //被击中后执行
    public void defeated_dodge()
    {
        // Called when the bullet hits. It shows help row 7, sets the continue step back to 1 to
        // replay the setup in btn_nextClickEvent case 1, stops the firing invoke and freezes the
        // player.
        isDodgeDefeated = true;
        shade.SetActive(true);
        show_text_Change(7);
        show_text_ChangeNPC(-1);
        firstFire.SetActive(true);
        btn_next.SetActive(true);
        btn_nextCkickNum = 1;
        CancelInvoke();
        TriggerSafeNum = 0;
        GameManager.GetInstance().setJoyState(false);
        player.GetComponent<NpcControl>().stopMove();
        player.GetComponent<NpcControl>().enabled = false;
    }
    //闪避教学完结
    public void end_dodge()
    {
        // isDodgeDone is what lets continue step 3 go on. CancelInvoke also stops the computeFire
        // shots.
        isDodgeDone = true;
        CancelInvoke();
        shade.SetActive(true);
        show_text_Change(8);
        show_text_ChangeNPC(0);
        btn_next.SetActive(true);
        safe.SetActive(false);
        btn_nextCkickNum = 3;
        GameManager.GetInstance().setJoyState(false);
        player.GetComponent<NpcControl>().stopMove();
        player.GetComponent<NpcControl>().enabled = false;

    }
    //展开编队教学提示
    public void end_attack1()
    {
        // Ends the first attack lesson. When isWhichUWP is false, help row 27 is shown and
        // continue goes to step 7, which leaves the scene. Otherwise the settings button appears
        // with help row 12 and step 5.
        isAttack1Done = true;

        shade.SetActive(true);

        if (StaticData.isWhichUWP == false)
        {
            StaticData.GameOnline = false;
            shade.SetActive(true);
            btnUI.SetActive(false);
            show_text_Change(27);
            show_text_ChangeNPC(0);

            btn_nextCkickNum = 7;
            btn_next.SetActive(true);
            player.GetComponent<NpcControl>().enabled = false;
            player.GetComponent<NpcControl>().isAttacking = false;
        }
        else
        {
            btn_next.SetActive(true);
            btn_setting.SetActive(true);
            // The dialog is put back under this object with its local layout kept, because earlier
            // steps may have moved it to another canvas.
            show_text_image_all.transform.SetParent(transform, false);
            show_text_Change(12);
            show_text_ChangeNPC(-1);        //跳到编队界面剧情
            player.GetComponent<NpcControl>().StopAttack();
            btn_nextCkickNum = 5;
        }
    }

    //若已经编队，不再设置
    public void SetDoneEvent()
    {
        // Sets GameOpnMode back to 0 from the 1 that Awake set. The rotate button takes the fire
        // button's place, and the settings canvas is closed.
        StaticData.GameOpnMode = 0;
        fire_btn.SetActive(false);
        rotate_btn.SetActive(true);
        rotate_btn.transform.position = fire_btn.transform.position;
        btnUI.SetActive(false);
        btn_setting.SetActive(false);
        SettingCanvas.GetComponent<Canvas>().enabled = false;
        show_text_Change(14);
        show_text_ChangeNPC(-1);
        // Each parent assignment keeps the world position. The hint therefore ends up under this
        // object at its current position before its "isRotate" animation starts.
        rotate_btn_image.transform.parent = btn_setting.transform;
        rotate_btn_image.SetActive(true);
        shade.SetActive(false);
        shade.transform.parent = gameObject.transform;
        show_text_image_all.transform.SetParent(gameObject.transform, false);
        rotate_btn_image.transform.parent = gameObject.transform;
        rotate_btn_image.GetComponentInChildren<Animator>().SetTrigger("isRotate");
        shade.transform.localPosition = Vector3.zero;
        // From here on, btn_rotate_imageClockEvent can react.
        btn_rotate_imageCkickNum = 1;
    }
    //对战ai结束教学
    public void end_attack2()
    {
        // Ends the fight against the AI lesson. The dialog and continue button move under the
        // shade, and continue step 6 then shows help row 17.
        isAttack2Done = true;
        shade.SetActive(true);
        show_text_Change(16);
        show_text_image_all.transform.SetParent(shade.transform, false);
        show_text_ChangeNPC(0);
        btn_next.SetActive(true);
        btn_next.transform.parent = shade.transform;
        btn_nextCkickNum = 6;
        player.GetComponent<NpcControl>().StopAttack();
    }


    //AI攻击
    private void FightControl()
    {
        // aiMoveGo runs at once and then every five seconds. The player's Rigidbody mass is raised
        // to 10000, so collisions with the AI barely move it.
        InvokeRepeating("aiMoveGo", 0f, 5f);
        player.GetComponent<Rigidbody>().mass = 10000f;
    }

    //动画动态
    private void btnUIAnim()
    {
        // Each button is found by name, and its child Animator gets the highlight trigger.
        GameObject.Find("btn_C_1").GetComponentInChildren<Animator>().SetTrigger("isBtnC");
        GameObject.Find("btn_C_2").GetComponentInChildren<Animator>().SetTrigger("isBtnC");
        GameObject.Find("btn_C_3").GetComponentInChildren<Animator>().SetTrigger("isBtnC");
        GameObject.Find("btn_H_1").GetComponentInChildren<Animator>().SetTrigger("isBtnH1");
        GameObject.Find("btn_H_2").GetComponentInChildren<Animator>().SetTrigger("isBtnH2");
    }

    //创建对象
    public void creatPlayer(byte _type, long Gid, string _name, byte groupid, Vector2 creat_vec, int wpn_id)
    {
        // Every unit created through this method uses the current role's appearance arrays, so the
        // player, the computer and the friend look the same. Only the type, Gid, name, group,
        // position and weapon change. wpn_id is passed in two argument slots.
        GameManager.GetInstance().CreatePlayer(true, _type, StaticData.roles_modelId[StaticData.role_now - 1],
            Gid, _name, creat_vec, 10, 100, 100, 0, 1,
            2, groupid, StaticData.roles_value1[StaticData.role_now - 1], StaticData.roles_value2[StaticData.role_now - 1],
            StaticData.roles_value3[StaticData.role_now - 1], StaticData.roles_value4[StaticData.role_now - 1], wpn_id, wpn_id, StaticData.roles_eyeId[StaticData.role_now - 1],
            StaticData.roles_eyebrowId[StaticData.role_now - 1], StaticData.roles_mouthId[StaticData.role_now - 1], StaticData.roles_clothId[StaticData.role_now - 1], StaticData.roles_pantsId[StaticData.role_now - 1],
            StaticData.roles_hairId[StaticData.role_now - 1], StaticData.roles_shoesId[StaticData.role_now - 1], StaticData.roles_dress1Id[StaticData.role_now - 1], StaticData.roles_dress2Id[StaticData.role_now - 1]);
    }
    private void creatAI_male(byte ai_type, long Gid, string _name, Vector2 vec, byte ai_lv)
    {
        // Picks one of two appearance sets at random. Random.Range with ints excludes the upper
        // bound, so Range(0, 4) gives 0–3 and reaches all four wpnId entries, and Range(13, 17)
        // gives 13–16.
        if (UnityEngine.Random.Range(0, 2) == 1)
        {
            GameManager.GetInstance().CreatePlayer(true, ai_type, UnityEngine.Random.Range(0, 4),
            Gid, _name, new Vector2(vec.x, vec.y), 10.0f, 100, 100, 0, ai_lv,
            2, 1, 1f, 1f, 1f, 1f, wpnId[UnityEngine.Random.Range(0, 4)], 0, UnityEngine.Random.Range(13, 17), UnityEngine.Random.Range(5, 9),
            UnityEngine.Random.Range(21, 25), UnityEngine.Random.Range(13, 17), UnityEngine.Random.Range(21, 25), UnityEngine.Random.Range(5, 9),
            UnityEngine.Random.Range(29, 33), UnityEngine.Random.Range(37, 39), UnityEngine.Random.Range(37, 39));
        }
        else
        {
            GameManager.GetInstance().CreatePlayer(true, ai_type, UnityEngine.Random.Range(4, 8),
            Gid, _name, new Vector2(vec.x, vec.y), 10.0f, 100, 100, 0, ai_lv,
            2, 1, 1f, 1f, 1f, 1f, wpnId[UnityEngine.Random.Range(0, 4)], 0, UnityEngine.Random.Range(9, 13), UnityEngine.Random.Range(1, 5),
            UnityEngine.Random.Range(17, 21), UnityEngine.Random.Range(9, 13), UnityEngine.Random.Range(17, 21), UnityEngine.Random.Range(1, 5),
            UnityEngine.Random.Range(25, 29), UnityEngine.Random.Range(33, 37), UnityEngine.Random.Range(33, 37));
        }

    }
    //预测ai去向
    private UnityEngine.Vector3 WhichArea(Transform aiSelf)
    {
        // Five random target points, one per area. Each integer Range(19, 21) yields 19 or 20.
        UnityEngine.Vector3 vector0 = new Vector3(UnityEngine.Random.Range(19, 21), 0, UnityEngine.Random.Range(19, 21));
        UnityEngine.Vector3 vector1 = new Vector3(UnityEngine.Random.Range(11, 13), 0, UnityEngine.Random.Range(26, 29));
        UnityEngine.Vector3 vector2 = new Vector3(UnityEngine.Random.Range(27, 29), 0, UnityEngine.Random.Range(26, 29));
        UnityEngine.Vector3 vector3 = new Vector3(UnityEngine.Random.Range(11, 13), 0, UnityEngine.Random.Range(11, 13));
        UnityEngine.Vector3 vector4 = new Vector3(UnityEngine.Random.Range(27, 29), 0, UnityEngine.Random.Range(11, 13));
        List<UnityEngine.Vector3> vectorList;
        vectorList = new List<UnityEngine.Vector3>()
        {
            vector0,
            vector1,
            vector2,
            vector3,
            vector4,
        };
        float x1 = aiSelf.position.x;
        float z1 = aiSelf.position.z;
        // If the AI already stands in one of the tested areas, that area's point is removed and
        // one of the remaining four is chosen. For example, an AI at x = 10 drops vector0 and
        // picks among vector1 to vector4. Otherwise any of the five may be chosen.
        if (x1 > 3 && x1 < 15)
        {
            vectorList.RemoveAt(0);
            return vectorList[UnityEngine.Random.Range(0, 4)];
        }
        else if (x1 > -20 && x1 < -10 && z1 > 19 && z1 < 29)
        {
            vectorList.RemoveAt(1);
            return vectorList[UnityEngine.Random.Range(0, 4)];
        }
        else if (x1 > 19 && x1 < 29 && z1 > 19 && z1 < 29)
        {
            vectorList.RemoveAt(2);
            return vectorList[UnityEngine.Random.Range(0, 4)];
        }
        else if (x1 > -29 && x1 < -19 && z1 > -29 && z1 < -19)
        {
            vectorList.RemoveAt(3);
            return vectorList[UnityEngine.Random.Range(0, 4)];
        }
        else if (x1 > 19 && x1 < 29 && z1 > -29 && z1 < -19)
        {
            vectorList.RemoveAt(4);
            return vectorList[UnityEngine.Random.Range(0, 4)];
        }
        else
        {
            return vectorList[UnityEngine.Random.Range(0, 5)];
        }
    }

    //AI移动
    private void aiMoveGo()
    {
        // Spawns one AI per tick while fewer than five entries exist. The AI's level follows the
        // player's level, or is 1 when there is no player.
        if (ai_all.Count < 5)
        {
            Vector3 spawnPos = creatPos();
            byte ai_level;
            if (player != null)
            {
                ai_level = player.GetComponent<NpcValue>().m_Level;
            }
            else
            {
                ai_level = 1;
            }
            creatAI_male(3, ai_id, "AI_Enemy", new Vector2(spawnPos.x, spawnPos.z), ai_level);
            // The new AI is found by its clone name and renamed to ai_id before the next spawn, so
            // Find never returns an older AI.
            GameObject ai_obj = GameObject.Find("npc(Clone)");
            // Integer division: level 5 gives 2 cards and level 1 gives none.
            for (int i = 0; i < ai_level / 2; i++)
            {
                NpcValue ai_value = ai_obj.GetComponent<NpcValue>();
                short cardId = GetInstance().cardId();
                GameManager.GetInstance().SetCardChooseRe(0, cardId, ai_value.npcGid);
            }
            ai_obj.name = ai_id.ToString();
            ai_all.Add(ai_obj);
            // The NavMeshAgent is added and tuned first, so it already exists when AIMove is
            // attached.
            ai_obj.AddComponent<NavMeshAgent>();
            NavMeshAgent nma = ai_obj.GetComponent<NavMeshAgent>();
            nma.speed = 2.5f;
            nma.angularSpeed = 200f;
            nma.acceleration = 500f;
            nma.stoppingDistance = 2;
            ai_obj.AddComponent<AIMove>();
        }
        ai_id++;
    }
    //电脑攻击
    public void computeFire()
    {
        // At most one bullet at a time: the computer faces the player, plays animation 2, and
        // spawns the "Textrue/guidance/Buttle" prefab at ShellPoint, moved 0.8 back along world z
        // and turned like ShellPoint.
        GameObject Buttle = GameObject.FindGameObjectWithTag("Buttle");
        if (Buttle == null)
        {
            computer.transform.LookAt(player.transform.position);//敌方看向目标点
            computer.GetComponent<NpcControl>().SetAnimator(2);//攻击动作
            GameObject buttle = Resources.Load("Textrue/guidance/Buttle")as GameObject;
            GameObject obj = Instantiate(buttle);
            obj.transform.localPosition = computer.transform.FindChild("ShellPoint").position + new Vector3(0.0f, 0.0f, -0.8f);
            obj.transform.localRotation = computer.transform.FindChild("ShellPoint").rotation;
            obj.GetComponent<BulletControl>().enabled = true;
        }
    }

    //定义一组cardId  证据0001 并挨着发
    private void cardIdList_all()
    {

        // Twenty-four card ids, which cardId draws from evenly.
        cardIdList = new List<int>() { 9001,9002,9003,
                                       9004,9005,9006,
                                       9007,9008,9009,
                                       9101,9102,9103,
                                       9501,9502,9503,
                                       9504,9505,9506,
                                       9701,9702,
                                       9801,9802,9803,9804,
                                     };
    }
    //随机证据
    public short cardId()
    {
        // The integer Range excludes its upper bound, so any list index can be drawn. Every id in
        // the list fits in a short.
        return (short)cardIdList[Random.Range(0, cardIdList.Count)];
    }
    //随机出生点（预测）
    public Vector3 creatPos()
    {

        // One random point per strip, then one strip chosen evenly. The fourth strip's z has equal
        // bounds, so its z is always 12.
        Vector3[] vec = new Vector3[5];
        vec[0] = new Vector3(Random.Range(16.23f, 24.3f), 0, Random.Range(16.2f, 24.2f));
        vec[1] = new Vector3(Random.Range(11.8f, 25.3f), 0, Random.Range(27.3f, 28.3f));//第一条横线
        vec[2] = new Vector3(Random.Range(11.8f, 12.7f), 0, Random.Range(14.7f, 25.3f));
        vec[3] = new Vector3(Random.Range(11.8f, 28.3f), 0, Random.Range(12f, 12f));
        vec[4] = new Vector3(Random.Range(27.5f, 28.3f), 0, Random.Range(14.5f, 25.3f));
        return vec[Random.Range(0, 5)];
    }

    //创建发射器 (总数需要自定义）
    private void creatPwore()
    {
        ////////创建道具/////
        #region CreatProp
        propId = new int[propNum];
        // Spreads pickup positions over five strips by index. With propNum 200: indices 1–40,
        // 41–80, 81–120, 121–160 and 161–199 fall into the first through fifth strip.
        byte type;
        Vector3[] vec = new Vector3[propNum];
        for (int i = 0; i < propNum; i++)
        {
            propId[i] = propIDChange + i;
            if (i > 0 && i <= propNum / 5)
            {
                vec[i] = new Vector3(Random.Range(15.23f, 25.3f), 0, Random.Range(16.2f, 25.2f));
            }
            if (i > propNum / 5 && i <= 2 * propNum / 5)
            {
                vec[i] = new Vector3(Random.Range(10.8f, 26.3f), 0, Random.Range(26.3f, 29.3f));
            }
            if (i > 2 * propNum / 5 && i <= 3 * propNum / 5)
            {
                vec[i] = new Vector3(Random.Range(10.8f, 13.7f), 0, Random.Range(13.7f, 26.3f));
            }
            if (i > 3 * propNum / 5 && i <= 4 * propNum / 5)
            {
                vec[i] = new Vector3(Random.Range(10.8f, 29.3f), 0, Random.Range(10.5f, 13.5f));
            }
            if (i > 4 * propNum / 5 && i <= propNum)
            {
                vec[i] = new Vector3(Random.Range(27.5f, 29.3f), 0, Random.Range(13.5f, 26.3f));
            }

        }
        for (int i = 0; i < propNum; i++)
        {
            // Range(0, 10) equals 1 about one time in ten, which gives type 1. The rest are type
            // 0.
            if (Random.Range(0, 10) == 1)
            {
                type = 1;
            }
            else
            {
                type = 0;
            }
            // Positions are truncated to whole units when they are passed on.
            GameManager.GetInstance().CreateProp(propId[i], type, 30, (int)vec[i].x, (int)vec[i].z);
        }
        // The next ids start after this batch, for example at 400 after the batch 200–399.
        propIDChange += 200;
        #endregion
        // Later drops start after 5 seconds and repeat every second until a CancelInvoke.
        InvokeRepeating("creatPwore1", 5, 1);
    }

    private void creatPwore1()
    {

        // Each call builds five fresh random points, one per pickup strip matching the five bands
        // in creatPwore; each pickup takes both x and z from one randomly chosen point.
        Vector3[] vec = new Vector3[5] { new Vector3(Random.Range(15.23f, 25.3f), 0, Random.Range(16.2f, 25.2f)),
            new Vector3(Random.Range(10.8f, 26.3f), 0, Random.Range(26.3f, 29.3f)),
            new Vector3(Random.Range(10.8f, 13.7f), 0, Random.Range(13.7f, 26.3f)),
            new Vector3(Random.Range(10.8f, 29.3f), 0, Random.Range(10.5f, 13.5f)),
            new Vector3(Random.Range(27.5f, 29.3f), 0, Random.Range(13.5f, 26.3f))};
        // Two of the eleven entries are 1, so each drop has a 2/11 chance of being type 1.
        int[] type = new int[11] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0, 1 };
        for (int i = 0; i < 5; i++)
        {
            int strip = UnityEngine.Random.Range(0, 5);
            GameManager.GetInstance().CreateProp(propIDChange, (byte)type[UnityEngine.Random.Range(0, 11)], 30, ((int)vec[strip].x), ((int)vec[strip].z));
            // Each pickup gets its own id from the running counter.
            propIDChange++;
        }
    }

    public void locationGameObject(GameObject obj)
    {
        // The later assignments combine with the first, so X, Y and Z are all frozen.
        obj.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX;
        obj.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionY;
        obj.GetComponent<Rigidbody>().constraints |= RigidbodyConstraints.FreezePositionZ;
    }

}
