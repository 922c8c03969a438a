/*
 * Decodes server replies about cards, skins, match entry, skills, revival and scene state, then
 * hands each result to a game or menu manager. Every class follows one pattern. The constructor
 * sets m_Length and m_ID, and CopyNew copies fields from another instance of the same class.
 * UnPack calls base.UnPack, then reads fields between BeginUnPack and EndUnPack. Excute calls
 * base.Excute before acting on the decoded fields. Some handlers write shared StaticData or MNet
 * state instead of only forwarding values.
 */
using UnityEngine;

// 删除卡牌
public class MsgG2CDeleteCard : Msg {
    public byte state;      // 1．出售 2．回收
    public short cardId;    // 卡牌物品id
    public long npcGid;		// 缩短卡牌对应的npc全局ID

    public MsgG2CDeleteCard()
    {
        m_Length = 0;
        m_ID = 1047;
    }

    public override void CopyNew(Msg m)
    {
        // The cast throws InvalidCastException if m is a different message class, so CopyNew only
        // works between instances of the same type.
        MsgG2CDeleteCard msg = (MsgG2CDeleteCard)m;
        this.state = msg.state;
        this.cardId = msg.cardId;
        this.npcGid = msg.npcGid;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        // base.UnPack runs before BeginUnPack(Pos), so the base class sees the buffer before this
        // class starts reading from Pos.
        base.UnPack(bs, Pos, Length);

        BeginUnPack(Pos);

        // Reads run in payload order: one byte, a 16-bit id, then a 64-bit id. Moving any of these
        // lines shifts every later field.
        this.state = UnPackByte();
        this.cardId = UnPackInt16();
        this.npcGid = UnPackInt64();

        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();

        // GameManager receives the raw state code, so the sell and recycle cases are told apart
        // there, not here.
        GameManager.GetInstance().SetCardDeleteRe(state, cardId, npcGid);
    }
}

public class MsgG2CBuySkinRe : Msg
{
    public byte state;		// 0:成功，1：失败
    public int dressId;

    public MsgG2CBuySkinRe()
    {
        m_Length = 0;
        m_ID = 1020;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CBuySkinRe msg = (MsgG2CBuySkinRe)m;
        this.state = msg.state;
        this.dressId = msg.dressId;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);

        BeginUnPack(Pos);

        this.state = UnPackByte();
        this.dressId = UnPackInt32();

        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();

        // The state byte is forwarded unchanged, so MainMenuManager decides how success and
        // failure are handled.
        MainMenuManager.GetInstance().SetBuyClothState(state, dressId);
    }
}

// 检查时间
public class MsgG2CCheckTime : Msg {
    public byte id;
    public short time;		// 当前服务器上所有战斗时间，单位：秒

    public MsgG2CCheckTime()
    {
        m_Length = 0;
        m_ID = 1029;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CCheckTime msg = (MsgG2CCheckTime)m;
        this.id = msg.id;
        this.time = msg.time;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);

        BeginUnPack(Pos);

        this.id = UnPackByte();
        this.time = UnPackInt16();

        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();

        // isSendState is cleared and sendTime zeroed for every reply, whatever the current scene,
        // before the scene check below.
        MNet.Get().isSendState = false;
        MNet.Get().sendTime = 0f;

        // The time value is passed on only while StaticData.nowSceneId is 2. In any other scene it
        // is decoded but dropped.
        if (StaticData.nowSceneId == 2)
        {
            GameManager.GetInstance().CheckTime(time);
        }
    }
}

// 进入游戏最终确认
public class MsgG2CConfirmEnter : Msg {
    public int sceneId;		// 场景id

    public MsgG2CConfirmEnter()
    {
        m_Length = 0;
        m_ID = 1048;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CConfirmEnter msg = (MsgG2CConfirmEnter)m;
        this.sceneId = msg.sceneId;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);

        BeginUnPack(Pos);

        this.sceneId = UnPackInt32();

        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();

        // sceneId is decoded but not used here; the arrival of the message alone triggers
        // SetMatchSucceed.
        MainMenuManager.GetInstance().SetMatchSucceed();
    }
}



// 进入游戏准备
public class MsgG2CConfirmReady : Msg
{
    public long npcGid;
    public byte state;		// 0:成功 1:失败

    public MsgG2CConfirmReady()
    {
        m_Length = 0;
        m_ID = 1049;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CConfirmReady msg = (MsgG2CConfirmReady)m;
        this.npcGid = msg.npcGid;
        this.state = msg.state;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);

        BeginUnPack(Pos);

        // The 64-bit npc id is read before the state byte.
        this.npcGid = UnPackInt64();
        this.state = UnPackByte();

        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();

        MainMenuManager.GetInstance().SetConfirmReadyState(npcGid, state);
    }
}


// 施放技能
public class MsgG2CGastSkill : Msg {
    public byte state;  // 0 成功 1 失败
    public long playerGid;  // 使用技能的玩家的全局id
    public short skillId;  // 技能id
    public long aimGid;  // 目标id

    public MsgG2CGastSkill()
    {
        m_Length = 0;
        m_ID = 1050;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CGastSkill msg = (MsgG2CGastSkill)m;
        this.state = msg.state;
        this.playerGid = msg.playerGid;
        this.skillId = msg.skillId;
        this.aimGid = msg.aimGid;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);

        BeginUnPack(Pos);

        // The layout is byte, 64-bit, 16-bit, 64-bit, with the short skill id between the two
        // global ids.
        this.state = UnPackByte();
        this.playerGid = UnPackInt64();
        this.skillId = UnPackInt16();
        this.aimGid = UnPackInt64();

        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();

        GameManager.GetInstance().SetGastSkill(state, playerGid, skillId, aimGid);
    }
}


// 技能相关的数值结果
public class MsgG2CSkillEffect : Msg {
    public long npcGid;  // 刷新用的全局id
    public short skillId;  // 技能id
    public float v1;  // 通用参数:瞬间伤害值
    public float v2;  // 通用参数:持续伤害值
    public float v3;  // 通用参数:治疗

    public MsgG2CSkillEffect()
    {
        m_Length = 0;
        m_ID = 1051;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CSkillEffect msg = (MsgG2CSkillEffect)m;
        this.npcGid = msg.npcGid;
        this.skillId = msg.skillId;
        this.v1 = msg.v1;
        this.v2 = msg.v2;
        this.v3 = msg.v3;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);

        BeginUnPack(Pos);

        this.npcGid = UnPackInt64();
        this.skillId = UnPackInt16();
        // The three floats are read in v1, v2, v3 order and passed to SetSkillEffect in that same
        // order.
        this.v1 = UnPackFloat();
        this.v2 = UnPackFloat();
        this.v3 = UnPackFloat();

        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();

	    GameManager.GetInstance().SetSkillEffect(npcGid, skillId, v1, v2,v3);
    }
}

// 复活通知
public class MsgG2CRelive : Msg {
    public long npcGid;  // 角色id
    public short posX;  // 复活位置的x
    public short posY;  // 复活位置的y

    public MsgG2CRelive()
    {
        m_Length = 0;
        m_ID = 1052;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CRelive msg = (MsgG2CRelive)m;
        this.npcGid = msg.npcGid;
        this.posX = msg.posX;
        this.posY = msg.posY;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);

        BeginUnPack(Pos);

        this.npcGid = UnPackInt64();
        // The revival coordinates are 16-bit values, so each can only hold -32768 to 32767.
        this.posX = UnPackInt16();
        this.posY = UnPackInt16();

        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();

        GameManager.GetInstance().ReliveNpc(npcGid, posX, posY);
    }
}


// 处理主城战斗玩家数量请求（开始战斗 or 结束战斗）
public class MsgG2CMainCount : Msg {
    public byte state;

    public MsgG2CMainCount()
    {
        m_Length = 0;
        m_ID = 1053;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CMainCount msg = (MsgG2CMainCount)m;
        this.state = msg.state;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);

        BeginUnPack(Pos);

        this.state = UnPackByte();

        EndUnPack();
    }

    public override void Excute()
    {
        base.Excute();
        // Only states 1 and 2 are handled. Any other value leaves StaticData.isMainCount as it
        // was.
        if (state == 1)
        {
            // On state 1 the client answers at once with a message from SendMsgMng whose whole
            // payload is the single byte 3, then sets isMainCount to true.
            Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgGCMainCount);

            msg.BeginPack();
            msg.PackByte(3);
            msg.EndPack();
            msg.Send();
            StaticData.isMainCount = true;
        }
        else if (state == 2)
        {
            StaticData.isMainCount = false;
        }
    }
}

// 加载场景完成　通知
public class MsgG2CLoadSceneOK : Msg {
    public long npcGid;

    public MsgG2CLoadSceneOK()
    {
        m_Length = 0;
        m_ID = 1054;
    }

    public override void CopyNew(Msg m)
    {
        MsgG2CLoadSceneOK msg = (MsgG2CLoadSceneOK)m;
        this.npcGid = msg.npcGid;
    }

    public override void UnPack(byte[] bs, int Pos, int Length)
    {
        base.UnPack(bs, Pos, Length);

        BeginUnPack(Pos);

        this.npcGid = UnPackInt64();

        EndUnPack();
    }

    public override void Excute()
    {
        // Apart from the base call, this handler does not use the decoded npcGid.
        base.Excute();
    }
}
