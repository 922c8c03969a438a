/*
 * Base class for the weapon hit scripts. InitData stores the owner gid, group, power, scaling
 * value and range, and subclasses call GetDamage when a hit passes their filters. GetDamage turns
 * power and the target's defence into damage. In the tutorial it applies that damage locally and
 * drives the tutorial's stage counters, kill handling and player level-ups; otherwise it packs the
 * damage into a message for the server. DeleteSelf hides the weapon object and cancels its pending
 * invokes.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponAttack : MonoBehaviour {

    [HideInInspector]
    public long WpnOwnGid;
    [HideInInspector]
    public byte wpnGroupId;
    [HideInInspector]
    public float WeaponPower;
    [HideInInspector]
    public float WpnValue4;

    /// <summary>
    /// Subclasses set this just before use; InitData does not initialise it.
    /// </summary>
    [HideInInspector]
    public bool isSendDamage;
    [HideInInspector]
    public int WpnRange = 1;

    public void InitData(long _gid, byte _groupId, float _power,float _v4, int _WpnRange) {
        WpnOwnGid = _gid;
        wpnGroupId = _groupId;
        WeaponPower = _power;
        WpnValue4 = _v4;

        WpnRange = _WpnRange;
    }
    public void DelayDeleteSelf(float _time) {
        // This invokes DeleteSelf by its method name as a string, so renaming DeleteSelf breaks
        // the delayed call without a compile error.
        Invoke("DeleteSelf",_time);
    }

    protected void DeleteSelf() {
        // CancelInvoke drops any delayed DeleteSelf still scheduled, so an early hide also
        // discards the later one.
        CancelInvoke();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Damage = WeaponPower × 91 / (91 + m_defend) × (1 + WpnValue4/15)^WpnValue4, truncated to
    /// short and raised to at least 1. For example, power 100, defend 9 and WpnValue4 0 give 100 ×
    /// 91/100 × 1 = 91. The owner id sent is WpnOwnGid cast to int, replaced by 0 for gids above
    /// 10000.
    /// </summary>
    public void GetDamage(NpcValue nv) { 
        //伤害值
        short power = (short)(WeaponPower* 91f / (91f + nv.m_defend)* Mathf.Pow(1f + WpnValue4 / 15f, WpnValue4));
        //伤害最低值
        if (power < 1) { power = 1; }
        //攻击人id
        int _ownGid = (int)WpnOwnGid;
        if (WpnOwnGid > 10000) {
            _ownGid = 0;
        }
        //通知服务器
        if (StaticData.isGuidance) {
            // In the tutorial outside fights, the target loses only a tenth of the damage locally,
            // GameManager receives 1.5 times it, and the NPC animator is set to state 3.
            if (!StaticData.isFight) {
                nv.updateStatus((short)(nv.m_RealNowHp - 0.1f * power), 1);
                GameManager.GetInstance().SetDamage(nv.npcGid, (short)(1.5f * power), WpnOwnGid);
                nv.gameObject.GetComponent<NpcControl>().SetAnimator(3);
                // TriggerEnemyNum counts hits: the first stage ends on the fifth and the second on
                // the sixth, and the counter resets to 0 at each end.
                if (!GuidanceControl.GetInstance().isAttack1Done) {
                    GuidanceControl.GetInstance().TriggerEnemyNum++;
                    if (GuidanceControl.GetInstance().TriggerEnemyNum == 5) {
                        GuidanceControl.GetInstance().end_attack1();
                        GuidanceControl.GetInstance().TriggerEnemyNum = 0;
                    }
                }

                if (GuidanceControl.GetInstance().isAttack1Done && !GuidanceControl.GetInstance().isAttack2Done) {
                    GuidanceControl.GetInstance().TriggerEnemyNum++;
                    if (GuidanceControl.GetInstance().TriggerEnemyNum == 6) {
                        GuidanceControl.GetInstance().end_attack2();
                        GuidanceControl.GetInstance().TriggerEnemyNum = 0;
                    }
                }
            } else {
                // In a tutorial fight, full damage is applied locally and no server message is
                // sent.
                nv.updateStatus((short)(nv.m_RealNowHp - power), nv.m_Level);
                nv.GetHurt(power);
                if (nv.m_RealNowHp <= 0) {//挂掉了
                    GuidanceControl.GetInstance().ai_all.Remove(nv.gameObject);
                    if (nv.npcGid == StaticData.PlayerGid) {//玩家挂掉
                        GameManager.GetInstance().ShowEndLayer(0, 0, 0, 0);
                        GuidanceControl.GetInstance().kill_num= 0;
                        GuidanceControl.GetInstance().dead_num++;
                        StaticData.PlayerAliveSatate = false;
                        GameManager.GetInstance().GetWpnChoose(1001, 2001, 3001, 4001);
                    }
                    // Only the player's own kills of NPCs with a gid below 200 give 20 experience.
                    if (nv.npcGid<200 && WpnOwnGid == StaticData.PlayerGid) {
                        GameObject player = GuidanceControl.GetInstance().player;
                        NpcValue playerValue = player.GetComponent<NpcValue>();
                        playerValue.addExp(20);

                        TableValue expTable = XmlHelper.GetInstance().ReadFile("DataTable_BaseExp");
                        int NeedEXP= int.Parse(expTable[MyTools.GetXmlHeadStr(playerValue.m_Level)]["NeedEXP"]);
                        int NowMaxEXP = int.Parse(expTable[MyTools.GetXmlHeadStr(playerValue.m_Level)]["MaxEXP"]);
                        // 升级
                        if (playerValue.m_Level<10&&(playerValue.m_ExpValue - NowMaxEXP) * 1f / NeedEXP == 1) {
                            // A level-up happens below level 10 when experience minus MaxEXP
                            // equals exactly NeedEXP; e.g. MaxEXP 100, NeedEXP 60 and 160
                            // experience gives 1. The level is incremented inside the call's
                            // argument, so playerValue and GameManager get the same new level.
                            GameManager.GetInstance().SetNpcStatus(playerValue.npcGid, playerValue.m_RealNowHp, playerValue.m_Level = (byte)(playerValue.m_Level + 1));
                            // Three separate cardId() calls supply the three card choices.
                            GameManager.GetInstance().GetCardChoose(GuidanceControl.GetInstance().cardId(), GuidanceControl.GetInstance().cardId(), GuidanceControl.GetInstance().cardId());
                        }
                        GuidanceControl.GetInstance().kill_numChange();
                    }
                    // Any dead NPC with a gid below 200, whoever killed it, is passed to
                    // locationGameObject, has its NavMeshAgent disabled and has its AIMove invokes
                    // cancelled.
                    if(nv.npcGid < 200) {
                        GuidanceControl.GetInstance().locationGameObject(nv.gameObject);
                        nv.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
                        nv.gameObject.GetComponent<AIMove>().CancelInvoke();
                    }
                   
                }
            
            }
        } else {
            // Outside the tutorial nothing is applied locally; the server receives the target gid
            // as int64, the damage as int16 and the owner id as int32, in that order.
            Msg msg = SendMsgMng.Get().GetMsg((int)MsgType.TypeMsgCGDamage);
            msg.BeginPack();
            msg.PackInt64(nv.npcGid);
            msg.PackInt16(power);
            msg.PackInt32(_ownGid);
            msg.EndPack();
            msg.Send();
        }
    }
}
