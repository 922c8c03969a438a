/*
 * Describes another player for the client to create: identity, type, name, direction, position,
 * health, experience, level, move state, group, four float values, model, appearance part ids and
 * weapon ids. UnPack reads these in wire order. Excute hands them all to GameManager.CreatePlayer
 * with true as its first argument.
 */
using UnityEngine;
using system;
public class MsgG2COtherPlayerInfo: Msg
{
	
	public long pGid;
	public byte pType;
	public string pName;
	public float pDir;
	public float pPosX;
	public float pPosY;
	public short pNowHp;
	public short pMaxHp;
	public int pExp;
	public byte pLevel;
	
	public byte moveState;
	public byte groupId;
	
	public float p_value1;
	public float p_value2;
	public float p_value3;
	public float p_value4;
	
	public int p_wpnListId;
	public byte p_modelId;
	
	/// <summary>
	/// These appearance part ids arrive on the wire in a different order than they are declared
	/// here; UnPack is the reference for that order.
	/// </summary>
	public int p_eyebrowId;
	public int p_eyeId;
	public int p_mouthId;
	public int p_clothId;
	public int p_pantsId;
	public int p_hairId;
	public int p_shoesId;
	public int p_dress1Id;
	public int p_dress2Id;
	
	public int p_wpnGid;
	
	
	
	public MsgG2COtherPlayerInfo ()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2COtherPlayerInfo;
	}
	
	public override void CopyNew (Msg m)
	{
		MsgG2COtherPlayerInfo obj = (MsgG2COtherPlayerInfo)m;
		pGid   = obj.pGid;  
		pType = obj.pType;  
		pName = obj.pName; 
		pDir = obj.pDir;  
		pPosX = obj.pPosX;  
		pPosY = obj.pPosY;  
		pNowHp = obj.pNowHp;  
		pMaxHp = obj.pMaxHp;  
		pExp = obj.pExp;  
		pLevel = obj.pLevel;
		
		moveState = obj.moveState;
		groupId = obj.groupId;
		
	    p_value1 = obj.p_value1;
		p_value2 = obj.p_value2;
		p_value3 = obj.p_value3;
		p_value4 = obj.p_value4;
		p_wpnListId = obj.p_wpnListId;
		p_modelId = obj.p_modelId;
		
		p_eyebrowId = obj.p_eyebrowId;
		p_eyeId = obj.p_eyeId;
		p_mouthId = obj.p_mouthId;
		p_clothId = obj.p_clothId;
		p_pantsId = obj.p_pantsId;
		p_hairId = obj.p_hairId;
		p_shoesId = obj.p_shoesId;
		p_dress1Id = obj.p_dress1Id; 
		p_dress2Id = obj.p_dress2Id;
		p_wpnGid = obj.p_wpnGid;
		
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		// Each read consumes the next field, so this sequence is the message layout, and inserting
		// or moving a read shifts every later value.
		pGid =  UnPackInt64();
		pType = UnPackByte();
		pName = UnPackString();
		pDir = UnPackFloat();
		pPosX = UnPackFloat();
		pPosY = UnPackFloat();
		pNowHp = UnPackInt16();
		pMaxHp = UnPackInt16();
		pExp = UnPackInt32();
	    pLevel = UnPackByte();
		moveState = UnPackByte();
		groupId = UnPackByte();
		p_value1 = UnPackFloat();
		p_value2 = UnPackFloat();
		p_value3 = UnPackFloat();
		p_value4 = UnPackFloat();
		p_wpnListId = UnPackInt32();
		p_modelId = UnPackByte();
		
		p_eyebrowId = UnPackInt32();
		p_eyeId = UnPackInt32();
		p_mouthId = UnPackInt32();
		// On the wire, hair comes before cloth and pants, unlike the declaration and CopyNew
		// order, so swapping these reads would put hair values into the cloth or pants fields.
		p_hairId = UnPackInt32();
	    p_clothId = UnPackInt32();
		p_pantsId = UnPackInt32();
		p_shoesId = UnPackInt32();
		p_dress1Id = UnPackInt32();
		p_dress2Id = UnPackInt32();
		p_wpnGid = UnPackInt32();

		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		// CreatePlayer takes its arguments in yet another order. Model id comes before the player
		// id, position is packed into a Vector2, max HP precedes current HP, weapon gid precedes
		// weapon list id, and eye precedes eyebrow. Match each argument by position, not by field
		// order.
		GameManager.GetInstance ().CreatePlayer (true, pType, p_modelId,  pGid, pName, new Vector2 (pPosX, pPosY), pDir, pMaxHp, pNowHp, pExp, pLevel, 
		                                         moveState, groupId, p_value1, p_value2, p_value3, p_value4, p_wpnGid, p_wpnListId, 
		                                         p_eyeId, p_eyebrowId, p_mouthId, p_clothId, p_pantsId, p_hairId, p_shoesId, p_dress1Id, p_dress2Id);
	}
}
