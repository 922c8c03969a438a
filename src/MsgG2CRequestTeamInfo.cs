/*
 * Reports the kill totals of the two groups, one byte each, to GameManager.GetGroupKillMsg.
 */
using UnityEngine;
using system;

public class MsgG2CRequestTeamInfo: Msg
{
	public byte s_kill1;
	public byte s_kill2;
	
	
	
	public MsgG2CRequestTeamInfo ()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CRequestTeamInfo;
	}
	public override void CopyNew (Msg m)
	{
		MsgG2CRequestTeamInfo obj = (MsgG2CRequestTeamInfo)m;
		
		s_kill1 = obj.s_kill1;
		s_kill2 = obj.s_kill2;
		
	}
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		// Each total is a single byte, so it ranges from 0 to 255; group 1 is read before group 2.
		s_kill1 = UnPackByte();
		s_kill2 = UnPackByte();
		
		EndUnPack ();
	}
	public override void Excute ()
	{
		base.Excute ();
		GameManager.GetInstance().GetGroupKillMsg(s_kill1, s_kill2);
	}
}
