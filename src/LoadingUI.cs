/*
 * Shows a loading screen while the scene named in StaticData.loadSceneName loads asynchronously,
 * and chooses its look from StaticData.loadType. Start sets up the canvases, starts the loadScene
 * coroutine, and schedules either blinking tips or a rising percentage text. Update moves a
 * displayed progress value that trails the real load progress, and OnGUI copies that value into
 * the bar. The loaded scene activates only when the displayed value reaches 100 and at least
 * minTime seconds have passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/**
* @desc   加载场景Manager类
*/
public class LoadingUI : MonoBehaviour {

    public Canvas simpleCanvas;
    public Image loadingBar;

    public Canvas matchCanvas;
    public GameObject[] msgGo;

    /// <summary>
    /// Displayed progress in percent, from 0 to 100; Update changes it and OnGUI draws it.
    /// </summary>
    private int progess = 0;
    /// <summary>
    /// Seconds that Update has added up since the load operation began; compared with minTime
    /// before activation.
    /// </summary>
    private float loadTime = 0;

    public Text T_modelName;

    public GameObject[] im_tips;

    public Text[] T_loadNum;
    /// <summary>
    /// Percentage shown by SHowLoad, raised by one on each tick and capped at 100.
    /// </summary>
    private int loadNum;
    //#region 变量

    AsyncOperation async = null;   //异步对象
    /// <summary>
    /// Shortest time in seconds the screen stays up; Start sets it to 0.5 for type 0 and to 3 for
    /// every other type.
    /// </summary>
    float minTime = 3f;

    //#endregion

    void Start()
    {
        // Types 0 and 1 use the simple canvas with the fill bar; types 2 and 3 use the match
        // canvas.
        if(StaticData.loadType == 0)
        {
            simpleCanvas.enabled = true;
            matchCanvas.enabled = false;
        }
        else if (StaticData.loadType == 1)
        {
            simpleCanvas.enabled = true;
            matchCanvas.enabled = false;
        }
        else if(StaticData.loadType == 2)
        {
            simpleCanvas.enabled = false;
            matchCanvas.enabled = true;
            // The match canvas is kept through the scene change, so it stays up after the new
            // scene activates.
            DontDestroyOnLoad(matchCanvas.gameObject);
            //do some group


            Text name = msgGo[0].transform.FindChild("name").GetComponent<Text>();
            name.text = StaticData.group1Name[0];
            Image head = msgGo[0].transform.FindChild("head").GetComponent<Image>();
            // The head sprite path is the prefix plus the player's id, so an id of 2 gives
            // "pic/HeadPic/im_head2".
            string picPath = "pic/HeadPic/im_head" + StaticData.group1Mid[0];
            head.sprite = MyTools.LoadSprite(picPath);

            name = msgGo[1].transform.FindChild("name").GetComponent<Text>();
            name.text = StaticData.group1Name[1];
            head = msgGo[1].transform.FindChild("head").GetComponent<Image>();
            picPath = "pic/HeadPic/im_head" + StaticData.group1Mid[1];
            head.sprite = MyTools.LoadSprite(picPath);

            name = msgGo[2].transform.FindChild("name").GetComponent<Text>();
            name.text = StaticData.group1Name[2];
            head = msgGo[2].transform.FindChild("head").GetComponent<Image>();
            picPath = "pic/HeadPic/im_head" + StaticData.group1Mid[2];
            head.sprite = MyTools.LoadSprite(picPath);

            name = msgGo[3].transform.FindChild("name").GetComponent<Text>();
            name.text = StaticData.group2Name[0];
            head = msgGo[3].transform.FindChild("head").GetComponent<Image>();
            picPath = "pic/HeadPic/im_head" + StaticData.group2Mid[0];
            head.sprite = MyTools.LoadSprite(picPath);

            name = msgGo[4].transform.FindChild("name").GetComponent<Text>();
            name.text = StaticData.group2Name[1];
            head = msgGo[4].transform.FindChild("head").GetComponent<Image>();
            picPath = "pic/HeadPic/im_head" + StaticData.group2Mid[1];
            head.sprite = MyTools.LoadSprite(picPath);

            name = msgGo[5].transform.FindChild("name").GetComponent<Text>();
            name.text = StaticData.group2Name[2];
            head = msgGo[5].transform.FindChild("head").GetComponent<Image>();
            picPath = "pic/HeadPic/im_head" + StaticData.group2Mid[2];
            head.sprite = MyTools.LoadSprite(picPath);
        }
        else if (StaticData.loadType == 3)
        {
            // Type 3 puts one first-group player in the middle slot 1 and three second-group
            // players in slots 3 to 5, then hides slots 0 and 2.
            T_modelName.text = "娱乐模式";
            simpleCanvas.enabled = false;
            matchCanvas.enabled = true;
            DontDestroyOnLoad(matchCanvas.gameObject);
            //do some group
            Text name = msgGo[1].transform.FindChild("name").GetComponent<Text>();
            name.text = StaticData.group1Name[0];
            Image head = msgGo[1].transform.FindChild("head").GetComponent<Image>();
            string picPath = "pic/HeadPic/im_head" + StaticData.group1Mid[0];
            head.sprite = MyTools.LoadSprite(picPath);


            name = msgGo[3].transform.FindChild("name").GetComponent<Text>();
            name.text = StaticData.group2Name[0];
            head = msgGo[3].transform.FindChild("head").GetComponent<Image>();
            picPath = "pic/HeadPic/im_head" + StaticData.group2Mid[0];
            head.sprite = MyTools.LoadSprite(picPath);

            name = msgGo[4].transform.FindChild("name").GetComponent<Text>();
            name.text = StaticData.group2Name[1];
            head = msgGo[4].transform.FindChild("head").GetComponent<Image>();
            picPath = "pic/HeadPic/im_head" + StaticData.group2Mid[1];
            head.sprite = MyTools.LoadSprite(picPath);

            name = msgGo[5].transform.FindChild("name").GetComponent<Text>();
            name.text = StaticData.group2Name[2];
            head = msgGo[5].transform.FindChild("head").GetComponent<Image>();
            picPath = "pic/HeadPic/im_head" + StaticData.group2Mid[2];
            head.sprite = MyTools.LoadSprite(picPath);

            msgGo[0].SetActive(false);
            msgGo[2].SetActive(false);
        }

        StaticData.nowSceneId = 3;
        //#region  开启场景加载协程
        StartCoroutine(loadScene());

        //#endregion
        if (StaticData.loadType == 0)
        {
            minTime = 0.5f;
            // Tip 1 shows at 0.3 s and tip 2 at 0.6 s, both hide at 0.9 s, and the cycle repeats
            // every 0.9 s.
            InvokeRepeating("Change2", 0.3f, 0.9f);
            InvokeRepeating("Change3", 0.6f, 0.9f);
        }
        else
        {
            minTime = 3f;
            loadNum = 0;
            // One tick every 0.03 s, so the counter reaches 100 after about 3 s, which matches
            // minTime.
            InvokeRepeating("SHowLoad", 0.03f, 0.03f);
        }

    }

    void Change2()
    {
        im_tips[1].SetActive(true);
        Invoke("Hide2", 0.6f);
    }

    void Hide2()
    {
        im_tips[1].SetActive(false);
    }

    void Change3()
    {
        im_tips[2].SetActive(true);
        Invoke("Hide3", 0.3f);
    }

    void Hide3()
    {
        im_tips[2].SetActive(false);
    }

    void SHowLoad()
    {
        loadNum ++;
        if(loadNum >= 100)
        {
            loadNum = 100;
        }
        // T_loadNum must hold at least six Text entries.
        for(int i=0; i<6; i++)
        {
            T_loadNum[i].text = loadNum.ToString()+"%";
        }

    }

    void Update()
    {
        // There is nothing to do before the coroutine has created the operation or after the scene
        // has activated.
        if (null == async || async.isDone)
        {

            return;
        }


        loadTime += Time.deltaTime;
        if (progess < 90)
        {
            // Below 90 the value first drops back to the real progress and then gains 2, so it can
            // lead the real value by at most 2; with real progress 0.5 and a shown 60 it becomes
            // 52.
            if (progess > (int)(async.progress * 100))
            {
                progess = (int)(async.progress * 100);
            }
            progess += 2;
        }
        else if (progess < 100)
        {
            // Unity holds the real progress at 0.9 while activation is not allowed, so from 90 the
            // value climbs 2 per frame on its own and is clamped to 100.
            progess += 2;
            if (progess > 100)
            {
                progess = 100;
            }
        }
        else
        {
            progess = 100;
            // Activation waits for both a full bar and minTime; with minTime 3, a load that
            // finishes in 1 s still shows the screen for 3 s.
            if(loadTime >= minTime)
            {
                //#region 允许场景跳转
                async.allowSceneActivation = true;
                //#endregion
            }
        }
    }


    #region 加载场景方法

    /// <summary>
    /// Waits for the end of the first frame, starts the load with activation turned off so it
    /// pauses near 90% until Update allows it, frees unused assets, then waits on the operation.
    /// </summary>
    IEnumerator loadScene()
    {
        //#region 延迟一帧
        yield return new WaitForEndOfFrame();
        //#endregion

        //#region 创建异步对象
        async = SceneManager.LoadSceneAsync(StaticData.loadSceneName);
        //#endregion

        //#region 异步加载时禁止跳转场景
        async.allowSceneActivation = false;
        //#endregion


        //#region 卸载资源
        Resources.UnloadUnusedAssets();
        //#endregion

        //#region 等待异步资源加载完成
        yield return async;
        //#endregion
    }

    /// <summary>
    /// Maps the 0 to 100 value onto the bar's 0 to 1 fill, so 52 gives 0.52.
    /// </summary>
    void OnGUI()
    {
        //#region 显示进度条并更新
        loadingBar.fillAmount = (float)(progess * 1.0 / 100);
        //#endregion
    }

    #endregion
}
