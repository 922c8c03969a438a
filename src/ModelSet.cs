/*
 * Builds a character from named skinned-mesh parts loaded from Resources, each instantiated as a
 * child of this object. Adding a part replaces any part of the same name and gives it an animator
 * controller chosen by modelId. It then schedules ReSetAnim shortly afterwards. The animation
 * setters apply each bool, trigger or speed change to this object's Animator and then to every
 * part's Animator, so all parts play in step.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ModelSet : MonoBehaviour {

    /// <summary>
    /// Parts by name. Created lazily by AddPart or DeletePart, and it may still be null when the
    /// animation methods run.
    /// </summary>
    private Dictionary<string, GameObject> _meshParts;
    public int modelId;
    void Start()
    {

    }

    //addpart command
    public void AddPart(string partName, string resPath)
    {
        if (_meshParts == null)
        {
            _meshParts = new Dictionary<string, GameObject>();
        }

        // The old part is removed first, so after a same-name add only the new one remains. If the
        // new load fails, the name ends up with no part at all.
        if (_meshParts.ContainsKey(partName))
        {
            DestroyImmediate(_meshParts[partName].gameObject);
            _meshParts.Remove(partName);
        }
        // Yields null for an empty resPath or a missing resource. In that case nothing is added,
        // so AddPart with an empty path acts as a delete.
        GameObject meshPart = CreateSkinnedMesh(partName, resPath);
        if (meshPart != null)
        {
            meshPart.transform.localPosition = Vector3.zero;
            meshPart.transform.localRotation = Quaternion.identity;
            meshPart.transform.localScale = Vector3.one;
            // Because worldPositionStays is false, the local values just set hold relative to this
            // object, so the part sits at its origin with no rotation and unit scale.
            meshPart.transform.SetParent(this.transform, false);
            // The part prefab must carry an Animator, since it is used without a null check.
            Animator anim = meshPart.GetComponent<Animator>();
            RuntimeAnimatorController curController = anim.runtimeAnimatorController;
            string controlPath = string.Empty;
            // Ids 0–10 use per-role controllers; for example, modelId 3 loads
            // "Controller/roleAC3". Ids 11 and 12 use the display controllers.
            if (modelId < 11)
            {
                controlPath = "roleAC" + modelId;
            }
            else if (modelId == 11)
            {
                controlPath = "femaleDisplay";
            }
            else if (modelId == 12)
            {
                controlPath = "maleDisplay";
            }
            // The controller is reloaded only when the part's current controller has a different
            // name, so a prefab that already carries the right one keeps it.
            if (curController == null || curController.name != controlPath)
            {
                string path = "Controller/" + controlPath;
                UnityEngine.Object o = Resources.Load(path);
                anim.runtimeAnimatorController = o as RuntimeAnimatorController;
            }
            _meshParts.Add(partName, meshPart);
            // The Stand reset runs 0.03 s later instead of immediately.
            Invoke("ReSetAnim", 0.03f);
        }
    }

    public void DeletePart(string partName)
    {
        if (_meshParts == null)
        {
            _meshParts = new Dictionary<string, GameObject>();
        }
        if (_meshParts.ContainsKey(partName))
        {
            DestroyImmediate(_meshParts[partName].gameObject);
            _meshParts.Remove(partName);
        }
    }

    private GameObject CreateSkinnedMesh(string partName, string resPath)
    {
        if (resPath == string.Empty)
        {
            return null;
        }
        string path = string.Format("SkinnedMesh/{0}", resPath);
        GameObject partObj = Resources.Load(path) as GameObject;
        if (partObj == null)
        {
            Debug.LogError("error:" + partName + "," + path);
            return null;
        }
        return GameObject.Instantiate(partObj) as GameObject;
    }

    public void ReSetAnim()
    {
        // Only display models (modelId above 10) get the Stand trigger. If this object has no
        // Animator, the parts are not triggered either.
        if (modelId > 10)
        {
            Animator a = GetComponent<Animator>();
            if (a != null)
            {
                a.SetTrigger(Animator.StringToHash("Stand"));
                if (_meshParts == null || _meshParts.Count == 0)
                    return;
                foreach (KeyValuePair<String, GameObject> kv in _meshParts)
                {
                    a = kv.Value.GetComponent<Animator>();
                    if (a != null)
                    {
                        a.SetTrigger(Animator.StringToHash("Stand"));
                    }
                }
            }
        }
    }

    public void SetAnim(string str, bool _state)
    {
        Animator a = GetComponent<Animator>();
        if (a != null)
        {
            a.SetBool(str, _state);
            // Parts are driven only when this object itself has an Animator, so a root without one
            // leaves every part untouched.
            if (_meshParts == null || _meshParts.Count == 0)
                return;
            foreach (KeyValuePair<String, GameObject> kv in _meshParts)
            {
                a = kv.Value.GetComponent<Animator>();
                if (a != null)
                {
                    a.SetBool(str, _state);
                }
            }
        }
    }

    public void SetAnim(string str)
    {
        Animator a = GetComponent<Animator>();
        if (a != null)
        {
            a.SetTrigger(str);
            if (_meshParts == null || _meshParts.Count == 0)
                return;
            foreach (KeyValuePair<String, GameObject> kv in _meshParts)
            {
                a = kv.Value.GetComponent<Animator>();
                if (a != null)
                {
                    a.SetTrigger(str);
                }
            }
        }
    }

    public void SetAnim(int _id)
    {
        // Maps numeric animation commands to parameters. Ids 1 and 2 toggle IsWalking, and 8 or
        // any unlisted id does nothing.
        switch (_id)
        {
            case 1:
                SetAnim("IsWalking", true);
                break;
            case 2:
                SetAnim("IsWalking", false);
                break;
            case 3:
                SetAnim("Attack");
                break;
            case 4:
                SetAnim("MoveAttack");
                break;
            case 5:
                SetAnim("Hit");
                break;
            case 6:
                SetAnim("Stand");
                break;
            case 7:
                SetAnim("Die");
                break;
            case 8:
                break;
        }
    }

    AnimatorStateInfo animatorInfo;

    /// <summary>
    /// Applies the speed to this object's Animator and then to each part's Animator, but only if
    /// this object has one.
    /// </summary>
    public void IfNeedChangeSpeed(float speed)
    {
        Animator a = GetComponent<Animator>();
        if (a != null)
        {
            ChangeAnimSpeed(a, speed);
            if (_meshParts == null || _meshParts.Count == 0)
                return;
            foreach (KeyValuePair<String, GameObject> kv in _meshParts)
            {
                a = kv.Value.GetComponent<Animator>();
                if (a != null)
                {
                    ChangeAnimSpeed(a, speed);
                }
            }
        }

    }

    private void ChangeAnimSpeed(Animator anim, float speed)
    {
        if (anim == null)
            return;

        // Reads layer 0 of the given Animator. Only the "attack" and "attack2" states take the
        // requested speed, and any other state is reset to 1, so a speed set during an attack
        // lasts only while that state plays.
        animatorInfo = anim.GetCurrentAnimatorStateInfo(0);
        if (animatorInfo.IsName("attack") || animatorInfo.IsName("attack2"))
        {
            anim.speed = speed;
        }
        else
        {
            anim.speed = 1.0f;
        }
    }
}
