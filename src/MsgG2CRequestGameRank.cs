/*
 * Delivers the in-match leaderboard: the own rank, score and kills, then up to ten entries of
 * name, score and kills. Everything is passed to GameManager.getRankMsg.
 */
using UnityEngine;
using system;
public class MsgG2CRequestGameRank: Msg
{
	 public byte ownRank;
	 public int ownScore;
	    public byte ownkill;
	 public byte allNum;
	 public string[] scoreName;
	 public int[] scoreNum;
	    public byte[] killNum;
	
	
	public MsgG2CRequestGameRank ()
	{
		m_Length = 0;
		scoreName=new string[10];
		scoreNum=new int[10];
		killNum = new byte[10];
		m_ID = (int)MsgIdDefine.MsgG2CRequestGameRank;
	}
	
	public override void CopyNew (Msg m)
	{
		MsgG2CRequestGameRank obj = (MsgG2CRequestGameRank)m;
		ownRank = obj.ownRank;
		ownScore = obj.ownScore;
		ownkill = obj.ownkill;
		allNum = obj.allNum;
		scoreName=obj.scoreName;
		scoreNum=obj.scoreNum;
		killNum = obj.killNum;
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		
		ownRank = UnPackByte();
		ownScore = UnPackInt32();
		ownkill = UnPackByte();
		// The entry count is capped at ten, so a sent count of 15 reads ten entries.
		allNum = (byte)Mathf.Min(UnPackByte(), scoreName.Length);
		for(int i=0; i<allNum; i++)
		{
			// Each entry is a string name, a 32-bit score and a kill byte, in that order.
			scoreName[i] = UnPackString();
			scoreNum[i] = UnPackInt32();
			killNum[i] = UnPackByte();
		}
		
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		// The arrays are passed with allNum, and only that many leading entries come from this
		// message.
		GameManager.GetInstance().getRankMsg(ownRank, ownScore, ownkill, allNum, scoreName, scoreNum, killNum);
	}
}
