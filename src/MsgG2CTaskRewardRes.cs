/*
 * Message 1079 reports the outcome of a task-reward claim. UnPack reads a state byte and an Int32
 * task id, and Excute logs both and passes them to MainMenuManager.SetRewardState.
 */
using UnityEngine;

public class MsgG2CTaskRewardRes : Msg
{
    public byte state;
    public int taskGid;
    public MsgG2CTaskRewardRes()
    {
        m_Length = 0;
        m_ID = 1079;
    }
    public override void CopyNew(Msg m)
    {
        MsgG2CTaskRewardRes msg = (MsgG2CTaskRewardRes)m;
        state = msg.state;
        taskGid = msg.taskGid;
    }
    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);
        BeginUnPack(Pos);
        state=UnPackByte();
        taskGid=UnPackInt32();
        EndUnPack();
    }
    public override void Excute()
    {
        base.Excute();
        Debug.Log(m_ID + ":state=" + state+",taskGid="+ taskGid);
        MainMenuManager.GetInstance().SetRewardState(state, taskGid);
    }
}
