/*
 * Fills the task window's three lists (daily, growth and achievement) from the XML tables loaded
 * in Awake and the per-task progress in StaticData. The daily and achievement lists are sorted by
 * percent done, with claimed tasks last, and are written into reusable cells named Task_Cell plus
 * their index. The growth list has a single cell named GrowTask. A claim button sends the task id
 * to the server and blocks further claims until OnGetPrizeState handles the reply, which then
 * rebuilds all three lists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class TaskUI : MonoBehaviour
{
    public Transform dayContent;
    public Transform growContent;
    public Transform acvContent;

    /// <summary>
    /// Task tables indexed first by row key from MyTools.GetXmlHeadStr, then by column name such as
    /// task_val, context, gold or exp.
    /// </summary>
    private TableValue dailyTaskData;
    private TableValue growTaskData;
    private TableValue acvTaskData;

    /// <summary>
    /// True from the moment a claim is sent until the server replies; while it is true, OnGetPrize
    /// ignores clicks.
    /// </summary>
    private bool isWaiting;
    /// <summary>
    /// Which list the pending claim came from: 0 daily, 1 growth, 2 achievement, as passed by the
    /// button listeners. OnGetPrizeState uses it to pick the table for the reward box.
    /// </summary>
    private byte prizeType;
    /// <summary>
    /// Set at the end of each build so the matching OnShow method builds its list only once; the
    /// Update methods rebuild regardless.
    /// </summary>
    private bool isDailyInit;
    private bool isGrowInit;
    private bool isAcvInit;

    Canvas taskCvs;
    void Awake()
    {
        taskCvs = GetComponent<Canvas>();

        // A table must be loaded before it can be read, so the three loads come before the three
        // reads.
        XmlHelper.GetInstance().LoadFile("DataTable_Task_Day");
        XmlHelper.GetInstance().LoadFile("DataTable_Task_Development");
        XmlHelper.GetInstance().LoadFile("DataTable_Task_Achievement");

        dailyTaskData = XmlHelper.GetInstance().ReadFile("DataTable_Task_Day");
        growTaskData = XmlHelper.GetInstance().ReadFile("DataTable_Task_Development");
        acvTaskData = XmlHelper.GetInstance().ReadFile("DataTable_Task_Achievement");
    }

    void Start()
    {
        // Builds the daily list right away, so it is filled before any tab is opened and
        // OnShowDayTask later does nothing.
        InitTaskDaily();
    }

    public void ShowUI()
    {
        // Only the canvas is toggled; the lists keep their content and are not rebuilt.
        taskCvs.enabled = true;
    }

    public void HideUI()
    {
        taskCvs.enabled = false;
    }

    /// <summary>
    /// Each OnShow handler builds its list only the first time; later changes arrive through the
    /// Update methods.
    /// </summary>
    public void OnShowDayTask()
    {
        if (isDailyInit)
        {
            return;
        }
        InitTaskDaily();
    }

    public void OnShowAcvTask()
    {
        if (isAcvInit)
        {
            return;
        }
        InitTaskAcv();
    }

    public void OnShowGrowTask()
    {
        if (isGrowInit)
        {
            return;
        }
        InitTaskGrow();
    }

    public void InitTaskDaily()
    {
        //1.获取目前日常任务的完成度，以此来排序显示
        List<int> dailyList = new List<int>();
        // Maps task id to rate; the sort below empties it.
        Dictionary<int, int> countList = new Dictionary<int, int>();

        foreach (var task in StaticData.role_taskDaliy)     //日常任务
        {
            int taskId = task.Key;
            string taskStr = MyTools.GetXmlHeadStr(taskId);

            int endNum = task.Value.EndNum;
            byte state = task.Value.State;

            // A claimed task (state 2) keeps rate -1, so it sorts after every unclaimed task.
            // Otherwise the rate is the whole percent done: endNum 3 of task_val 8 gives (int)37.5
            // = 37.
            int _rate = -1;
            if (state != 2)
            {
                // task_val is the count at which the rate reaches 100.
                int custom = int.Parse(dailyTaskData[taskStr]["task_val"]);
                _rate = (int)(endNum * 100f / custom);
            }
            countList.Add(taskId, _rate);
        }

        //2.获取服务器的任务Id，再将其顺序初始化
        //从大到小排序
        int _Rate = 0;
        int _Key = 0;
        // Saved before the sort empties countList; it sets how many ids are placed and how many
        // cells are filled.
        int countNum = countList.Count;
        Debug.Log("countNum=" + countNum);
        // Selection sort, highest rate first: each pass takes the largest remaining rate. Because
        // the test is >=, a tie goes to the entry met last, and the -1 start still picks claimed
        // tasks. Example: {101:50, 102:-1, 103:100} gives 103, 101, 102.
        for (int i = 0; i < countNum; i++)
        {
            _Rate = -1;
            foreach (KeyValuePair<int, int> task in countList)
            {
                if (task.Value >= _Rate)
                {
                    _Key = task.Key;
                    _Rate = task.Value;
                }
            }
            Debug.Log("dailyList.Add=" + _Key);
            dailyList.Add(_Key);
            // Removing the chosen id is what moves the next pass on to the next-highest rate.
            countList.Remove(_Key);
        }

        Debug.Log("dailyList.Count=" + dailyList.Count);
        // Cells are found by their position name and created only when missing. A rebuild
        // therefore rewrites the existing cells in the new order instead of adding more.
        for (int k = 0; k < countNum; k++)  //保证每个进度条都存在
        {
            int taskId = dailyList[k];

            // The sort kept only ids, so progress and state are read again from StaticData, and
            // the rate is recomputed below.
            byte state = StaticData.role_taskDaliy[taskId].State;
            int endNum = StaticData.role_taskDaliy[taskId].EndNum;

            string taskStr = MyTools.GetXmlHeadStr(taskId);

            // A task with no table row is logged and skipped, leaving the cell at that index
            // untouched.
            if (dailyTaskData[taskStr] == null)
            {
                Debug.LogError("dailyTaskData[taskStr]=" + dailyTaskData[taskStr]);
                continue;
            }

            Transform taskTr = dayContent.FindChild("Task_Cell" + k);
            if (taskTr == null)
            {
                GameObject TaskCell = Resources.Load("Prefabs/UI/Task_Cell", typeof(GameObject)) as GameObject;
                taskTr = GameObject.Instantiate(TaskCell, dayContent).transform;
                taskTr.name = "Task_Cell" + k;
            }

            Image taskIcon = taskTr.FindChild("icon").GetComponent<Image>();
            taskIcon.sprite = MyTools.LoadSprite("pic/TaskIcon/im_exp_icon");

            Text goalContent = taskTr.FindChild("goal_content").GetComponent<Text>();
            goalContent.text = dailyTaskData[taskStr]["context"];

            int custom = int.Parse(dailyTaskData[taskStr]["task_val"]);
            int rate = (int)(endNum * 100f / custom);
            Text rateNum = taskTr.FindChild("plan_num").GetComponent<Text>();
            rateNum.text = rate.ToString();
            Text T_coin = taskTr.FindChild("T_coin").GetComponent<Text>();
            T_coin.text = dailyTaskData[taskStr]["gold"];
            Text T_exp = taskTr.FindChild("T_exp").GetComponent<Text>();
            T_exp.text = dailyTaskData[taskStr]["exp"];

            Image giftIcon = taskTr.FindChild("im_extra").GetComponent<Image>();
            Text Text_gift = taskTr.FindChild("T_extra").GetComponent<Text>();
            string rewardId = dailyTaskData[taskStr]["reward_id"];
            // No reward id hides the extra-reward icon and text; a reward shows them again, since
            // a rebuild reuses the cells.
            if (rewardId == null || rewardId == string.Empty)
            {
                giftIcon.gameObject.SetActive(false);
                Text_gift.gameObject.SetActive(false);
            }
            else
            {
                giftIcon.gameObject.SetActive(true);
                Text_gift.gameObject.SetActive(true);
                string rewardClass = dailyTaskData[taskStr]["reward_class"];
                // Class 1 sets text and icon only for reward id 201. Classes 3 and 4 build the
                // icon path from the reward id. Any other class leaves the text and icon as they
                // were.
                if (rewardClass == "1")
                {
                    if (rewardId == "201")
                    {
                        Text_gift.text = dailyTaskData[taskStr]["reward_val"];
                        giftIcon.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon201");
                    }
                }
                else if (rewardClass == "3")
                {
                    Text_gift.text = dailyTaskData[taskStr]["reward_val"];
                    giftIcon.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + rewardId);
                }
                else if (rewardClass == "4")
                {                                    
                    Text_gift.text = dailyTaskData[taskStr]["reward_val"];
                    giftIcon.sprite = MyTools.LoadSprite("pic/partIcon/im_PartIcon" + rewardId);
                }
            }

            Button btn_get = taskTr.FindChild("btn_get").GetComponent<Button>();
            // Listeners are cleared first because cells are reused; otherwise a rebuilt cell would
            // fire a claim for every task it has shown.
            btn_get.onClick.RemoveAllListeners();
            GameObject btn_done = taskTr.FindChild("btn_done").gameObject;

            // State 0 hides both buttons, 1 shows only the claim button wired to this task, and 2
            // shows only the done marker. Any other value leaves them as they were.
            if (state ==0)
            {
                btn_get.gameObject.SetActive(false);
                btn_done.SetActive(false);
            }
            else if(state == 1)
            {
                btn_done.SetActive(false);
                btn_get.gameObject.SetActive(true);
                // taskId is declared inside the loop, so each listener captures its own id. Type 0
                // marks a daily claim.
                btn_get.onClick.AddListener(() => { OnGetPrize(0, taskId); });
            }
            else if (state == 2)
            {
                btn_get.gameObject.SetActive(false);
                btn_done.SetActive(true);
            }
        }
        isDailyInit = true;
    }


    //重新获取任务状态
    public void UpdateTaskDaily()
    {
        // Rebuilds in place, reusing the cells by name, so it can run after any progress change.
        InitTaskDaily();
    }

    //只有一个发展任务
    public void InitTaskGrow()
    {
        // Makes a new cell on every call. OnShowGrowTask calls this only while isGrowInit is
        // false, and later refreshes go through UpdateTaskGrow, which reuses the cell by its
        // GrowTask name.
        GameObject TaskCell = Resources.Load("Prefabs/UI/Task_Cell", typeof(GameObject)) as GameObject;
        Transform taskTr = GameObject.Instantiate(TaskCell, growContent).transform;
        taskTr.name = "GrowTask";

        // Every entry writes into the same cell, so if there is more than one entry, the last one
        // wins.
        foreach (var task in StaticData.role_taskGrow)  //发展任务只有一个任务
        {
            int taskId = task.Key;
            string taskStr = MyTools.GetXmlHeadStr(taskId);

            if (growTaskData[taskStr] == null)
            {
                Debug.LogError("growTaskData[taskStr]=" + growTaskData[taskStr]);
                continue;
            }

            Image taskIcon = taskTr.FindChild("icon").GetComponent<Image>();
            taskIcon.sprite = MyTools.LoadSprite("pic/TaskIcon/im_exp_icon");
            Text goalContent = taskTr.FindChild("goal_content").GetComponent<Text>();
            goalContent.text = growTaskData[taskStr]["context"];

            int endNum = task.Value.EndNum;
            int custom = int.Parse(growTaskData[taskStr]["task_val"]);
            // Same whole-percent rate as the daily list, e.g. 1 of 3 gives 33.
            int rate = (int)(endNum * 100f / custom);
            Text rateNum = taskTr.FindChild("plan_num").GetComponent<Text>();
            rateNum.text = rate.ToString();
            Text T_coin = taskTr.FindChild("T_coin").GetComponent<Text>();
            T_coin.text = growTaskData[taskStr]["gold"];
            Text T_exp = taskTr.FindChild("T_exp").GetComponent<Text>();
            T_exp.text = growTaskData[taskStr]["exp"];

            Image giftIcon = taskTr.FindChild("im_extra").GetComponent<Image>();
            Text Text_gift = taskTr.FindChild("T_extra").GetComponent<Text>();
            string rewardId = growTaskData[taskStr]["reward_id"];
            if (rewardId == null || rewardId == string.Empty)
            {
                giftIcon.gameObject.SetActive(false);
                Text_gift.gameObject.SetActive(false);
            }
            else
            {
                string rewardClass = growTaskData[taskStr]["reward_class"];
                Text_gift.text = growTaskData[taskStr]["reward_val"];
                if (rewardClass == "1")
                {
                    if (rewardId == "201")
                    {
                        giftIcon.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon201");
                    }
                }
                else if (rewardClass == "3")
                {
                    giftIcon.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + rewardId);
                }
                else if (rewardClass == "4")
                {
                    giftIcon.sprite = MyTools.LoadSprite("pic/partIcon/im_PartIcon" + rewardId);
                }
            }

            Button btn_get = taskTr.FindChild("btn_get").GetComponent<Button>();
            btn_get.onClick.RemoveAllListeners();
            GameObject btn_done = taskTr.FindChild("btn_done").gameObject;

            byte state = task.Value.State;
            if (state == 0)
            {
                btn_get.gameObject.SetActive(false);
                btn_done.SetActive(false);
            }
            else if (state == 1)
            {
                btn_done.SetActive(false);
                btn_get.gameObject.SetActive(true);
                btn_get.onClick.AddListener(() => { OnGetPrize(1, taskId); });
            }
            else if (state == 2)
            {
                btn_get.gameObject.SetActive(false);
                btn_done.SetActive(true);
            }
        }
        isGrowInit = true;
    }

    //重新获取任务状态
    public void UpdateTaskGrow()
    {
        // Finds the cell made by InitTaskGrow by name; if the growth list was never built, the
        // refresh is logged and skipped.
        Transform taskTr = growContent.FindChild("GrowTask");
        if (taskTr == null)
        {
            Debug.LogError("taskTr is null");
            return;
        }

        // With no growth entries, the cell keeps whatever it showed before.
        if (StaticData.role_taskGrow.Count > 0)
        {
            foreach (KeyValuePair<int, TaskAttrubute> task in StaticData.role_taskGrow)  //发展任务只有一个任务
            {
                int taskId = task.Key;
                string taskStr = MyTools.GetXmlHeadStr(taskId);

                if (growTaskData[taskStr] == null)
                {
                    Debug.LogError("growTaskData[taskStr]=" + growTaskData[taskStr]);
                    continue;
                }

                Image taskIcon = taskTr.FindChild("icon").GetComponent<Image>();
                taskIcon.sprite = MyTools.LoadSprite("pic/TaskIcon/im_exp_icon");
                Text goalContent = taskTr.FindChild("goal_content").GetComponent<Text>();
                goalContent.text = growTaskData[taskStr]["context"];

                int endNum = task.Value.EndNum;
                int custom = int.Parse(growTaskData[taskStr]["task_val"]);
                int rate = (int)(endNum * 100f / custom);
                Text rateNum = taskTr.FindChild("plan_num").GetComponent<Text>();
                rateNum.text = rate.ToString();

                Text T_coin = taskTr.FindChild("T_coin").GetComponent<Text>();
                T_coin.text = growTaskData[taskStr]["gold"];
                Text T_exp = taskTr.FindChild("T_exp").GetComponent<Text>();
                T_exp.text = growTaskData[taskStr]["exp"];

                Image giftIcon = taskTr.FindChild("im_extra").GetComponent<Image>();
                Text Text_gift = taskTr.FindChild("T_extra").GetComponent<Text>();
                string rewardId = growTaskData[taskStr]["reward_id"];
                if (rewardId == null || rewardId == string.Empty)
                {
                    giftIcon.gameObject.SetActive(false);
                    Text_gift.gameObject.SetActive(false);
                }
                else
                {
                    giftIcon.gameObject.SetActive(true);
                    Text_gift.gameObject.SetActive(true);
                    string rewardClass = growTaskData[taskStr]["reward_class"];
                    Text_gift.text = growTaskData[taskStr]["reward_val"];
                    if (rewardClass == "1")
                    {
                        if (rewardId == "201")
                        {
                            giftIcon.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon201");
                        }
                    }
                    else if (rewardClass == "3")
                    {
                        giftIcon.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + rewardId);
                    }
                    else if (rewardClass == "4")
                    {
                        giftIcon.sprite = MyTools.LoadSprite("pic/partIcon/im_PartIcon" + rewardId);
                    }
                }

                Button btn_get = taskTr.FindChild("btn_get").GetComponent<Button>();
                btn_get.onClick.RemoveAllListeners();
                GameObject btn_done = taskTr.FindChild("btn_done").gameObject;

                byte state = task.Value.State;
                if (state == 0)
                {
                    btn_get.gameObject.SetActive(false);
                    btn_done.SetActive(false);
                }
                else if (state == 1)
                {
                    btn_done.SetActive(false);
                    btn_get.gameObject.SetActive(true);
                    btn_get.onClick.AddListener(() => { OnGetPrize(1, taskId); });
                }
                else if (state == 2)
                {
                    btn_get.gameObject.SetActive(false);
                    btn_done.SetActive(true);
                }
            }
        }
        else
        {
            Debug.Log("StaticData.role_taskGrow.Count =0");
        }
    }

    public void InitTaskAcv()
    {
        //1.获取目前成就任务的完成度，以此来排序显示
        List<int> acvList = new List<int>();
        Dictionary<int, int> countList = new Dictionary<int, int>();

        // The order comes from every row of the achievement table, not from the server list. Tasks
        // the server has not reported still get a cell, with progress 0 and state 0.
        foreach (LineValue task in acvTaskData)     //从XML来初始化界面顺序(从服务器获得ID、进度和状态)
        {
            // The task id is the second underscore-separated part of the row name, parsed as a
            // short and widened to int.
            int taskId = short.Parse(task.lineName.Split('_')[1]);
            int endNum = 0;
            byte state = 0;

            int _rate = -1;

            if (StaticData.role_taskAcv.ContainsKey(taskId))
            {
                endNum = StaticData.role_taskAcv[taskId].EndNum;
                state = StaticData.role_taskAcv[taskId].State;
            }

            if (state != 2)
            {
                int custom = int.Parse(task["task_val"]);
                _rate = (int)(endNum * 100f / custom);
            }
            // Add throws on a duplicate key, so two rows whose names yield the same id stop the
            // build here.
            countList.Add(taskId, _rate);
        }
        
        int _Rate = 0;
        int _Key = 0;
        int countNum = countList.Count;
        // Same highest-rate-first selection as the daily list, so claimed achievements (rate -1)
        // end up last.
        for (int i = 0; i < countNum; i++)
        {
            _Rate = -1;
            foreach (KeyValuePair<int, int> task in countList)
            {
                if (task.Value >= _Rate)
                {
                    _Key = task.Key;
                    _Rate = task.Value;
                }
            }
            acvList.Add(_Key);
            countList.Remove(_Key);
        }

        for (int k = 0; k < countNum; k++)  //保证每个进度条都存在
        {
            int taskId = acvList[k];
            string keyStr = MyTools.GetXmlHeadStr(taskId);

            // Cells are reused by index name as in the daily list, but here they sit under
            // acvContent.
            Transform taskTr = acvContent.FindChild("Task_Cell" + k);
            if (taskTr == null)
            {
                GameObject TaskCell = Resources.Load("Prefabs/UI/Task_Cell", typeof(GameObject)) as GameObject;
                taskTr = GameObject.Instantiate(TaskCell, acvContent).transform;
                taskTr.name = "Task_Cell" + k;
            }
            Image taskIcon = taskTr.FindChild("icon").GetComponent<Image>();
            taskIcon.sprite = MyTools.LoadSprite("pic/TaskIcon/im_achievement_icon");
            Text goalContent = taskTr.FindChild("goal_content").GetComponent<Text>();
            goalContent.text = acvTaskData[keyStr]["context"];

            Text T_coin = taskTr.FindChild("T_coin").GetComponent<Text>();
            T_coin.text = acvTaskData[keyStr]["gold"];
            Text T_exp = taskTr.FindChild("T_exp").GetComponent<Text>();
            T_exp.text = acvTaskData[keyStr]["exp"];

            Image giftIcon = taskTr.FindChild("im_extra").GetComponent<Image>();       
            Text Text_gift = taskTr.FindChild("T_extra").GetComponent<Text>();
            string rewardId = acvTaskData[keyStr]["reward_id"];
            if (rewardId == null || rewardId == string.Empty)
            {
                giftIcon.gameObject.SetActive(false);
                Text_gift.gameObject.SetActive(false);
            }
            else
            {
                giftIcon.gameObject.SetActive(true);
                Text_gift.gameObject.SetActive(true);
                string rewardClass = acvTaskData[keyStr]["reward_class"];
                Text_gift.text = acvTaskData[keyStr]["reward_val"];
                if (rewardClass == "1")
                {
                    if (rewardId == "201")
                    {
                        giftIcon.sprite = MyTools.LoadSprite("pic/lottery/im_prizeIcon201");
                    }
                }
                else if (rewardClass == "3")
                {                  
                    giftIcon.sprite = MyTools.LoadSprite("pic/weaponIcon/im_wpnIcon" + rewardId);
                }
                else if (rewardClass == "4")
                {
                    giftIcon.sprite = MyTools.LoadSprite("pic/partIcon/im_PartIcon" + rewardId);
                }
            }

            // The sort kept only ids, so progress and state are looked up again; a task absent
            // from StaticData shows 0 percent and no button.
            int endNum = 0;
            byte state = 0;
            if (StaticData.role_taskAcv.ContainsKey(taskId))
            {
                endNum = StaticData.role_taskAcv[taskId].EndNum;
                state = StaticData.role_taskAcv[taskId].State;
            }

            int custom = int.Parse(acvTaskData[keyStr]["task_val"]);
            int rate = (int)(endNum * 100f / custom);
            Text rateNum = taskTr.FindChild("plan_num").GetComponent<Text>();
            rateNum.text = rate.ToString();

            //3.完成状态button设置
            Button btn_get = taskTr.FindChild("btn_get").GetComponent<Button>();
            GameObject btn_done = taskTr.FindChild("btn_done").gameObject;

            // Cleared before the state check so a reused cell keeps no listener from an earlier
            // task.
            btn_get.onClick.RemoveAllListeners();
            if (state == 0)
            {
                btn_get.gameObject.SetActive(false);
                btn_done.SetActive(false);
            }
            else if (state == 1)
            {
                btn_done.SetActive(false);
                btn_get.gameObject.SetActive(true);
                // Type 2 marks an achievement claim, so the reply box reads acvTaskData.
                btn_get.onClick.AddListener(() => { OnGetPrize(2, taskId); });
            }
            else if (state == 2)
            {
                btn_get.gameObject.SetActive(false);
                btn_done.SetActive(true);
            }
        }
        isAcvInit = true;
    }


    //重新获取任务状态
    public void UpdateTaskAcv()
    {
        InitTaskAcv();
    }

#region 奖励
    //领取奖励
    public void OnGetPrize(byte _type, int _id)
    {
        // A click while a claim is pending is dropped, not queued.
        if (isWaiting)
        {
            return;
        }
        // Kept for the reply; it cannot be overwritten by a second claim while isWaiting is true.
        prizeType = _type;

        Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGTaskReward);
        msg.BeginPack();
        msg.PackInt32(_id);    //任务Id
        msg.EndPack();
        msg.Send();
        Debug.Log("OnGetPrize  _id = "+ _id);
        isWaiting = true;
    }

    /// <summary>
    /// Server reply to a claim. Any reply clears the wait; state 0 shows the reward and refreshes
    /// the lists, any other state shows the error box.
    /// </summary>
    public void OnGetPrizeState(byte _state, int _id)
    {
        // Cleared first, so an error reply also lets the player claim again.
        isWaiting = false;

        if(_state == 0){
            // Picks the table for the list the claim came from. A prizeType outside 0 to 2 falls
            // through to the error box even on a success reply.
            if (prizeType == 0){
                MsgTipUI.instance.ShowTaskMsgBox(dailyTaskData, _id);
            }
            else if (prizeType == 1){
                MsgTipUI.instance.ShowTaskMsgBox(growTaskData, _id);
            }
            else if (prizeType == 2){
                MsgTipUI.instance.ShowTaskMsgBox(acvTaskData, _id);
            }
            else{
                MsgTipUI.instance.ShowErrorMsg(_state);
            }

            //重新获取任务列表
            UpdateTaskAcv();
            UpdateTaskDaily();
            UpdateTaskGrow();
        }
        else
        {
            // Any nonzero state is passed to the error box unchanged.
            MsgTipUI.instance.ShowErrorMsg(_state);
        }
    }

    public void test()
    {
        // Shows the reward box for daily task 8102 with no server exchange.
        MsgTipUI.instance.ShowTaskMsgBox(dailyTaskData, 8102);
    }

#endregion

}
