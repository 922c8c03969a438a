/*
 * Sets up the match scene. Awake builds the map chosen by StaticData.GameMapType, names it
 * MapModel and starts a 5-second server poll whose request depends on StaticData.GameChooseMode.
 * Start then toggles a map effect and reports scene entry for StaticData.roomId. Map, role and
 * prop readiness are three one-shot flags: the map flag is set here, and the other two only
 * through the public SetRoleState and SetPropState. When the last of the three is set, a single
 * load-done message goes out. In mode 0 the setters return at once, so that message is never sent
 * from here.
 */
using UnityEngine;

public class GameNet : MonoBehaviour
{
    /// <summary>
    /// Latches once the load-done message is sent, so a repeated ready call cannot send it twice.
    /// </summary>
    private bool isGameStart;

    [HideInInspector]
    public bool isMapReady;
    [HideInInspector]
    public bool isPropReady;
    [HideInInspector]
    public bool isRoleReady;

    void Awake()
    {
        StaticData.nowSceneId = 2;

        GameManager.GetInstance();

        if (StaticData.GameChooseMode == 0)
        {
            // The first request goes out after 5 s, then one every 5 s. The method is looked up by
            // this string, so it must match the method's name.
            InvokeRepeating("RequestRank", 5, 5);
        }
        else if (StaticData.GameChooseMode == 1)
        {
            InvokeRepeating("RequestScore", 5, 5);
        }

        if (StaticData.GameMapType == 0)
        {
            //创建巨岩竞技场地图
            GameObject mapPrefab = Resources.Load("Prefabs/NewMap1") as GameObject;
            GameObject map = (GameObject.Instantiate(mapPrefab, new Vector3(20f, 0f, 20f), Quaternion.identity) as GameObject);
            // Start finds the map by this exact name, so the two must stay in step.
            map.name = "MapModel";

            // Awake runs before Start, so the map flag is set first. A map type other than 0 or 1
            // builds no map and leaves this flag false.
            SetMapState();
        }
        else if (StaticData.GameMapType == 1)
        {
            //创建冰雪寒夜地图
            GameObject mapPrefab = Resources.Load("Prefabs/NewMap2") as GameObject;
            GameObject map = (GameObject.Instantiate(mapPrefab, new Vector3(20f, 0f, 20f), Quaternion.identity) as GameObject);
            map.name = "MapModel";

            SetMapState();
        }  
    }

    //获取服务器信息
    void Start()
    {
        if (StaticData.GameMapType == 0)
        {
            // Each lookup result is dereferenced directly, so a missing MapModel, Effects or
            // mofazheng object throws here.
            GameObject fazheng = GameObject.Find("MapModel").transform.FindChild("Effects").FindChild("mofazheng").gameObject;
            if (StaticData.GameChooseMode == 0) //王者公会有效果（场景道具）
            {
                fazheng.SetActive(true);
            }
            else
            {
                fazheng.SetActive(false);
            }
        }

        //发送服务器，进入加载界面
        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGEnterSceneOK);
        msg.BeginPack();
        msg.PackInt32(StaticData.roomId);
        msg.EndPack();
        msg.Send();
    }



    /// <summary>
    ///  请求 1021   
    /// </summary>
    private void RequestRank() 
    {
        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGRequestGameRank);
        msg.BeginPack();
        msg.EndPack();
        msg.Send();
    }

    /// <summary>
    ///  请求 1046
    /// </summary>
    private void RequestScore()
    {
        //已经结束
        if (StaticData.isGameEndState)
        {
            // Stops this repeating call, so no further team-info requests go out once the game has
            // ended.
            CancelInvoke("RequestScore");
            return;
        }

        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGRequestTeamInfo);
        msg.BeginPack();
        msg.EndPack();
            msg.Send();
    }

    #region 发送服务器，通知PK开始

    //王者公会不需要交流，只有个人PK需要
    private void SetMapState()
    {
        if (StaticData.GameChooseMode == 0)
            return;

        if (isMapReady == false)
        {
            isMapReady = true;
            SureReadyOK();
        }
    }

    public void SetRoleState(){
        if (StaticData.GameChooseMode == 0)
            return;

        if (isRoleReady == false)
        {
            isRoleReady = true;
            SureReadyOK();
        }
    }

    public void SetPropState() {
        if (StaticData.GameChooseMode == 0)
            return;

        if (isPropReady == false) {
            isPropReady = true;
            SureReadyOK();
        }
    }

    private void SureReadyOK()
    {
        // Example: map and prop are ready but role is not, so nothing is sent. When SetRoleState
        // runs, all three are true and the message goes out exactly once.
        if (isMapReady && isRoleReady && isPropReady && isGameStart == false)
        {
            isGameStart = true;

            Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGLoadSceneOK);
            msg.BeginPack();
            msg.EndPack();
            msg.Send();
            //开始游戏
        }
    }
    #endregion
}
