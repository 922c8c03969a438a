/*
 * Reports the result of a skill pick: a state byte, the 16-bit skill id and a player id, forwarded
 * to GameManager.SetCardChooseRe.
 */
using UnityEngine;
using system;

public class MsgG2CSkillSelectState : Msg
{
	public byte state;
	public short skillId;
	public long playerGid;
	
	
	
	public MsgG2CSkillSelectState()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CSkillSelectState;
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CSkillSelectState obj = (MsgG2CSkillSelectState)m;
		
		state = obj.state;
		skillId = obj.skillId;
		playerGid = obj.playerGid;
	
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		// Wire order is state, skill id, then the 8-byte player id. Reading them in another order
		// shifts all three values.
		state = UnPackByte();
		skillId = UnPackInt16();
		playerGid = UnPackInt64();
		
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		
	    GameManager.GetInstance().SetCardChooseRe(state, skillId, playerGid);
	}
}
