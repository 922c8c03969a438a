/*
 * Relays one player's attack, with its angle as a 16-bit value, to GameManager.SetGastAttack.
 */
using UnityEngine;
using system;

public class MsgG2CGastAttack: Msg
{
	public long playerGid;
	public short attackAngle;
	
	public MsgG2CGastAttack ()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CGastAttack;
	}
	
	public override void CopyNew (Msg m)
	{
		MsgG2CGastAttack obj = (MsgG2CGastAttack)m;
		
		playerGid = obj.playerGid;
		attackAngle = obj.attackAngle;
		
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		playerGid = UnPackInt64();
		// The angle arrives as a short, so it is a whole number, and it is passed on without
		// conversion.
		attackAngle = UnPackInt16();
		
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		GameManager.GetInstance().SetGastAttack(playerGid, attackAngle);
	}
}
