/*
 * Lists the cards held by one id. Excute reports each card to GameManager.SetCardHave, one call
 * per card.
 */
using UnityEngine;
using system;

public class MsgG2CPlayerCardList: Msg
{
	public long npcGid;
	public byte cardNum;
	public short[] cardsId;
	
	public MsgG2CPlayerCardList ()
	{
		m_Length = 0;
		// The array has a fixed capacity of ten card ids, and UnPack never writes past it.
		cardsId = new short[10];
		m_ID = (int)MsgIdDefine.MsgG2CPlayerCardList;
	}
	
	public override void CopyNew (Msg m)
	{
		MsgG2CPlayerCardList obj = (MsgG2CPlayerCardList)m;
		npcGid = obj.npcGid;
		cardNum = obj.cardNum;
		cardsId = obj.cardsId;
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		npcGid = UnPackInt64();
		// The sent count is capped at the array size. For example, a count of 12 gives cardNum 10,
		// and only ten 16-bit ids are read.
		cardNum = (byte)Mathf.Min(UnPackByte(), cardsId.Length);
		
			for(int i=0; i< cardNum; i++)
			{
			  cardsId[i] = UnPackInt16();
			}
		
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		for(int i=0; i< cardNum; i++)
		{
			GameManager.GetInstance().SetCardHave(npcGid, cardsId[i]);
		}
	}
}
