/*
 * Carries the member lists of two groups, each member given as id, name and model byte. Excute
 * copies them into StaticData's group arrays, then shows the ready or prepare message depending on
 * StaticData.GameChooseMode.
 */
using UnityEngine;
using system;
public class MsgG2CPlayerSimpleInfo: Msg
{
	public byte groupNum1;
	public byte groupNum2;
	public long[] groupGid1;
	public string[] groupName1;
	public byte[] groupMid1;
	public long[] groupGid2;
	public string[] groupName2;
	public byte[] groupMid2;
	
	

	public MsgG2CPlayerSimpleInfo ()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CPlayerSimpleInfo;
		// Each group holds at most three members, and its three arrays are parallel by index.
		groupName1= new string[3];
		groupName2= new string[3];
		groupGid1 = new long[3];
		groupGid2= new long[3];
		groupMid1 = new byte[3];
		groupMid2 = new byte[3];
	}
	
	public override void CopyNew (Msg m)
	{
		MsgG2CPlayerSimpleInfo obj = (MsgG2CPlayerSimpleInfo)m;
		groupNum1 = obj.groupNum1;
		groupNum2 = obj.groupNum2;
		groupGid1 = obj.groupGid1;
		groupName1 = obj.groupName1;
		groupMid1 = obj.groupMid1;
		groupGid2 = obj.groupGid2;
	    groupName2 = obj.groupName2;
		groupMid2 = obj.groupMid2;
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		
		// Both counts are capped at 3; for example, a sent count of 5 reads only three records.
		groupNum1 = (byte)Mathf.Min(UnPackByte(), groupGid1.Length);
		// Each record is an 8-byte id, a string name and a model byte. Group 2's count is read
		// directly after group 1's records.
		for(int i=0; i<groupNum1; i++)
		{
			groupGid1[i] = UnPackInt64();
			groupName1[i] = UnPackString();
			groupMid1[i] = UnPackByte();
		}
		
		groupNum2 = (byte)Mathf.Min(UnPackByte(), groupGid2.Length);
		for(int i=0; i<groupNum2; i++)
		{
			groupGid2[i] = UnPackInt64();
			groupName2[i] = UnPackString();
			groupMid2[i] = UnPackByte();
		}
		
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		// Only the first groupNum slots of each StaticData group array are overwritten; later
		// slots keep their previous values.
		for(int i=0; i<groupNum1; i++)
		{
			StaticData.group1Name[i] = groupName1[i];
			StaticData.group1Gid[i] = groupGid1[i];
			StaticData.group1Mid[i] = groupMid1[i];
		}
		for(int i=0; i<groupNum2; i++)
		{
			StaticData.group2Name[i] = groupName2[i];
			StaticData.group2Gid[i] = groupGid2[i];
			StaticData.group2Mid[i] = groupMid2[i];
		}
		// Mode 2 shows the ready message and mode 1 the prepare message. Any other mode only
		// updates StaticData.
		if(StaticData.GameChooseMode == 2)
		{
			MainMenuManager.GetInstance().ShowReadyMsg();
		}else if(StaticData.GameChooseMode == 1)
		{
			MainMenuManager.GetInstance().ShowPrepareMsg();
		}
	}
}
