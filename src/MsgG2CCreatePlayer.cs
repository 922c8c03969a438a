/*
 * Receives the one-byte result of a character creation request and shows a message box for the
 * failure codes it handles.
 */
using UnityEngine;
using system;

public class MsgG2CCreatePlayer : Msg
{
	public byte state;
	public MsgG2CCreatePlayer()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CCreatePlayer;
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CCreatePlayer obj = (MsgG2CCreatePlayer)m;
	    state = obj.state;
	}
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
	    state = UnPackByte();
		EndUnPack ();
	}
	public override void Excute ()
	{
		base.Excute ();
		// State 0 does nothing here, 1 shows the NickNameHave box and 3 shows the MaxRole box. Any
		// other value, 2 included, is ignored.
		if(state == 0)
		{
		}else if(state == 1)
		{
			MsgTipUI.instance.ShowMsgBox((int)MsgId.NickNameHave);
		}else if(state == 3)
		{
			MsgTipUI.instance.ShowMsgBox((int)MsgId.MaxRole);
		}
	}
}
