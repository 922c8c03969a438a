/*
 * Shows a minimap image and keeps one marker object per id on it. Start chooses the map sprite and
 * may place an initial marker. SetTipState creates a marker for an unknown id or moves a known
 * one, and destroys it when the state is false. UpdateMapTip only moves existing markers. All
 * positions pass through SwitchPos.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniMapShow : MonoBehaviour
{
    public Image im_map;

    /// <summary>
    /// Game coordinate 20 maps to the image's local origin, and each unit becomes 4.5 UI units.
    /// </summary>
    private const int CenterPos = 20;
    private const float ScaleNum = 4.5f;

    private Dictionary<long, GameObject> mapTips = new Dictionary<long, GameObject>();

    void Start()
    {
        // GameMapType 0 uses the first map, and any other value uses the second.
        if (StaticData.GameMapType == 0)
        {
            im_map.sprite = MyTools.LoadSprite("pic/mapPic/im_map1");
        }
        else
        {
            im_map.sprite = MyTools.LoadSprite("pic/mapPic/im_map2");
        }

        if (StaticData.GameChooseMode == 0)
        {
            // Places marker id 20 at game position (20,20), which SwitchPos maps to the map's
            // local origin. Other choose modes start with no marker.
            SetTipState(true, 6, 20, 20, 20);
        }
        else if (StaticData.GameChooseMode == 2)
        {
            SetTipState(true, 5, 20, 20, 20);
        }
    }

    public void UpdateMapTip(long _gid, float _x, float _y)
    {
        if (mapTips.ContainsKey(_gid))
        {
            mapTips[_gid].transform.localPosition = SwitchPos(_x, _y);
        }
        else
        {
            // Unknown ids are only warned about here; creation goes through SetTipState.
            Debug.LogWarning(_gid + "  is not exist");
        }
    }

    public void SetTipState(bool _state, byte _type, long _gid, float _x, float _y)
    {
        if (_state)
        {
            if (mapTips.ContainsKey(_gid))
            {
                // For an existing id the marker is only moved, and _type is ignored, so its sprite
                // is not changed.
                UpdateMapTip(_gid, _x, _y);
            }
            else
            {
                // New markers are parented under im_map, so their localPosition is in the map
                // image's space. The sprite is chosen by appending _type to the path.
                GameObject tipPfb = (GameObject)Resources.Load("pic/mapPic/MapTipPfb", typeof(GameObject));
                GameObject NpcTip = GameObject.Instantiate(tipPfb, this.im_map.transform) as GameObject;
                Image image = NpcTip.GetComponent<Image>();
                image.sprite = MyTools.LoadSprite("pic/mapPic/im_mapTip" + _type);
                image.SetNativeSize();
                NpcTip.transform.localPosition = SwitchPos(_x, _y);
                mapTips.Add(_gid, NpcTip);
            }
        }
        else
        {
            if (mapTips.ContainsKey(_gid))
            {
                // Removal destroys the marker and drops the id, so a later SetTipState(true, …)
                // for it creates a fresh one.
                GameObject.Destroy(mapTips[_gid]);
                mapTips.Remove(_gid);
            }
            else
            {
                Debug.LogError(_gid + "  is not exist");
            }
        }
    }

    private Vector3 SwitchPos(float _x, float _y)
    {
        Vector3 tempPos = Vector3.zero;
        // Example: game position (30,10) becomes ((30-20)*4.5, (10-20)*4.5) = (45,-45).
        tempPos.x = (_x - CenterPos) * ScaleNum;
        tempPos.y = (_y - CenterPos) * ScaleNum;
        return tempPos;
    }
}
