/*
 * Message 1080 carries a purchase result. UnPack reads state, type, an Int16 num and dayNum in
 * that order, and Excute passes them to the main menu and refreshes money display 0.
 */
using UnityEngine;

public class MsgG2CBuy : Msg
{
    public byte state;
    public byte type;
    public short num;
    public byte dayNum;
    public MsgG2CBuy()
    {
        m_Length = 0;
        m_ID = 1080;
    }
    public override void CopyNew(Msg m)
    {
        MsgG2CBuy msg = (MsgG2CBuy)m;
        state = msg.state;
        type = msg.type;
        num = msg.num;
        dayNum = msg.dayNum;
    }
    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);
        BeginUnPack(Pos);
        state = UnPackByte();
        type = UnPackByte();
        num = UnPackInt16();
        dayNum = UnPackByte();
        EndUnPack();
    }
    public override void Excute()
    {
        base.Excute();
        // Only a type 1 result with state 0 stores dayNum in StaticData.dayNUM, but every result
        // still reaches SetBuyState.
        if(type == 1 && state == 0)
        {
            StaticData.dayNUM = dayNum;
        }
        MainMenuManager.GetInstance().SetBuyState(state, type, num, dayNum);
        MainMenuManager.GetInstance().UpdateMoneyShow(0);
        
    }
}
