/*
 * Drives a spear thrust. Attack stores a direction and starts the attack. Update moves the spear
 * out along that direction for spearTime, back for another spearTime, then snaps it to its
 * parent's origin. While attacking, the trigger callbacks queue touched colliders and refresh
 * isSendDamage. Update filters the queue by owner or group and damages each NPC at most once per
 * thrust, tracked in hitGids.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpearAttack : WeaponAttack {

    private bool isAttack;
    private float attackTime;
    /// <summary>
    /// The direction passed to Attack; it is not normalized, so its length scales the thrust
    /// distance.
    /// </summary>
    private Vector3 aimAngle;
    public float spearTime = 0.1f;
    public float spearSpeed = 20f;

    private bool isHit;
    /// <summary>
    /// Objects touched since the last Update, so every target in reach this frame is judged.
    /// </summary>
    private List<GameObject> otherGos = new List<GameObject>();

    private List<long> hitGids = new List<long>();

    // Update is called once per frame
    void Update() {
        if (isAttack) {
            attackTime += Time.deltaTime;
            if (attackTime < spearTime) {
                // With the defaults, 20 units/s for 0.1 s moves the spear about 2 units out, and
                // the same speed brings it back.
                transform.position += aimAngle * spearSpeed * Time.deltaTime;
            } else {
                // The return moves frame by frame, so timing can leave it slightly off; the final
                // localPosition reset puts it back exactly.
                transform.position -= aimAngle * spearSpeed * Time.deltaTime;
                // Finishing at twice spearTime clears hits and queued contacts before the damage
                // loop runs, so contacts queued during the last frame are not judged.
                if (attackTime > spearTime * 2) {
                    isAttack = false;
                    isHit = false;
                    otherGos.Clear();
                    hitGids.Clear();
                    transform.localPosition = Vector3.zero;
                }
            }

            // Damage is applied in Update to every contact captured since the last frame.
            for (int i = 0; isSendDamage && i < otherGos.Count; i++) {
                GameObject otherGo = otherGos[i];
                NpcValue nv = otherGo.GetComponent<NpcValue>();
                isHit = false;
                if (nv != null && !nv.isDid) {
                    if (StaticData.GameChooseMode == 0) {
                        if (nv.npcGid != WpnOwnGid) {
                            isHit = true;
                        }
                    } else if (StaticData.GameChooseMode == 1 || StaticData.GameChooseMode == 2) {
                        if (nv.groupId != wpnGroupId) {
                            isHit = true;
                        }
                    }

                    // OnTriggerStay queues the same NPC on every physics step; hitGids limits it
                    // to one damage per thrust.
                    if (isHit && !hitGids.Contains(nv.npcGid)) {
                        hitGids.Add(nv.npcGid);
                        GetDamage(nv);
                        GameObject prefab = Resources.Load("Prefabs/Effect/effect_weapon_gun_002") as GameObject;
                        GameObject go = Instantiate(prefab, otherGo.transform.position + new Vector3(0f, 0.6f, 0f), Quaternion.identity);
                        Destroy(go, 1);
                        AudioControl.GetInstance().playWhichAudio(gameObject, "att_sickle");
                    }
                }
            }
            // Emptying the queue each frame keeps only fresh contacts for the next Update.
            otherGos.Clear();
        } else {
            transform.localPosition = Vector3.zero;
        }
    }

    //攻击
    public void Attack(Vector3 _angle) {
        // A call is ignored while a thrust is running.
        if (!isAttack) {
            // Starting from the parent's origin keeps every thrust the same length.
            transform.localPosition = Vector3.zero;
            isAttack = true;
            attackTime = 0;
            aimAngle = _angle;
            hitGids.Clear();
        }
    }

    private void OnTriggerEnter(Collider collider) {
        if (!isAttack) { return; }
        isSendDamage = false;
        if (WpnOwnGid == StaticData.PlayerGid) {
            isSendDamage = true;
        } else if (StaticData.isMainCount && WpnOwnGid < 10000) {
            isSendDamage = true;
        }
        // Without damage authority the queue is emptied, so this client deals no damage.
        if (!isSendDamage) {
            otherGos.Clear();
            return;
        }
        otherGos.Add(collider.gameObject);
    }

    private void OnTriggerStay(Collider collider) {
        if (!isAttack) { return; }
        isSendDamage = false;
        if (WpnOwnGid == StaticData.PlayerGid) {
            isSendDamage = true;
        } else if (StaticData.isMainCount && WpnOwnGid < 10000) {
            isSendDamage = true;
        }
        if (!isSendDamage) {
            otherGos.Clear();
            return;
        }
        otherGos.Add(collider.gameObject);
    }
}
