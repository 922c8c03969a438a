/*
 * Dresses a rigged model with a weapon mesh. Start maps every descendant by name and records each
 * one's local pose. AddWeapon restores that pose and, by modelId, calls SetMeshPart, which
 * instantiates a prefab from Resources, moves its skinned renderers under this object, and hangs
 * each of their bones on the same-named bone of the model. Renderers are kept per part name, so a
 * later SetMeshPart or DeletePart for that name destroys them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponSet : MonoBehaviour {
    /// <summary>
    /// Name-to-object map of all descendants as they were in Start; parts attached later are not
    /// added to it.
    /// </summary>
    Dictionary<string, GameObject> _boneMap;

    /// <summary>
    /// 部件映射关系
    /// </summary>
    Dictionary<string, SkinnedMeshRenderer[]> _meshParts;

    /// <summary>
    /// 人物骨骼原始数据信息
    /// </summary>
    Dictionary<string, BoneInfo> _boneInfo;

    /// <summary>
    /// 0弓，1手枪，2剑，3冲锋枪
    /// </summary>
    public int modelId;

    /// <summary>
    /// GetBoneMap and InitPlayer walk the hierarchy at the same moment, so both dictionaries hold
    /// the same names; ResetSkeleton and GetBone need Start to have run.
    /// </summary>
    void Start()
    {
        _boneMap = GetBoneMap();
        InitPlayer();
    }

    /// <summary>
    /// 记录骨骼原始数据
    /// </summary>
    void InitPlayer()
    {
        _boneInfo = GetOriginBoneInfo();
    }

    /// <summary>
    /// 获取骨骼映射表
    /// </summary>
    /// <returns></returns>
    Dictionary<string, GameObject> GetBoneMap()
    {
        Dictionary<string, GameObject> map = new Dictionary<string, GameObject>();
        BuildBoneMap(transform, map);
        return map;
    }
    /// <summary>
    /// Children are taken in order and each is searched before its next sibling, so when two
    /// objects share a name, the first one met in that depth-first order is kept and the other is
    /// skipped along with everything under it.
    /// </summary>
    void BuildBoneMap(Transform parent, Dictionary<string, GameObject> map)
    {
        for (int i = 0; i < parent.childCount; ++i)
        {
            Transform t = parent.GetChild(i);
            if (t == null) continue;
            if (map.ContainsKey(t.gameObject.name)) continue;
            map.Add(t.gameObject.name, t.gameObject);

            BuildBoneMap(t, map);
        }
    }

    public void ResetSkeleton()
    {
        // Puts every mapped bone back to the local position, scale and rotation recorded in Start,
        // undoing any change made to them since.
        foreach (var item in _boneMap)
        {
            GameObject go = item.Value;
            if (go == null) continue;
            BoneInfo info;
            if (_boneInfo.TryGetValue(go.name, out info))//go.name是否存在_boneInfo字典的key里
            {
                go.transform.localPosition = info.pos;
                go.transform.localScale = info.scale;
                go.transform.localRotation = info.rot;
            }
        }
    }

    Dictionary<string, BoneInfo> GetOriginBoneInfo()
    {
        Dictionary<string, BoneInfo> boneInfo = new Dictionary<string, BoneInfo>();
        BuildBoneInfo(transform, boneInfo);
        return boneInfo;
    }

    void BuildBoneInfo(Transform parent, Dictionary<string, BoneInfo> boneInfo)
    {
        // A repeated name is skipped with its subtree, as in BuildBoneMap, so the pose kept is that
        // of the bone the map holds.
        try
        {
            for (int i = 0; i < parent.childCount; ++i)
            {
                Transform t = parent.GetChild(i);
                if (t == null) continue;

                if (boneInfo.ContainsKey(t.gameObject.name)) continue;

                BoneInfo info = new BoneInfo();
                info.pos = t.localPosition;
                info.scale = t.localScale;
                info.rot = t.localRotation;
                boneInfo.Add(t.gameObject.name, info);
                BuildBoneInfo(t, boneInfo);
            }
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// 自动合并部件
    /// </summary>
    public void SetMeshPart(string partName, string resPath)
    {
        // The new prefab is instantiated before any old renderers for partName are destroyed, so
        // replacing a part takes one call.
        if (_meshParts == null) _meshParts = new Dictionary<string, SkinnedMeshRenderer[]>();

        GameObject obj = CreateSkinnedMesh(partName, resPath);

        if (_meshParts.ContainsKey(partName))
        {
            SkinnedMeshRenderer[] smrs = _meshParts[partName];
            for (int k = 0; k < smrs.Length; ++k)
            {
                GameObject.DestroyImmediate(smrs[k].gameObject);
            }
            _meshParts.Remove(partName);
        }
        obj.transform.localPosition = Vector3.zero;
        SkinnedMeshRenderer[] smrArr = obj.GetComponentsInChildren<SkinnedMeshRenderer>();
        Vector3 oldPos = transform.localPosition;
        Quaternion oldRot = transform.localRotation;
        Vector3 oldScale = transform.localScale;
        // The root is set to identity while renderers and bones are reparented. Assigning
        // Transform.parent keeps world pose, so children get local values as if under an
        // untransformed root; the root's own pose is put back afterwards.
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
        for (int i = 0; i < smrArr.Length; ++i)
        {
            SkinnedMeshRenderer smr = smrArr[i];
            smr.transform.parent = transform;
            for (int j = 0; j < smr.bones.Length; ++j)
            {
                // Each bone of the new mesh is hung on the model's bone of the same name; bones
                // whose name the map lacks are left where they are.
                Transform bone = GetBone(smr.bones[j].gameObject.name);
                if (bone == null) continue;
                smr.bones[j].parent = bone;
            }
        }

        transform.localPosition = oldPos;
        transform.localRotation = oldRot;
        transform.localScale = oldScale;
        _meshParts.Add(partName, smrArr);
        // The emptied prefab instance is destroyed at once, together with anything still under it.
        GameObject.DestroyImmediate(obj);
    }

    /// <summary>
    /// 删除网格部件
    /// </summary>
    /// <param name="partName"></param>
    public void DeletePart(string partName, string resPath)
    {
        // Destroys the renderer objects stored for partName and forgets them; an unknown name only
        // logs an error.
        if (_meshParts == null) _meshParts = new Dictionary<string, SkinnedMeshRenderer[]>();

        if (_meshParts.ContainsKey(partName))
        {
            SkinnedMeshRenderer[] smrs = _meshParts[partName];
            for (int k = 0; k < smrs.Length; ++k)
            {
                GameObject.DestroyImmediate(smrs[k].gameObject);
            }
            _meshParts.Remove(partName);
        }
        else
        {
            Debug.LogError(partName + " is not exist");
        }
    }

    /// <summary>
    /// Creates the skinned mesh.
    /// 创造蒙皮网格
    /// </summary>
    /// <returns>The skinned mesh.</returns>
    /// <param name="resPath">Res path.</param>
    GameObject CreateSkinnedMesh(string partName, string resPath)
    {
        //加载资源
        GameObject obj = Resources.Load(string.Format("SkinnedMesh/{0}", resPath)) as GameObject;
        //实例化
        return GameObject.Instantiate(obj) as GameObject;
    }

    /// <summary>
    /// Gets the bone.
    /// </summary>
    /// <returns>The bone.</returns>
    /// <param name="name">Name.</param>
    Transform GetBone(string name)
    {
        // A name that is not in the bone map gives null, which SetMeshPart skips.
        GameObject bone;
        return _boneMap.TryGetValue(name, out bone) ? bone.transform : null;
    }

    /// <summary>
    /// 添加各部件
    /// </summary>
    public void AddWeapon()
    {
        // The root's local position is zeroed while the skeleton is reset and the part attached,
        // then restored.
        Vector3 oldPos = transform.localPosition;
        transform.localPosition = Vector3.zero;
        ResetSkeleton();
        // Values 0–4 and 5–9 pick bow, pistol, sword, gun and grenade from the two prefab sets;
        // any other modelId only resets the skeleton.
        switch (modelId)
        {
            case 0:
                SetMeshPart("weapon", "male_weapon_bow_01");
                break;

            case 1:
                SetMeshPart("weapon", "male_weapon_pistol_01");
                break;
            case 2:
                SetMeshPart("weapon", "male_weapon_sword_01");
                break;
            case 3:
                SetMeshPart("weapon", "male_weapon_gun_01");
                break;
            case 4:
                SetMeshPart("weapon", "male_weapon_grenade_01");
                break;
            case 5:
                SetMeshPart("weapon", "female_weapon_bow_01");
                break;

            case 6:
                SetMeshPart("weapon", "female_weapon_pistol_01");
                break;
            case 7:
                SetMeshPart("weapon", "female_weapon_sword_01");
                break;
            case 8:
                SetMeshPart("weapon", "female_weapon_gun_01");
                break;
            case 9:
                SetMeshPart("weapon", "female_weapon_grenade_01");
                break;

        }
        transform.localPosition = oldPos;
    }

}
