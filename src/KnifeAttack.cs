/*
 * Drives a melee swing. Attack activates the parent object and starts a sweep, and Update rotates
 * the blade, damages the objects the trigger callbacks recorded, and ends the swing after
 * knifeTime by hiding the parent. While a swing runs, the trigger callbacks only queue colliders
 * into otherGos and refresh isSendDamage. Update filters that queue by owner or group and uses
 * hitGids so each NPC is damaged at most once per swing.
 */
using System.Collections.Generic;
using UnityEngine;

public class KnifeAttack : WeaponAttack {

    /// <summary>
    /// True from Attack until knifeTime elapses; it gates both the trigger callbacks and the sweep.
    /// </summary>
    private bool isAttack;
    private float attackTime;
    private float nowAngle;
    private bool isHit;
    /// <summary>
    /// Objects touched since the last Update, so every target in reach this frame is judged.
    /// </summary>
    private List<GameObject> otherGos = new List<GameObject>();
    public GameObject effectGo;
    private float knifeTime = 0.2f;
    private float knifeSpeed = 900;

    /// <summary>
    /// Gids already damaged in the current swing; cleared at both the start and the end of a swing.
    /// </summary>
    private List<long> hitGids = new List<long>();

    void Start() {
        effectGo.SetActive(false);
    }

    void Update() {
        if (isAttack) {
            nowAngle += knifeSpeed * Time.deltaTime;
            transform.localRotation = Quaternion.Euler(0, nowAngle, 0);
            attackTime += Time.deltaTime;
            // At the end of the swing the lists are emptied before the damage loop, so contacts
            // recorded in the final frame are discarded; hiding the parent stops Update until
            // Attack reactivates it.
            if (attackTime > knifeTime) {
                attackTime = 0;
                isAttack = false;
                isHit = false;
                otherGos.Clear();
                hitGids.Clear();
                transform.parent.gameObject.SetActive(false);
            }

            // Trigger callbacks only record the touched objects; damage is applied here to each of
            // them.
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

                    // hitGids keeps repeated OnTriggerStay reports of the same NPC from dealing
                    // damage again within one swing.
                    if (isHit && !hitGids.Contains(nv.npcGid)) {
                        hitGids.Add(nv.npcGid);
                        GetDamage(nv);
                        GameObject prefab = Resources.Load("Prefabs/Effect/effect_weapon_sword_002") as GameObject;
                        GameObject go = Instantiate(prefab, otherGo.transform.position + new Vector3(0f, 0.6f, 0f), Quaternion.identity);
                        Destroy(go, 1);
                        AudioControl.GetInstance().playWhichAudio(gameObject, "att_sword");
                    }
                }
            }
            // Cleared every frame, so the next Update judges only contacts reported since this
            // one.
            otherGos.Clear();
        } else {
            // When idle, the blade snaps back to its parent's origin.
            transform.localPosition = Vector3.zero;
        }
    }

    //攻击
    public void Attack() {
        // A call during a running swing is ignored, and the swing is not restarted.
        if (!isAttack) {
            isAttack = true;
            transform.parent.gameObject.SetActive(true);
            hitGids.Clear();
            attackTime = 0;
            // The sweep starts at minus half its total arc: -900 * 0.2 / 2 = -90 degrees, and 0.2
            // s at 900 degrees per second carries it to about +90, centred on the parent's forward
            // direction.
            nowAngle = -knifeSpeed * knifeTime / 2;
            transform.localRotation = Quaternion.Euler(0, nowAngle, 0);
            playEffect();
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
        // Without damage authority, any queued contacts are dropped, so Update has nothing to
        // damage.
        if (!isSendDamage) {
            otherGos.Clear();
            return;
        }
        otherGos.Add(collider.gameObject);
    }

    /// <summary>
    /// Stay reports add the same collider again on each physics step; hitGids in Update keeps them
    /// from damaging twice.
    /// </summary>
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

    private void playEffect() {
        effectGo.SetActive(true);
        effectGo.transform.localPosition = Vector3.zero;
        effectGo.transform.localRotation = Quaternion.identity;
        psMove pm = effectGo.GetComponent<psMove>();
        pm.SetRange(WpnRange);
        // Invokes still pending on the effect component from an earlier swing are cancelled before
        // DelayDeleteSelf is called again.
        pm.CancelInvoke();
        pm.DelayDeleteSelf(1f);
    }
}
