/*
 * Message 1084 returns a key-exchange result: a state byte, a prize count and, for each prize, an
 * Int32 id, an Int16 count and a type byte. Excute logs these and hands them to
 * MainMenuManager.SetExchangeRes.
 */
using UnityEngine;

public class MsgG2CExchangeCDKeyRes : Msg
{
    public byte state;
    public byte prizeNum;
    public int[] prizeId;
    public short[] prizeCount;
    public byte[] prizeType;
    public MsgG2CExchangeCDKeyRes()
    {
        m_Length = 0;
        m_ID = 1084;
        // Three slots are preallocated, and UnPack enlarges them when a message lists more prizes.
        prizeId = new int[3];
        prizeCount = new short[3];
        prizeType = new byte[3];
    }
    public override void CopyNew(Msg m)
    {
        MsgG2CExchangeCDKeyRes msg = (MsgG2CExchangeCDKeyRes)m;
        state = msg.state;
        prizeNum = msg.prizeNum;
        // Arrays are assigned by reference, so both messages then share the same three arrays.
        prizeId = msg.prizeId;
        prizeCount = msg.prizeCount;
        prizeType = msg.prizeType;
    }
    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);
        BeginUnPack(Pos);
        state = UnPackByte();
        prizeNum = UnPackByte();
        // The arrays are replaced only when too small. For example, prizeNum 5 allocates three new
        // 5-long arrays, while prizeNum 2 reuses the 3-long ones and leaves slot 2 with older
        // data. Readers must therefore stop at prizeNum.
        if (prizeNum > prizeId.Length || prizeNum > prizeCount.Length || prizeNum > prizeType.Length)
        {
            prizeId = new int[prizeNum];
            prizeCount = new short[prizeNum];
            prizeType = new byte[prizeNum];
        }
        for(int i = 0;i<prizeNum;i++)
        {
            prizeId[i] = UnPackInt32();
            prizeCount[i] = UnPackInt16();
            prizeType[i] = UnPackByte();
        }
        EndUnPack();
    }
    public override void Excute()
    {
        base.Excute();
        Debug.Log(m_ID + ": state= " + state+ ", prizeNum="+ prizeNum);
        for(int i = 0; i < prizeNum;i++)
        {
            Debug.Log("prize:"+i+": id=" + prizeId[i]+",count="+prizeCount[i]+",type="+ prizeType[i]);
        }
        ToGet();
    }
    private void ToGet()
    {
        MainMenuManager.GetInstance().SetExchangeRes(state, prizeNum, prizeId,prizeCount,prizeType);
    }
}
