/*
 * Carries a final team match result: the winning group, the MVP id, and a per-role table of id,
 * score count, kills, deaths, group and 32-bit score. The table is passed whole to
 * GameManager.GetEndScore.
 */
using UnityEngine;
using system;
public class MsgG2CRequestEndRank : Msg
{
	public byte winGroupId;
	public long mvpGid;
	public byte roleNum;
	public long[] roleGid;
	public byte[] roleScoreNum;
	public byte[] roleKillNum;
	public byte[] roleDeadNum;
	public byte[] roleGroupId;
	
	public int[] roleScore1;
	
	public MsgG2CRequestEndRank ()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CRequestEndRank;
		// Room for six roles; all six arrays are parallel by index.
		roleGid = new long[6];
		roleScoreNum = new byte[6];
		roleKillNum = new byte[6];
		roleDeadNum = new byte[6];
		roleGroupId = new byte[6];
		roleScore1 = new int[6];
		
	}
	
	public override void CopyNew (Msg m)
	{
		MsgG2CRequestEndRank obj = (MsgG2CRequestEndRank)m;
		winGroupId = obj.winGroupId;
		mvpGid = obj.mvpGid;
		roleNum = obj.roleNum;
		roleGid = obj.roleGid;
		roleScoreNum = obj.roleScoreNum;
		roleKillNum = obj.roleKillNum;
		roleDeadNum = obj.roleDeadNum;
		roleGroupId = obj.roleGroupId;
		roleScore1 = obj.roleScore1;
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		winGroupId = UnPackByte();
		mvpGid = UnPackInt64();
		// The role count is capped at six, so a sent count of 8 becomes 6 and six records are
		// read.
		roleNum = (byte)Mathf.Min(UnPackByte(), roleGid.Length);
		for(int i=0; i<roleNum; i++)
		{
		    // Record layout: an 8-byte id, four bytes (score count, kills, deaths, group), then a
		    // 32-bit score.
		    roleGid[i] = UnPackInt64();
			roleScoreNum[i] = UnPackByte();
			roleKillNum[i] = UnPackByte();
			roleDeadNum[i] = UnPackByte();
			roleGroupId[i] = UnPackByte();
			roleScore1[i] = UnPackInt32();
		}
		
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		// The arrays travel together with roleNum, and only the first roleNum entries were filled
		// by this message.
		GameManager.GetInstance().GetEndScore(winGroupId, mvpGid, roleNum, roleGid, roleScoreNum, roleKillNum, roleDeadNum, roleGroupId, roleScore1);
	}
}
