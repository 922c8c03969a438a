/*
 * Updates a player's position from the server: an 8-byte id followed by two floats, passed to
 * GameManager.SetNpcMove.
 */
using UnityEngine;
using system;

public class MsgG2CMove : Msg
{
	 public long playerGid;
	 public float posX;
	 public float posY;
	
	public MsgG2CMove ()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CMove;
	}
	
	public override void CopyNew (Msg m)
	{
		MsgG2CMove obj = (MsgG2CMove)m;
		playerGid = obj.playerGid;
		posX = obj.posX;
		posY = obj.posY;
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		playerGid = UnPackInt64();
        posX = UnPackFloat();
        posY = UnPackFloat();
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		// Coordinates are handed over exactly as received, with no smoothing or conversion here.
		GameManager.GetInstance ().SetNpcMove (playerGid, posX, posY);
	}
}
