/*
 * Message 1083 carries one CD key string: UnPack reads it, and Excute only logs it with the
 * message id.
 */
using UnityEngine;

public class MsgG2CExchangeCDKey : Msg
{
    public string CDKey;
    public MsgG2CExchangeCDKey()
    {
        m_Length = 0;
        m_ID = 1083;
    }
    public override void CopyNew(Msg m)
    {
        MsgG2CExchangeCDKey msg = (MsgG2CExchangeCDKey)m;
        CDKey = msg.CDKey;
    }
    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);
        BeginUnPack(Pos);
        CDKey = UnPackString();
        EndUnPack();
    }
    public override void Excute()
    {
        base.Excute();
        Debug.Log(m_ID + ":CDKey= " + CDKey);
    }
}
