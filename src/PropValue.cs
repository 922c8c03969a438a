/*
 * Handles a pickup that another collider touches. On contact it hides itself and removes its
 * propId from GameManager's allProp. Only in guidance mode does it also grant itself to the
 * toucher and possibly raise that NPC's level.
 */
using System.Xml.Linq;
using UnityEngine;


public class PropValue : MonoBehaviour
{

    [HideInInspector]
    public byte propType;//道具类型：0，经验；1，血量; 2 攻速 ; 3 武器走火
    [HideInInspector]
    public int propId;
    //道具加成量
    [HideInInspector]
    public int propValue;
    /// <summary>
    /// 碰撞
    /// </summary>
    /// <param name="collision"></param>

    void OnCollisionEnter(Collision collision)
    {
        // addProp runs before the effect and before the object is hidden, and only while
        // StaticData.isGuidance is set.
        if (StaticData.isGuidance)
        {
            addProp(collision.transform);
        }
        playEffect(collision.transform);
        DeleteSelf();
        GameManager.GetInstance().allProp.Remove(propId);
        
    }
    public void playEffect(Transform tr)
    {
        // Only propType 1 plays an effect, and only when the toucher carries an NpcValue.
        if (propType == 1)
        {
            NpcValue temp = tr.GetComponent<NpcValue>();
            if (temp != null)
            {
                temp.playEffect(3);
            }
        }
    }

    public void DeleteSelf()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// 添加道具
    /// </summary>
    /// <param name="tr"></param>
    public void addProp(Transform tr)
    {
     
        // Returns early when the toucher has no NpcValue, so nothing below runs for plain
        // colliders.
        NpcValue temp = tr.GetComponent<NpcValue>();
        if (temp != null)
        {
            GameManager.GetInstance().DeleteProp(propId, propType, 20, temp.npcGid);
        }
        else
        {
            return;
        }

      
            TableValue expTable = XmlHelper.GetInstance().ReadFile("DataTable_BaseExp"); 
            int needEXP = int.Parse(expTable[MyTools.GetXmlHeadStr(temp.m_Level)]["NeedEXP"]);
            int maxEXP = int.Parse(expTable[MyTools.GetXmlHeadStr(temp.m_Level)]["MaxEXP"]);

            // The ratio equals 1 only when m_ExpValue is exactly maxEXP plus needEXP; with maxEXP
            // 100 and needEXP 50, an exp of 150 at level 3 raises the level to 4, while 149 or 151
            // do not.
            if ((temp.m_Level < 10)&&(((temp.m_ExpValue - maxEXP) * 1f / needEXP) == 1))
            {
                // The level is incremented on temp inside the argument, so the stored level and
                // the value sent match.
                GameManager.GetInstance().SetNpcStatus(temp.npcGid, temp.m_RealNowHp, temp.m_Level = (byte)(temp.m_Level + 1));

                if(temp.groupId == 0)
                {
                    GameManager.GetInstance().GetCardChoose(GuidanceControl.GetInstance().cardId(), GuidanceControl.GetInstance().cardId(), GuidanceControl.GetInstance().cardId());

                }
                if(temp.groupId == 1)
                {
                    short cardId = GuidanceControl.GetInstance().cardId();
                    GameManager.GetInstance().SetCardChooseRe(0, cardId, temp.npcGid);
                }
            }

        
    }
}
