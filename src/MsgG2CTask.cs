/*
 * Message 1077 syncs the client's task lists with the server. UnPack reads a state code, a task
 * type and a count, then for each task an id and, unless state is 1, a goal number and a task
 * state. Excute logs the data and applies state as an operation on the collection chosen by
 * taskType (0 role_taskDaliy, 1 role_taskGrow, 2 role_taskAcv): 0 adds entries, 1 removes them, 2
 * replaces them and 3 clears and rebuilds the collection. Cases 0 to 2 then call SetTaskUpdate
 * with taskType.
 */
using UnityEngine;

public class MsgG2CTask : Msg
{
    //服务器下发任务
    public byte state;
    public byte taskType;
    public byte taskNum;
    /// <summary>
    /// Buffers start with 50 entries, and EnsureCapacity replaces them when a message carries more.
    /// </summary>
    public short[] taskId = new short[50];
    public int[] taskAimNum = new int[50];
    public byte[] taskState = new byte[50];

    public MsgG2CTask()
    {
        m_Length = 0;
        m_ID = 1077;
    }
    public override void CopyNew(Msg m)
    {
        MsgG2CTask msg = (MsgG2CTask)m;
        state = msg.state;
        taskType = msg.taskType;
        taskNum = msg.taskNum;
        // Entries are copied one by one into this message's own arrays, so a later UnPack on the
        // source does not change the copy. Only the first taskNum slots are meaningful.
        EnsureCapacity(taskNum);
        for (int i = 0; i < taskNum;i++)
        {
            taskId[i] = msg.taskId[i];
            taskAimNum[i] = msg.taskAimNum[i];
            taskState[i] = msg.taskState[i];
        }
    }
    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);
        BeginUnPack(Pos);
        state = UnPackByte();
        taskType = UnPackByte();
        // taskNum is a byte, so one message lists at most 255 tasks.
        taskNum = UnPackByte();
        EnsureCapacity(taskNum);
        if (taskNum>0)
        {
            
            for (int i = 0; i < taskNum;i++)
            {
                taskId[i] = UnPackInt16();
                // A removal (state 1) sends only ids. The aim and state slots keep whatever they
                // held before, and the remove branch never reads them.
                if (state != 1)
                {
                    taskAimNum[i] = UnPackInt32();
                    taskState[i] = UnPackByte();
                }
            }
        }
        EndUnPack();
    }
    /// <summary>
    /// If count exceeds any of the three lengths, all three are replaced with arrays exactly count
    /// long and their earlier contents are dropped. For example, count 60 on the 50-slot start
    /// gives three 60-slot arrays. Both callers refill the first count slots right after.
    /// </summary>
    private void EnsureCapacity(int count)
    {
        if (count > taskId.Length || count > taskAimNum.Length || count > taskState.Length)
        {
            taskId = new short[count];
            taskAimNum = new int[count];
            taskState = new byte[count];
        }
    }
    public override void Excute()
    {
        base.Excute();
        Debug.Log(m_ID+ ":state=" + state+",taskType="+ taskType+",taskNum="+ taskNum);
        for (int i=0;i<taskNum;i++)
        {
            Debug.Log( "taskId=" + taskId[i] + ",taskAimNum=" + taskAimNum[i] + ",taskState=" + taskState[i]);
        }

        // States other than 0 to 3 only log.
        switch (state)
        {
            case 0:
                //添加任务  将任务添加到任务数据
                
                if (taskType == 0)
                {
                    for (int i = 0; i < taskNum; i++)
                    {
                        // Each entry gets a fresh TaskAttrubute holding the goal number as EndNum
                        // and the task state as State.
                        TaskAttrubute task = new TaskAttrubute();
                        task.EndNum = taskAimNum[i];
                        task.State = taskState[i];
                        StaticData.role_taskDaliy.Add(taskId[i], task);

                    }
                }
                else if(taskType == 1)
                {
                    for (int i = 0; i < taskNum; i++)
                    {
                        TaskAttrubute task = new TaskAttrubute();
                        task.EndNum = taskAimNum[i];
                        task.State = taskState[i];
                        StaticData.role_taskGrow.Add(taskId[i], task);

                    }
                }
                else if (taskType == 2)
                {
                    for (int i = 0; i < taskNum; i++)
                    {
                        TaskAttrubute task = new TaskAttrubute();
                        task.EndNum = taskAimNum[i];
                        task.State = taskState[i];
                        StaticData.role_taskAcv.Add(taskId[i], task);

                    }
                }
                
                
                MainMenuManager.GetInstance().SetTaskUpdate(taskType);
                break;
            case 1:
                //移除任务
               
                if (taskType == 0)
                {
                    // Removal uses only taskId[i], which matches the id-only layout UnPack reads
                    // for state 1.
                    for (int i = 0; i < taskNum; i++)
                    {
                        StaticData.role_taskDaliy.Remove(taskId[i]);
                    }
                }
                else if (taskType == 1)
                {
                    for (int i = 0; i < taskNum; i++)
                    {
                        StaticData.role_taskGrow.Remove(taskId[i]);
                    }
                }
                else if (taskType == 2)
                {
                    for (int i = 0; i < taskNum; i++)
                    {
                        StaticData.role_taskAcv.Remove(taskId[i]);
                    }
                }
                
                MainMenuManager.GetInstance().SetTaskUpdate(taskType);
                break;
            case 2:
                //更新任务内容
                
                if (taskType == 0)
                {
                    for(int i = 0; i < taskNum; i++)
                    {
                        // An update is a remove followed by an add under the same id, so the entry
                        // is replaced whether or not it existed before.
                        StaticData.role_taskDaliy.Remove(taskId[i]);
                        TaskAttrubute task = new TaskAttrubute();
                        task.EndNum = taskAimNum[i];
                        task.State = taskState[i];
                        StaticData.role_taskDaliy.Add(taskId[i], task);
                        // A task state of 1 sets IsShowTask and calls taskHDShow once for each
                        // such entry, not once per message.
                        if (taskState[i] == 1)
                        {
                            MainMenuManager.GetInstance().IsShowTask = true;
                            MainMenuManager.GetInstance().taskHDShow();
                            Debug.Log("IsShowTask = " + MainMenuManager.GetInstance().IsShowTask);
                        }
                    }
                    
                }
                else if (taskType == 1)
                {
                    for (int i = 0; i < taskNum; i++)
                    {
                        StaticData.role_taskGrow.Remove(taskId[i]);
                        // Grow tasks that arrive with state 2 are removed and not added back, so
                        // they leave role_taskGrow.
                        if (taskState[i] != 2)
                        {
                            TaskAttrubute task = new TaskAttrubute();
                            task.EndNum = taskAimNum[i];
                            task.State = taskState[i];
                            StaticData.role_taskGrow.Add(taskId[i], task);
                        }
                        if (taskState[i] == 1)
                        {
                            MainMenuManager.GetInstance().IsShowTask = true;
                            MainMenuManager.GetInstance().taskHDShow();
                            Debug.Log("IsShowTask = " + MainMenuManager.GetInstance().IsShowTask);
                        }
                    }
                }
                else if (taskType == 2)
                {
                    for (int i = 0; i < taskNum; i++)
                    {
                        StaticData.role_taskAcv.Remove(taskId[i]);
                        TaskAttrubute task = new TaskAttrubute();
                        task.EndNum = taskAimNum[i];
                        task.State = taskState[i];
                        StaticData.role_taskAcv.Add(taskId[i], task);
                        if (taskState[i] == 1)
                        {
                            MainMenuManager.GetInstance().IsShowTask = true;
                            MainMenuManager.GetInstance().taskHDShow();
                        }
                    }
                }
                
                MainMenuManager.GetInstance().SetTaskUpdate(taskType);
                break;
            case 3:
                //重载任务
               
                if (taskType == 0)
                {
                    // Reload clears the collection first, so the message becomes the full list for
                    // that type. For example, taskNum 0 leaves it empty.
                    StaticData.role_taskDaliy.Clear();
                    for (int i = 0; i < taskNum; i++)
                    {
                        TaskAttrubute task = new TaskAttrubute();
                        task.EndNum = taskAimNum[i];
                        task.State = taskState[i];
                        StaticData.role_taskDaliy.Add(taskId[i], task);
                        if (taskState[i] == 1)
                        {
                            MainMenuManager.GetInstance().IsShowTask = true;
                            MainMenuManager.GetInstance().taskHDShow();
                            Debug.Log("IsShowTask = " + MainMenuManager.GetInstance().IsShowTask);
                        }
                    }
                }
                else if (taskType == 1)
                {
                    StaticData.role_taskGrow.Clear();
                    for (int i = 0; i < taskNum; i++)
                    {
                        TaskAttrubute task = new TaskAttrubute();
                        task.EndNum = taskAimNum[i];
                        task.State = taskState[i];
                        StaticData.role_taskGrow.Add(taskId[i], task);
                        if (taskState[i] == 1)
                        {
                            MainMenuManager.GetInstance().IsShowTask = true;
                            MainMenuManager.GetInstance().taskHDShow();
                            Debug.Log("IsShowTask = " + MainMenuManager.GetInstance().IsShowTask);
                        }
                    }

                }
                else if (taskType == 2)
                {
                    StaticData.role_taskAcv.Clear();
                    for (int i = 0; i < taskNum; i++)
                    {
                        TaskAttrubute task = new TaskAttrubute();
                        task.EndNum = taskAimNum[i];
                        task.State = taskState[i];
                        StaticData.role_taskAcv.Add(taskId[i], task);
                        if (taskState[i] == 1)
                        {
                            MainMenuManager.GetInstance().IsShowTask = true;
                            MainMenuManager.GetInstance().taskHDShow();
                        }
                    }
                }
                // Unlike cases 0 to 2, reload ends without calling SetTaskUpdate.
                break;


        }

    }
}
