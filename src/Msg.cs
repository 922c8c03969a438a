/*
 * Defines the message objects that are packed for sending or filled from received frames, and a
 * registry that maps message IDs to them. Each subclass sets its ID in its constructor. MsgManager
 * keeps one instance per ID, and MNet.Recv reuses that instance, calling UnPack and then Excute
 * for every frame with that ID. For sending, BeginPack writes a header, the Pack helpers add to
 * m_Length, EndPack patches the total into the header and Send flushes it. AddNewMsg builds a
 * fresh instance of the same class and copies the fields into it with CopyNew, then queues it in
 * msgList, which GetFirstMsg and DeletMsg read in first-in, first-out order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
public class Msg
{

	/// <summary>
	/// Running frame length in bytes, header included, counted by the Pack helpers and written into
	/// the header by EndPack.
	/// </summary>
	public short m_Length;
	/// <summary>
	/// Message ID written into the header and used as the key in MsgManager.
	/// </summary>
	public short m_ID;
	/*
						0	2位 用于置前长度
						2	2位 协议号
						4   数据内容
						*/
	public Msg()
	{
		m_Length = 0; m_ID = 0;
	}
	public void PackHead()
	{
		// Starts at 0, and the two header fields below add 2 each, so the length after the header
		// is 4.
		m_Length = 0;
		PackInt16(m_Length);
		PackInt16(m_ID);
	}
	/// <summary>
	/// Flushes whatever has been packed into the shared send buffer, not only this message's
	/// fields.
	/// </summary>
	public void Send()
	{
		MNet.Get().Send();
	}
	public virtual void Excute()
	{
	}
	/// <summary>
	/// The base version produces a header-only frame with length 4.
	/// </summary>
	public virtual void Pack()
	{
		BeginPack();
		EndPack();
	}
	/// <summary>
	/// Subclasses read from the shared receive buffer through the MNet cursor after
	/// BeginUnPack(Pos); they don't use the bs and Length arguments.
	/// </summary>
	public virtual void UnPack(Byte[] bs, int Pos, int Length)
	{
	}
	/// <summary>
	/// Resets the shared send cursor, so packing two messages at once is not possible.
	/// </summary>
	public void BeginPack()
	{
		MNet.BeginPack();
		PackHead();
	}
	public void EndPack()
	{
		// Example: a header followed by PackString("ab") gives m_Length 4 + 4 = 8, written at
		// offset 0.
		MNet.RePackInt16(m_Length, 0);
		MNet.EndPack();
	}
	public void PackByte(byte b)
	{
		MNet.PackByte(b); m_Length += 1;
	}
	public void PackInt16(Int16 i)
	{
		MNet.PackInt16(i); m_Length += 2;
	}
	public void PackInt32(Int32 i)
	{
		MNet.PackInt32(i); m_Length += 4;
	}

	public void PackFloat(float i)
	{
		MNet.PackFloat(i); m_Length += 4;
	}

	public void PackInt64(Int64 i)
	{
		MNet.PackInt64(i); m_Length += 8;
	}

	/// <summary>
	/// Adds the 2-byte prefix plus the UTF-8 byte count that MNet.PackString reports.
	/// </summary>
	public void PackString(String s)
	{
		m_Length += MNet.PackString(s);
	}



	public void BeginUnPack(int Index)
	{
		MNet.BeginUnPack(Index);
	}
	public void EndUnPack()
	{
		MNet.EndUnPack();
	}
	public byte UnPackByte()
	{
		return MNet.UnPackByte();
	}
	public Int16 UnPackInt16()
	{
		return MNet.UnPackInt16();
	}
	public Int32 UnPackInt32()
	{
		return MNet.UnPackInt32();
	}
	public float UnPackFloat()
	{
		return MNet.UnPackFloat();
	}

	public Int64 UnPackInt64()
	{
		return MNet.UnPackInt64();
	}
	public String UnPackString()
	{
		return MNet.UnPackString();
	}
	public virtual void CopyNew(Msg m)
	{
	}
}
public class MsgManager
{
	/// <summary>
	/// Queue of copies made by AddNewMsg, shared by all users of the class.
	/// </summary>
	public static List<Msg> msgList = new List<Msg>();
	private static MsgManager ms_Ptr = null;
	/// <summary>
	/// One reusable instance per message ID, filled by RegMsg.
	/// </summary>
	public IDictionary<int, Msg> m_MsgDic;
	public MsgManager()
	{
		m_MsgDic = new Dictionary<int, Msg>();
	}
	public static MsgManager Get()
	{
		// RegMsg runs once, when the registry is first created.
		if (ms_Ptr == null)
		{
			ms_Ptr = new MsgManager();
			ms_Ptr.RegMsg();
		}
		return ms_Ptr;
	}
	public Msg GetMsg(int TypeID)
	{
		try
		{
			// An unknown ID makes the indexer throw KeyNotFoundException; it is logged and the
			// method returns null, which Recv reports as a wrong ID.
			return m_MsgDic[TypeID];
		}
		catch (Exception e)
		{
			Debug.LogError("TypeID  error: " + e);
		}
		return null;
	}

	public void RegMsg()
	{
		// Dictionary.Add throws on a duplicate key, so two classes with the same m_ID would make
		// the first Get fail.
		Msg m = null;
		m = new MsgB2CLoginRet();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CLoginRet();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CPlayerMain();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CEnterSceneRet();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CSkinList();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CUseSkin();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2COtherPlayerInfo();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CMove();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CPowerNode();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CLeaveScene();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CRequestGameRank();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CGameOver();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CContinuGame();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CGastAttack();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CPlayerStatus();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CSkillSelect();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CSkillSelectState();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CGameEnd();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CRequestEndRank();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CDamage();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CPlayerNum();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CCreatePlayer();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CSelectPlayer();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CSaveCardGroup();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CWeaponSelectList();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CWeaponSelect();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CPlayerSimpleInfo();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CPlayerCardList();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CPlayerDead();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CRequestTeamInfo();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CDeleteCard();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CBuySkinRe();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CCheckTime();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CConfirmEnter();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CConfirmReady();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CGastSkill();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CSkillEffect();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CRelive();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CMainCount();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CLoadSceneOK();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CWeaponList();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CSaleWeapon();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CResolveWeapon();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CAddBagNum();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CMaterial();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CChestPower();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2COpenChestRes();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CWeapon();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CWeaponLevelUpRes();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CWeaponUpgradeRes();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CFittings();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CEquipFittingRes();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CTakeDownFittingRes();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CSaleFittingRes();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CTask();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CTaskRewardRes();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CBuy();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CPlayerAsset();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CGuide();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CExchangeCDKey();
		m_MsgDic.Add(m.m_ID, m);

		m = new MsgG2CExchangeCDKeyRes();
		m_MsgDic.Add(m.m_ID, m);




	}

	public void AddNewMsg(Msg m)
	{
		Msg msg = null;
		// Each case must match the ID that the class's constructor sets, because CopyNew casts m
		// to its own class and a mismatch throws InvalidCastException. IDs with no case are not
		// queued.
		switch (m.m_ID)
		{
			case 2:
				msg = new MsgB2CLoginRet();
				break;
			case 1002:
				msg = new MsgG2CLoginRet();
				break;
			case 1003:
				msg = new MsgG2CPlayerMain();
				break;
			case 1005:
				msg = new MsgG2CEnterSceneRet();
				break;
			case 1018:
				msg = new MsgG2CSkinList();
				break;
			case 1019:
				msg = new MsgG2CUseSkin();
				break;
			case 1007:
				msg = new MsgG2COtherPlayerInfo();
				break;
			case 1010:
				msg = new MsgG2CMove();
				break;
			case 1012:
				msg = new MsgG2CPowerNode();
				break;
			case 1009:
				msg = new MsgG2CLeaveScene();
				break;
			case 1021:
				msg = new MsgG2CRequestGameRank();
				break;
			case 1016:
				msg = new MsgG2CGameOver();
				break;
			case 1017:
				msg = new MsgG2CContinuGame();
				break;
			case 1030:
				msg = new MsgG2CGastAttack();
				break;
			case 1031:
				msg = new MsgG2CPlayerStatus();
				break;
			case 1033:
				msg = new MsgG2CSkillSelect();
				break;
			case 1034:
				msg = new MsgG2CSkillSelectState();
				break;
			case 1025:
				msg = new MsgG2CGameEnd();
				break;
			case 1026:
				msg = new MsgG2CRequestEndRank();
				break;
			case 1035:
				msg = new MsgG2CDamage();
				break;
			case 1036:
				msg = new MsgG2CPlayerNum();
				break;
			case 1037:
				msg = new MsgG2CCreatePlayer();
				break;
			case 1038:
				msg = new MsgG2CSelectPlayer();
				break;
			case 1040:
				msg = new MsgG2CSaveCardGroup();
				break;
			case 1041:
				msg = new MsgG2CWeaponSelectList();
				break;
			case 1042:
				msg = new MsgG2CWeaponSelect();
				break;
			case 1043:
				msg = new MsgG2CPlayerSimpleInfo();
				break;
			case 1044:
				msg = new MsgG2CPlayerCardList();
				break;
			case 1045:
				msg = new MsgG2CPlayerDead();
				break;
			case 1046:
				msg = new MsgG2CRequestTeamInfo();
				break;
			case 1047:
				msg = new MsgG2CDeleteCard();
				break;
			case 1020:
				msg = new MsgG2CBuySkinRe();
				break;
			case 1029:
				msg = new MsgG2CCheckTime();
				break;
			case 1048:
				msg = new MsgG2CConfirmEnter();
				break;
			case 1049:
				msg = new MsgG2CConfirmReady();
				break;
			case 1050:
				msg = new MsgG2CGastSkill();
				break;
			case 1051:
				msg = new MsgG2CSkillEffect();
				break;
			case 1052:
				msg = new MsgG2CRelive();
				break;
			case 1053:
				msg = new MsgG2CMainCount();
				break;
			case 1054:
				msg = new MsgG2CLoadSceneOK();
				break;
			case 1055:
				msg = new MsgG2CWeaponList();
				break;
			case 1056:
				msg = new MsgG2CSaleWeapon();
				break;
			case 1057:
				msg = new MsgG2CResolveWeapon();
				break;
			case 1059:
				msg = new MsgG2CAddBagNum();
				break;
			case 1058:
				msg = new MsgG2CMaterial();
				break;
			case 1060:
				msg = new MsgG2CChestPower();
				break;
			case 1062:
				msg = new MsgG2COpenChestRes();
				break;
			case 1063:
				msg = new MsgG2CWeapon();
				break;
			case 1065:
				msg = new MsgG2CWeaponLevelUpRes();
				break;
			case 1067:
				msg = new MsgG2CWeaponUpgradeRes();
				break;
			case 1068:
				msg = new MsgG2CFittings();
				break;
			case 1070:
				msg = new MsgG2CEquipFittingRes();
				break;
			case 1072:
				msg = new MsgG2CTakeDownFittingRes();
				break;
			case 1074:
				msg = new MsgG2CSaleFittingRes();
				break;
			case 1077:
				msg = new MsgG2CTask();
				break;
			case 1079:
				msg = new MsgG2CTaskRewardRes();
				break;
			case 1080:
				msg = new MsgG2CBuy();
				break;
			case 1081:
				msg = new MsgG2CPlayerAsset();
				break;
			case 1082:
				msg = new MsgG2CGuide();
				break;
			case 1083:
				msg = new MsgG2CExchangeCDKey();
				break;
			case 1084:
				msg = new MsgG2CExchangeCDKeyRes();
				break;
			default:
				break;
		}
		if (msg != null)
		{
			// The copy keeps its own field values while the registered instance is overwritten by
			// later frames.
			msg.CopyNew(m);
			msgList.Add(msg);
		}
	}

	public Msg GetFirstMsg()
	{
		// Returns null when the queue is empty, and the message stays queued until DeletMsg
		// removes it.
		Msg m = null;
		if (MsgManager.msgList.Count > 0)
		{
			m = MsgManager.msgList[0]; 
		}
		return m;
	}
	public void DeletMsg()
	{
		// List.RemoveAt throws on an empty list, so call this only after GetFirstMsg has returned
		// a message.
		MsgManager.msgList.RemoveAt(0); 
	}
}






public class MsgB2CLoginRet : Msg
{

	/// <summary>
	/// 0 means success; 1, 2 and 3 show different tips, and any other value does nothing.
	/// </summary>
	public byte m_SevState;

	public string m_PlayerAccount;//账号ID
	public string m_GSIp;
	public int m_GSPort;

	public MsgB2CLoginRet()
	{
		m_Length = 0; m_ID = 2;
	}
	public override void CopyNew(Msg m)
	{
		MsgB2CLoginRet mm = (MsgB2CLoginRet)m;
		m_SevState = mm.m_SevState;
		m_PlayerAccount = mm.m_PlayerAccount;//账号ID

		m_GSIp = mm.m_GSIp;
		m_GSPort = mm.m_GSPort;
	}
	/// <summary>
	/// Field order must match the wire order: state byte, two length-prefixed strings, then a
	/// 4-byte port.
	/// </summary>
	public override void UnPack(byte[] bs, int Pos, int Length)
	{
		base.UnPack(bs, Pos, Length);
		BeginUnPack(Pos);
		m_SevState = UnPackByte();
		m_PlayerAccount = UnPackString();
		m_GSIp = UnPackString();
		m_GSPort = UnPackInt32();
		EndUnPack();

	}
	public override void Excute()
	{
		base.Excute();
		if (m_SevState == 0)
		{
			StaticData.PlayerAccount = m_PlayerAccount;
			// Connect closes the current socket first, so this replaces the connection with one to
			// the address and port in the message. On success the account is sent as a login
			// message over the new connection.
			bool ret = MNet.Get().Connect(m_GSIp, m_GSPort);
			if (ret)
			{
				Msg m = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGLogin);
				m.BeginPack();
				m.PackString(m_PlayerAccount);
				m.EndPack();
				m.Send();
			}
			else
			{
				NetManager.GetInstance().ShowNetOffTip(2, 110);
			}
		}
		else if (m_SevState == 1)
		{
			NetManager.GetInstance().ShowNetOffTip(1, 106);
		}
		else if (m_SevState == 2)
		{
			NetManager.GetInstance().ShowNetOffTip(1, 105);
		}
		else if (m_SevState == 3)
		{
			NetManager.GetInstance().ShowNetOffTip(1, 108);
		}

	}
}

public class MsgG2CLoginRet : Msg
{

	public byte m_SevState;

	public MsgG2CLoginRet()
	{
		m_Length = 0; m_ID = 1002;
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CLoginRet mm = (MsgG2CLoginRet)m;
		m_SevState = mm.m_SevState;
	}
	public override void UnPack(byte[] bs, int Pos, int Length)
	{
		base.UnPack(bs, Pos, Length);
		BeginUnPack(Pos);
		m_SevState = UnPackByte();
		EndUnPack();

	}
	/// <summary>
	/// State 0 calls EnterReady, 1 shows tip 107 and 2 calls InGame; other values are ignored.
	/// </summary>
	public override void Excute()
	{
		base.Excute();
		if (m_SevState == 0)
		{
			NetManager.GetInstance().EnterReady();
		}
		else if (m_SevState == 1)
		{
			NetManager.GetInstance().ShowNetOffTip(1, 107);
		}
		else if (m_SevState == 2)
		{
			NetManager.GetInstance().InGame();
		}
	}
}
public class MsgG2CEnterSceneRet : Msg
{

	public byte m_SevState;
	public int m_RoomId;

	public MsgG2CEnterSceneRet()
	{
		m_Length = 0;
		m_ID = 1005;
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CEnterSceneRet mm = (MsgG2CEnterSceneRet)m;
		m_SevState = mm.m_SevState;
		m_RoomId = mm.m_RoomId;
	}
	public override void UnPack(byte[] bs, int Pos, int Length)
	{
		base.UnPack(bs, Pos, Length);
		BeginUnPack(Pos);
		m_SevState = UnPackByte();
		m_RoomId = UnPackInt32();
		EndUnPack();

	}
	public override void Excute()
	{
		base.Excute();
		// The room ID is stored before the state is checked, so it is saved whether or not entry
		// succeeded.
		StaticData.roomId = m_RoomId;//记录房间id
		NetManager.GetInstance().EnterSceneRet(m_SevState, m_RoomId);
	}
}

public class MsgG2CPlayerMain : Msg
{

	public Int64 m_PlayerGid;
	public string m_PlayerAccount;
	public string m_PlayerName;
	public int m_PlayerCoinNum;//金币
	public int m_PlayerDiaNum;//钻石数量
	public int m_PayerPointNum;//积分
	public byte m_PayerGuideNum;//是否显示引导
	public byte dayNum;


	public MsgG2CPlayerMain()
	{
		m_Length = 0; m_ID = 1003;
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CPlayerMain mm = (MsgG2CPlayerMain)m;
		m_PlayerGid = mm.m_PlayerGid;
		m_PlayerAccount = mm.m_PlayerAccount;
		m_PlayerName = mm.m_PlayerName;
		m_PlayerCoinNum = mm.m_PlayerCoinNum;
		m_PlayerDiaNum = mm.m_PlayerDiaNum;
		m_PayerPointNum = mm.m_PayerPointNum;
		m_PayerGuideNum = mm.m_PayerGuideNum;
		dayNum = mm.dayNum;
	}
	/// <summary>
	/// On the wire the name comes before the account, which differs from the field declaration
	/// order.
	/// </summary>
	public override void UnPack(byte[] bs, int Pos, int Length)
	{
		base.UnPack(bs, Pos, Length);
		BeginUnPack(Pos);

		m_PlayerGid = UnPackInt64();
		m_PlayerName = UnPackString();
		m_PlayerAccount = UnPackString();
		m_PlayerCoinNum = UnPackInt32();
		m_PlayerDiaNum = UnPackInt32();
		m_PayerPointNum = UnPackInt32();
		m_PayerGuideNum = UnPackByte();
		dayNum = UnPackByte();
		EndUnPack();

	}
	public override void Excute()
	{
		base.Excute();
		StaticData.PlayerGid = m_PlayerGid;
		StaticData.PlayerName = m_PlayerName;
		StaticData.PlayerAccount = m_PlayerAccount;//账号ID
		StaticData.role_prop1 = m_PlayerCoinNum;
		StaticData.role_prop2 = m_PlayerDiaNum;
		StaticData.role_prop3 = m_PayerPointNum;
		StaticData.dayNUM = dayNum;
		// A guide byte of 0 enables guidance, and any other value disables it.
		if (m_PayerGuideNum == 0)
		{
			StaticData.isGuidance = true;
		}
		else
		{
			StaticData.isGuidance = false;
		}
		// The money display is refreshed only when the stored scene ID is 1.
		if (StaticData.nowSceneId == 1)
		{
			MainMenuManager.GetInstance().UpdateMoneyShow(0);
			MainMenuManager.GetInstance().UpdateMoneyShow(1);
			MainMenuManager.GetInstance().UpdateMoneyShow(2);
		}


	}
}




public class MsgG2CSkinList : Msg
{

	public byte clothNum;
	public Int32[] clothesId;

	public MsgG2CSkinList()
	{
		m_Length = 0;
		// Pre-sized to 50 entries; UnPack grows it only when a count exceeds its length and never
		// shrinks it.
		clothesId = new int[50];
		m_ID = 1018;
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CSkinList mm = (MsgG2CSkinList)m;
		clothNum = mm.clothNum;
		// The array is cloned so the queued copy doesn't share the registered instance's array,
		// which the next frame overwrites.
		clothesId = (Int32[])mm.clothesId.Clone();
	}
	public override void UnPack(byte[] bs, int Pos, int Length)
	{
		base.UnPack(bs, Pos, Length);
		BeginUnPack(Pos);
		clothNum = UnPackByte();
		// Only the first clothNum entries are written, so later entries may still hold values from
		// an earlier frame; Excute reads only up to clothNum.
		if (clothNum > 0)
		{
			if (clothesId == null || clothesId.Length < clothNum)
			{
				clothesId = new int[clothNum];
			}
			for (int i = 0; i < clothNum; i++)
			{
				clothesId[i] = UnPackInt32();
			}

		}
		EndUnPack();

	}
	public override void Excute()
	{
		base.Excute();
		// Rebuilds the list from scratch, skipping zero IDs and duplicates with a log line.
		// Example: IDs 3, 3, 0 leave only 3 and log twice.
		StaticData.role_clothesAll.Clear();
		for (int i = 0; i < clothNum; i++)
		{
			if (clothesId[i] != 0)
			{
				if (StaticData.role_clothesAll.Contains(clothesId[i]))
				{
					Debug.LogError(clothesId[i] + "  id  is  exist");
				}
				else
				{
					StaticData.role_clothesAll.Add(clothesId[i]);
				}
			}
			else
			{
				Debug.LogError("wrong clothes id=0");
			}
		}
	}
}




public class MsgG2CUseSkin : Msg
{

	public byte state;
	public byte partId;
	public Int32 clothId;

	public MsgG2CUseSkin()
	{
		m_Length = 0; m_ID = 1019;
	}
	public override void CopyNew(Msg m)
	{
		MsgG2CUseSkin mm = (MsgG2CUseSkin)m;
		state = mm.state;
		partId = mm.partId;
		clothId = mm.clothId;
	}
	public override void UnPack(byte[] bs, int Pos, int Length)
	{
		base.UnPack(bs, Pos, Length);
		BeginUnPack(Pos);
		state = UnPackByte();
		partId = UnPackByte();
		clothId = UnPackInt32();
		EndUnPack();

	}
	public override void Excute()
	{
		base.Excute();
		// The three unpacked values are passed on unchanged to the menu.
		MainMenuManager.GetInstance().SetUseClothState(state, partId, clothId);
	}
}
