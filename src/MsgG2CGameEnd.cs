/*
 * Delivers a single-player match result (rank, kills, score and coin) and shows it through
 * GameManager.ShowSingleEndLayer.
 */
using UnityEngine;
using system;
public class MsgG2CGameEnd : Msg
{
	public byte m_rank;
	public byte m_kill;
  
	public int m_score;
	public short m_coin;
	
	public MsgG2CGameEnd ()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CGameEnd;
	}
	public override void CopyNew (Msg m)
	{
		MsgG2CGameEnd obj = (MsgG2CGameEnd)m;
		m_rank = obj.m_rank;
		m_kill = obj.m_kill;
		m_score = obj.m_score;
		
		m_coin = obj.m_coin;
		
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		// Fields are read in wire order: two bytes for rank and kills, a 32-bit score, then a
		// 16-bit coin count. The coin value therefore stays within the short range.
		m_rank = UnPackByte();
		m_kill = UnPackByte();
		m_score = UnPackInt32();
	
		m_coin = UnPackInt16();
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		GameManager.GetInstance().ShowSingleEndLayer(m_rank, m_kill, m_score, m_coin);
	}
}
