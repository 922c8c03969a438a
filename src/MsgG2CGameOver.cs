/*
 * Reports a kill by carrying the dead player's id and the killer's id.
 */
using UnityEngine;
using system;

public class MsgG2CGameOver: Msg
{
	public long deadGid;
	public long killerGid;
	
	public MsgG2CGameOver ()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CGameOver;
	}
	
	public override void CopyNew (Msg m)
	{
		MsgG2CGameOver obj = (MsgG2CGameOver)m;
		deadGid = obj.deadGid;
		killerGid = obj.killerGid;
		
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		deadGid = UnPackInt64();
		killerGid = UnPackInt64();
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		// When the dead id equals StaticData.PlayerGid, the joystick state is set to false first.
		// SetKillExp runs for every kill, whether or not the local id matched.
		if(deadGid == StaticData.PlayerGid)
		{
		  GameManager.GetInstance().setJoyState(false);
		}
		GameManager.GetInstance().SetKillExp(deadGid, killerGid);
	}
}
