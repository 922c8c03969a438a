/*
 * Updates a player's health and level: an 8-byte id, a 16-bit HP value and a level byte, forwarded
 * to GameManager.SetNpcStatus.
 */
using UnityEngine;
using system;

public class MsgG2CPlayerStatus : Msg
{
	public long pGid;
    public short pHp;
	public byte pLevel;
	
	
	public MsgG2CPlayerStatus()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CPlayerStatus;
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CPlayerStatus obj = (MsgG2CPlayerStatus)m;
		
		pGid = obj.pGid;
		pHp = obj.pHp;
		pLevel = obj.pLevel;
		
	}
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		pGid = UnPackInt64();
		// HP is a short, so the largest value this message can carry is 32767.
		pHp = UnPackInt16();
		pLevel = UnPackByte();
		
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		GameManager.GetInstance().SetNpcStatus(pGid, pHp, pLevel);
		
	}
}
