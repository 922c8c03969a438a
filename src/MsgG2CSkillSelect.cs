/*
 * Offers three skill choices as 16-bit ids, read in order and passed to GameManager.GetCardChoose.
 */
using UnityEngine;
using system;

public class MsgG2CSkillSelect : Msg
{
	public short skill1;
	public short skill2;
	public short skill3;
	
   public MsgG2CSkillSelect()
	{
		m_Length = 0;
		m_ID = (int)MsgIdDefine.MsgG2CSkillSelect;
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CSkillSelect obj = (MsgG2CSkillSelect)m;
		
		skill1 = obj.skill1;
		skill2 = obj.skill2;
		skill3 = obj.skill3;
		
	}
	
	public override void UnPack (byte[] bs, int Pos, int Length)
	{
		base.UnPack (bs, Pos, Length);
		BeginUnPack (Pos);
		skill1 = UnPackInt16();
		skill2 = UnPackInt16();
		skill3 = UnPackInt16();
		
		EndUnPack ();
	}
	
	public override void Excute ()
	{
		base.Excute ();
		// Order is preserved: skill1, skill2 and skill3 become the first, second and third
		// arguments.
		GameManager.GetInstance().GetCardChoose(skill1, skill2, skill3);
	}
}
