/*
 * Builds one kill-feed entry under EffectCanvas for each reported kill and keeps up to three of
 * them stacked at fixed positions, with the newest on top. ShowKillMsg checks that both roles are
 * in GameManager's rolesData, fills in the weapon icon, heads, names and frame sprites, and then
 * moves older entries down one slot. Start has to run first, because it allocates killArray and
 * loads the prefab that ShowKillMsg instantiates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class KillMsgUI : MonoBehaviour
{
    GameObject killPrefab;
    /// <summary>
    /// Slot 0 holds the newest entry and slot 2 the oldest. An entry destroyed by its two-second
    /// timer compares equal to null through Unity's == overload, and that frees its slot for the
    /// checks at the end of ShowKillMsg.
    /// </summary>
    Transform[] killArray;  // 最多3条

    /// <summary>
    /// Local positions for slots 0 to 2, each 55 units below the one before it, all on the same x.
    /// </summary>
    Vector2[] pos = new Vector2[3] { new Vector2(-560, 75), new Vector2(-560, 20) , new Vector2(-560, -35) };

    // Use this for initialization
    void Start ()
    {
        killArray = new Transform[3];
        killPrefab = Resources.Load("Prefabs/UI/KillMsg", typeof(GameObject)) as GameObject;
    }

    /// <summary>
    /// 显示击杀消息
    /// </summary>
    /// <param name="_deadGid">死者id</param>
    /// <param name="_killerGid">击杀者ID</param>
    public void ShowKillMsg(Int64 _deadGid, Int64 _killerGid)
    {
        // Zero means no id, so nothing is shown if either side is unset.
        if (_deadGid == 0 || _killerGid == 0)
        {
            return; // 错误id
        }
        // Every later rolesData lookup indexes the dictionary directly, so both ids are checked
        // here first.
        if (!GameManager.GetInstance().rolesData.ContainsKey(_deadGid) || !GameManager.GetInstance().rolesData.ContainsKey(_killerGid))
        {
            return; // 死者不在物品信息表中 或 击杀者不在物品信息
        }

        Transform root = GameObject.Instantiate(killPrefab, GameObject.Find("EffectCanvas").transform).transform;
        root.transform.localScale = Vector3.one;
        Destroy(root.gameObject, 2.0f);

        Image im_get = root.GetComponent<Image>();
        Int32 wpnId = GameManager.GetInstance().rolesData[_killerGid].p_wpnId;
        // An id above 10000 is mapped to its ListId, which must exist in role_weaponAll. The icon
        // index is then the id divided by 1000 with integer division; for example, 2005 becomes 2
        // and loads im_killwpn2.
        if(wpnId>10000)
        {
            wpnId = StaticData.role_weaponAll[wpnId].ListId;
        }
        wpnId = wpnId / 1000;
        im_get.sprite = MyTools.LoadSprite("pic/killPic/im_killwpn" + wpnId);

        Image im_killBg1 = root.transform.FindChild("Kill1").GetComponent<Image>();
        Image im_head1 = im_killBg1.transform.FindChild("Head1").GetComponent<Image>();
        Text t_killName1 = im_killBg1.transform.FindChild("T_name1").GetComponent<Text>();

        Image im_killBg2 = root.transform.FindChild("Kill2").GetComponent<Image>();
        Image im_head2 = im_killBg2.transform.FindChild("Head2").GetComponent<Image>();
        Text t_killName2 = im_killBg2.transform.FindChild("T_name2").GetComponent<Text>();

        im_head1.sprite = MyTools.LoadSprite("pic/HeadPic/im_head" + GameManager.GetInstance().rolesData[_killerGid].p_mId);
        im_head2.sprite = MyTools.LoadSprite("pic/HeadPic/im_head" + GameManager.GetInstance().rolesData[_deadGid].p_mId);
        t_killName1.text = GameManager.GetInstance().rolesData[_killerGid].p_nameStr;
        t_killName2.text = GameManager.GetInstance().rolesData[_deadGid].p_nameStr;

        // Mode 0 uses frame2 for the local player and frame1 for everyone else. Other modes also
        // give frame3 to roles whose group matches PlayerGroupId.
        if (StaticData.GameChooseMode == 0)
        {
            if (_killerGid == StaticData.PlayerGid)
            {
                im_killBg1.sprite = MyTools.LoadSprite("pic/killPic/im_killframe2");
            }
            else
            {
                im_killBg1.sprite = MyTools.LoadSprite("pic/killPic/im_killframe1");
            }
            if (_deadGid == StaticData.PlayerGid)
            {
                im_killBg2.sprite = MyTools.LoadSprite("pic/killPic/im_killframe2");
            }
            else
            {
                im_killBg2.sprite = MyTools.LoadSprite("pic/killPic/im_killframe1");
            }
        }
        else
        {
            if (_killerGid == StaticData.PlayerGid)
            {
                im_killBg1.sprite = MyTools.LoadSprite("pic/killPic/im_killframe2");
            }
            else if (GameManager.GetInstance().rolesData[_killerGid].p_groupId == StaticData.PlayerGroupId)
            {
                im_killBg1.sprite = MyTools.LoadSprite("pic/killPic/im_killframe3");
            }
            else
            {
                im_killBg1.sprite = MyTools.LoadSprite("pic/killPic/im_killframe1");
            }
            if (_deadGid == StaticData.PlayerGid)
            {
                im_killBg2.sprite = MyTools.LoadSprite("pic/killPic/im_killframe2");
            }
            else if (GameManager.GetInstance().rolesData[_deadGid].p_groupId == StaticData.PlayerGroupId)
            {
                im_killBg2.sprite = MyTools.LoadSprite("pic/killPic/im_killframe3");
            }
            else
            {
                im_killBg2.sprite = MyTools.LoadSprite("pic/killPic/im_killframe1");
            }
        }

        // Each shift moves an older entry to the next position and slot before its old slot is
        // overwritten, so no reference is lost. For example, with slots 0 and 1 filled, slot 1
        // moves to slot 2 at pos[2], slot 0 moves to slot 1 at pos[1], and root takes slot 0.
        if (killArray[0] == null)
        {
            killArray[0] = root;
            root.transform.localPosition = pos[0];
        }
        else if (killArray[1] == null)
        {
            killArray[0].localPosition = pos[1];
            killArray[1] = killArray[0];

            killArray[0] = root;
            root.transform.localPosition = pos[0];
        }
        else if (killArray[2] == null)
        {
            killArray[1].localPosition = pos[2];
            killArray[2] = killArray[1];

            killArray[0].localPosition = pos[1];
            killArray[1] = killArray[0];

            killArray[0] = root;
            root.transform.localPosition = pos[0];
        }
        else
        {
            // When all slots are full, the oldest entry is destroyed at once instead of waiting
            // for its timer.
            Destroy(killArray[2].gameObject);

            killArray[1].localPosition = pos[2];
            killArray[2] = killArray[1];

            killArray[0].localPosition = pos[1];
            killArray[1] = killArray[0];

            killArray[0] = root;
            root.transform.localPosition = pos[0];
        }
    }

}
