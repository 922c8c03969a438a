/*
 * Delivers four 32-bit weapon ids to choose from and passes them to GameManager.GetWpnChoose.
 */
using UnityEngine;
using system;
public class MsgG2CWeaponSelectList : Msg
{
	public int[] wpnList;
	
 	public MsgG2CWeaponSelectList()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CWeaponSelectList;
		// The list has a fixed size of four. No count is sent, and UnPack always reads four ids.
		wpnList = new int[4];
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CWeaponSelectList obj = (MsgG2CWeaponSelectList)m;
		// The source message's array is shared by reference, not copied.
		wpnList = obj.wpnList;
	}
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		wpnList[0] = UnPackInt32();
		wpnList[1] = UnPackInt32();
		wpnList[2] = UnPackInt32();
		wpnList[3] = UnPackInt32();
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		 GameManager.GetInstance().GetWpnChoose(wpnList[0], wpnList[1], wpnList[2], wpnList[3]);
	}
}
