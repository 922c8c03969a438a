/*
 * Message 1082 carries one guide-progress byte. UnPack stores it in m_PlayerGuideNum, and Excute
 * only logs it next to StaticData.isGuidance without changing any state.
 */
using UnityEngine;

public class MsgG2CGuide : Msg
{
    public byte m_PlayerGuideNum;

    public MsgG2CGuide()
    {
        m_Length = 0;
        m_ID = 1082;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CGuide msg = (MsgG2CGuide)m;
        m_PlayerGuideNum = msg.m_PlayerGuideNum;

    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);
        BeginUnPack(Pos);
        m_PlayerGuideNum = UnPackByte();
        EndUnPack();
    }
    public override void Excute()
    {
        base.Excute();
        Debug.Log(m_ID + ":m_PlayerGuideNum= " + m_PlayerGuideNum+",isGuide= "+StaticData.isGuidance);
    }
}
