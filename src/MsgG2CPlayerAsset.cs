/*
 * Message 1081 carries three Int32 asset totals, read in the order coins, diamonds, parts. Excute
 * copies them into StaticData.role_prop1, role_prop2 and materialNum.
 */
using UnityEngine;

public class MsgG2CPlayerAsset : Msg
{
    public int m_PlayerCoinNum;
    public int m_PlayerDiaNum;
    public int m_PayerPartsNum;
    public MsgG2CPlayerAsset()
    {
        m_Length = 0;
        m_ID = 1081;
    }
    public override void CopyNew(Msg m)
    {
        MsgG2CPlayerAsset msg = (MsgG2CPlayerAsset)m;
        m_PlayerCoinNum = msg.m_PlayerCoinNum;
        m_PlayerDiaNum = msg.m_PlayerDiaNum;
        m_PayerPartsNum = msg.m_PayerPartsNum;
    }
    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);
        BeginUnPack(Pos);
        m_PlayerCoinNum = UnPackInt32();
        m_PlayerDiaNum = UnPackInt32();
        m_PayerPartsNum = UnPackInt32();
        EndUnPack();
    }
    public override void Excute()
    {
        base.Excute();
        StaticData.role_prop1 = m_PlayerCoinNum;
        StaticData.role_prop2 = m_PlayerDiaNum;
        StaticData.materialNum = m_PayerPartsNum;
        // The three money displays are refreshed only in scene 1. In other scenes the new totals
        // stay in StaticData until something reads them.
        if(StaticData.nowSceneId == 1)
        {
            MainMenuManager.GetInstance().UpdateMoneyShow(0);
            MainMenuManager.GetInstance().UpdateMoneyShow(1);
            MainMenuManager.GetInstance().UpdateMoneyShow(2);
          
        }
    }
}
