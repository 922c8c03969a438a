/*
 * Creates or removes map props. A state byte chooses the layout: 0 is a list of new props with
 * positions, and 1 is a list of removed props followed by another player's id. Excute sends these
 * to CreateProp or DeleteProp.
 */
using UnityEngine;
using system;

public class MsgG2CPowerNode : Msg
{
	public byte propState;
	
	public int propNum;
	/// <summary>
	/// Parallel arrays with room for 300 props; index i in each array describes the same prop.
	/// </summary>
	public int[] propId = new int[300];
	public byte[] propType = new byte[300];
	public byte[] propValue = new byte[300];
	public int[] propPosX = new  int[300];
	public int[] propPosY = new int[300];
	
	public long otherGid;
	
	
	
	public MsgG2CPowerNode()
	{
		m_Length = 0;
		// The id registered for this class is MsgG2CPropNode.
		m_ID = (int)MsgIdDefine.MsgG2CPropNode;
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CPowerNode obj = (MsgG2CPowerNode)m;
		
		propState     = obj.propState;
		propNum       = obj.propNum;      
		propId        = obj.propId;      
		propType      = obj.propType;      
		propValue     = obj.propValue;      
		propPosX      = obj.propPosX;      
		propPosY      = obj.propPosY; 
		otherGid	  = obj.otherGid;
	}
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack(bs, Pos, Length);
		BeginUnPack(Pos);
		
		propState = UnPackByte();
		if(propState == 0)
		{
			// The 32-bit count is clamped to 0..300. A negative count reads no records, and a
			// count of 450 reads only 300.
			propNum   = Mathf.Clamp(UnPackInt32(), 0, propId.Length);
		
			for(int i=0; i< propNum; i++)
			{
				// Each created prop is an id, a type byte, a value byte and two 32-bit
				// coordinates.
				propId[i] = UnPackInt32();
				propType[i] = UnPackByte();
				propValue[i] = UnPackByte();
				propPosX[i] = UnPackInt32();
				propPosY[i] = UnPackInt32();
			}
		
		}else if(propState == 1)
		{
			
			propNum = Mathf.Clamp(UnPackInt32(), 0, propId.Length);
			for(int i=0; i<propNum; i++)
			{
				// Removal records carry no coordinates, and otherGid is read once, after the whole
				// list.
				propId[i] = UnPackInt32();
				propType[i] = UnPackByte();
				propValue[i] = UnPackByte();
			}
			otherGid = UnPackInt64();
		}
		
		EndUnPack();
	}
	

	public override void Excute ()
	{
		base.Excute ();
		// CreateProp receives the count and all the arrays in one call. Removal calls DeleteProp
		// once per prop, each time with the same otherGid. Any other state byte reads nothing more
		// and does nothing.
		if(propState == 0)
		{
			GameManager.GetInstance().CreateProp(propNum, propId, propType, propValue, propPosX, propPosY);
		}else if(propState == 1)
		{
			for(int i=0; i< propNum; i++)
			{
				GameManager.GetInstance().DeleteProp(propId[i], propType[i], propValue[i], otherGid);
			}
		}
	}
}
