/*
 * Unpacks the reply to a card group save: a group byte and two 16-bit card ids. Excute logs the
 * message id.
 */
using UnityEngine;
using system;

public class MsgG2CSaveCardGroup : Msg
{
	public byte cardGroupId;
	public short cardNewId;
	public short cardLastId;
	
	public  MsgG2CSaveCardGroup()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CSaveCardGroup;
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CSaveCardGroup obj = (MsgG2CSaveCardGroup)m;
		cardGroupId = obj.cardGroupId;
		cardNewId = obj.cardNewId;
		cardLastId = obj.cardLastId;
	}
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		// Wire order: the group byte, the new card id, then the previous card id.
		cardGroupId = UnPackByte();
		cardNewId = UnPackInt16();
		cardLastId = UnPackInt16();
		
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		Debug.Log(m_ID+".....");
	}
}
