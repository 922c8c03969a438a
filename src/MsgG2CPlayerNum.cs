/*
 * Delivers the role list at login: a count, then one record per role with name, model index, face
 * part ids, four byte values and clothing ids. UnPack fills parallel arrays of four slots. Excute
 * copies them into StaticData's role arrays and tells LoginManager whether any role exists.
 * Outside the login scene the message is only logged.
 */
using UnityEngine;
using system;

public class MsgG2CPlayerNum : Msg
{
	public byte roleNum;
	public string[] roleName;
	public byte[] roleIndex;
	
	public int[] roleEyebrow;
	public int[] roleEye;
	public int[] roleMouth;
	public byte[] roleValue1;
	public byte[] roleValue2;
	public byte[] roleValue3;
	public byte[] roleValue4;
	public int[] roleHair;
	public int[] roleCloth;
	public int[] rolePants;
	public int[] roleShoes;
	public int[] roleDress1;
	public int[] roleDress2;
	
	public MsgG2CPlayerNum ()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CPlayerNum;
		// Every array has four slots, and index i in each array belongs to the same role.
		roleName = new string[4];
		roleIndex = new byte[4];
		
		roleEyebrow= new int[4];
		roleEye= new int[4];
		roleMouth= new int[4];
		roleValue1= new byte[4];
		roleValue2= new byte[4];
		roleValue3= new byte[4];
	    roleValue4= new byte[4];
		roleHair= new int[4];
		roleCloth= new int[4];
		rolePants= new int[4];
		roleShoes= new int[4];
		roleDress1 = new int[4];
		roleDress2 = new int[4];
	}
	
	public override void CopyNew (Msg m)
	{
		MsgG2CPlayerNum obj = (MsgG2CPlayerNum)m;
		roleNum = obj.roleNum;
		// CopyNew makes both messages share the same arrays by reference rather than copying their
		// contents.
		roleName = obj.roleName;
		roleIndex = obj.roleIndex;
		
		roleEyebrow = obj.roleEyebrow;
		roleEye  = obj.roleEye;
		roleMouth = obj.roleMouth;
		roleValue1 = obj.roleValue1;
		roleValue2 = obj.roleValue2;
		roleValue3 = obj.roleValue3;
		roleValue4 = obj.roleValue4;
		roleHair = obj.roleHair;
		roleCloth = obj.roleCloth;
		rolePants = obj.rolePants;
		roleShoes = obj.roleShoes;
		roleDress1 = obj.roleDress1;
		roleDress2 = obj.roleDress2;
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		// The count is capped at the array length, so a sent count of 6 becomes 4 and only four
		// records are read.
		roleNum = (byte)Mathf.Min(UnPackByte(), roleName.Length);
		if(roleNum > 0)
		{
			for(int i=0; i<roleNum; i++)
			{
		     // Per role, the wire order is a string name, a model byte, three 32-bit face ids,
		     // four bytes, then six 32-bit clothing ids. Reading any field out of order shifts
		     // every later value.
		     roleName[i] = UnPackString();
			 roleIndex[i] = UnPackByte();
			 
			 roleEyebrow[i] = UnPackInt32();
			 roleEye[i] = UnPackInt32();
			 roleMouth[i] = UnPackInt32();
			 roleValue1[i] = UnPackByte();
			 roleValue2[i] = UnPackByte();
			 roleValue3[i] = UnPackByte();
			 roleValue4[i] = UnPackByte();
			 roleHair[i] = UnPackInt32();
			 roleCloth[i] = UnPackInt32();
			 rolePants[i] = UnPackInt32();
			 roleShoes[i] = UnPackInt32();
			 roleDress1[i] = UnPackInt32();
			 roleDress2[i] = UnPackInt32();
			}
		}
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		if(StaticData.nowSceneId == (int)Game_Type.Game_Login)
		{
			// roles_num is stored even when it is zero, so an empty list records 0 before
			// EnterNext(0) is called.
			StaticData.roles_num = roleNum;
			if(roleNum > 0)
			{
				for(int i=0; i< roleNum; i++)
				{
				   // Each StaticData role array needs at least roleNum slots. roleIndex is stored
				   // as roles_modelId.
				   StaticData.roles_name[i] = roleName[i];
				   StaticData.roles_modelId[i] = roleIndex[i];
				   
				   StaticData.roles_eyebrowId[i] = roleEyebrow[i];
				   StaticData.roles_eyeId[i] = roleEye[i];
				   StaticData.roles_mouthId[i] = roleMouth[i];
				   StaticData.roles_value1[i] = roleValue1[i];
				   StaticData.roles_value2[i] = roleValue2[i];
				   StaticData.roles_value3[i] = roleValue3[i];
				   StaticData.roles_value4[i] = roleValue4[i];
				   StaticData.roles_hairId[i] = roleHair[i]; 
				   StaticData.roles_clothId[i] = roleCloth[i];
			       StaticData.roles_pantsId[i] = rolePants[i]; 
				   StaticData.roles_shoesId[i] = roleShoes[i]; 
				   StaticData.roles_dress1Id[i] = roleDress1[i];
				   StaticData.roles_dress2Id[i] = roleDress2[i]; 
				}
				// EnterNext receives 1 when at least one role exists and 0 otherwise.
				LoginManager.GetInstance().EnterNext(1);
			}else
			{
				LoginManager.GetInstance().EnterNext(0);
			}
		}
		else
		{
			Debug.Log("already  get msg");
		}
		
		
	}
}
