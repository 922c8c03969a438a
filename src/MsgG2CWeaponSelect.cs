/*
 * Unpacks a state byte, a 32-bit weapon id and an 8-byte player id and hands them to
 * GameManager.setWeaponRe.
 */
using UnityEngine;
using system;

/// <summary>
/// Result of a weapon pick for a player.
/// </summary>
public class MsgG2CWeaponSelect : Msg
{
	public byte state;
	public int wpnId;
	public long playerGid;
	
	
	
	public MsgG2CWeaponSelect()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CWeaponSelect;
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CWeaponSelect obj = (MsgG2CWeaponSelect)m;
		
		state = obj.state;
		wpnId = obj.wpnId;
		playerGid = obj.playerGid;
	
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		// Wire order is state, weapon id, then player id.
		state = UnPackByte();
		wpnId = UnPackInt32();
		playerGid = UnPackInt64();
		
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		// setWeaponRe takes the player id before the weapon id, which is the reverse of the wire
		// order.
		GameManager.GetInstance().setWeaponRe(state,playerGid, wpnId);
	}
}
