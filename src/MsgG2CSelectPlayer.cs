/*
 * Returns the outcome of choosing a role, a role byte and a state byte, and passes both to
 * NetManager.SureSelectRole.
 */
using UnityEngine;
using system;

public class MsgG2CSelectPlayer : Msg
{
	public byte roleId;
	public byte state;
	
	public MsgG2CSelectPlayer ()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CSelectPlayer;
	}
	
	public override void CopyNew (Msg m)
	{
		MsgG2CSelectPlayer obj = (MsgG2CSelectPlayer)m;
		roleId = obj.roleId;
		state = obj.state;
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		// The role id comes before the state byte on the wire.
		roleId = UnPackByte();
		state = UnPackByte();
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		NetManager.GetInstance().SureSelectRole(roleId, state);
	}
}
