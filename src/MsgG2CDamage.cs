/*
 * Carries a damage event: the damaged player's id, the amount as a 16-bit value and the attacker's
 * id. These are read in that order and passed unchanged to GameManager.SetDamage.
 */
using UnityEngine;
using system;

public class MsgG2CDamage: Msg
{
	public long playerGid;
	public short damage;
	public long attackGid;
	
	public MsgG2CDamage ()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CDamage;
	}
	
	public override void CopyNew (Msg m)
	{
		MsgG2CDamage obj = (MsgG2CDamage)m;
		playerGid = obj.playerGid;
		damage = obj.damage;
		attackGid = obj.attackGid;
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		// The read order is the wire layout: an 8-byte id, a 2-byte damage value, then an 8-byte
		// attacker id.
		playerGid = UnPackInt64();
        damage = UnPackInt16();
		attackGid = UnPackInt64();
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		GameManager.GetInstance ().SetDamage (playerGid, damage, attackGid);
	}
}
