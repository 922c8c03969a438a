/*
 * Removes a player who left the scene: the 8-byte id is read and passed to
 * GameManager.DeletePlayer.
 */
using UnityEngine;
using system;

public class MsgG2CLeaveScene : Msg
{
	public long playerGid;
	
	
	
	
	public MsgG2CLeaveScene ()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CLeaveScene;
	}
	
	public override void CopyNew (Msg m)
	{
		MsgG2CLeaveScene obj = (MsgG2CLeaveScene)m;
		playerGid = obj.playerGid;
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		playerGid = UnPackInt64();
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		// The second argument is always true for this message.
		GameManager.GetInstance ().DeletePlayer (playerGid, true);
	}
}
