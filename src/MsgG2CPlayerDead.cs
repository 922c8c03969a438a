/*
 * Carries death results: survival time, experience, coin and revive time. Excute sets
 * StaticData.PlayerAliveSatate to false before showing the end layer with these four values.
 */
using UnityEngine;
using system;



public class MsgG2CPlayerDead : Msg
{
	 public short p_time;
	 public int p_exp;
	 public int p_coin;
	 public short p_reliveTime;
	
	public MsgG2CPlayerDead ()
	{
	    m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CPlayerDead;	
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CPlayerDead obj = (MsgG2CPlayerDead)m;
		p_time = obj.p_time;
		p_exp = obj.p_exp;
		p_coin = obj.p_coin;
		p_reliveTime = obj.p_reliveTime;
	}
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		// Wire layout: 16-bit time, 32-bit experience, 32-bit coin, 16-bit revive time.
		p_time = UnPackInt16();
		p_exp = UnPackInt32();
		p_coin = UnPackInt32();
	    p_reliveTime = UnPackInt16();
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		StaticData.PlayerAliveSatate = false;
		GameManager.GetInstance().ShowEndLayer(p_time, p_exp, p_coin ,p_reliveTime);
	}
}
