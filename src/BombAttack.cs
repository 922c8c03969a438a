/*
 * Explodes a thrown bomb on its first contact with scenery or with a living opposing NPC, then
 * deals area damage. A contact with the owner, a same-group NPC, a dead NPC or a collider without
 * NpcValue leaves isHit false, so the bomb keeps moving. On a hit it stops, hides through
 * DeleteSelf and plays a blast effect and sound. If this client has damage authority, it then
 * applies GetDamage to each NPC within explosionRadius, using the same owner and group filter.
 */
using UnityEngine;

public class BombAttack : WeaponAttack {

    //爆炸范围
    private float explosionRadius = 2f;
    private Rigidbody rigidBody;
    private bool isHit;

    private void Awake() {
        rigidBody = GetComponent<Rigidbody>();
    }

    private void OnTriggerEnter(Collider collider) {
        // isHit is reset on each contact, so one trigger's result never carries into the next.
        isHit = false;
        if (collider.gameObject.CompareTag("Build")|| collider.gameObject.CompareTag("Walkable")) {
            isHit = true;
        } else {
            NpcValue nv = collider.gameObject.GetComponent<NpcValue>();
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
            }
        }
        if (isHit) {
            rigidBody.velocity = Vector3.zero;
            DeleteSelf();
            GameObject prefab = Resources.Load("Prefabs/Effect/CFX3_Boom_Boom", typeof(GameObject)) as GameObject;
            GameObject go = Instantiate(prefab, transform.position, transform.rotation);
            Destroy(go,1.5f);

            AudioControl.GetInstance().playWhichAudio(collider.gameObject, "adv_hit_boom");

            //距离内所有敌人
            isSendDamage = false;
            if (WpnOwnGid == StaticData.PlayerGid) {
                isSendDamage = true;
            } else if (StaticData.isMainCount && WpnOwnGid < 10000) {
                isSendDamage = true;
            }
            if (isSendDamage) {
                // The mask 1 << layer index selects only colliders on the Npc layer; with the
                // 2-unit radius, any such collider reaching within 2 units of the bomb's centre is
                // returned.
                Collider[] cols = Physics.OverlapSphere(transform.position, explosionRadius, 1 << LayerMask.NameToLayer("Npc"));
                if (cols.Length > 0) {
                    for (int i = 0; i < cols.Length; i++) {
                        // Entries without NpcValue or already dead are skipped; the collider that
                        // set off the blast gets no separate damage and counts only if this query
                        // returns it.
                        NpcValue nv = cols[i].GetComponent<NpcValue>();
                        if(nv != null && !nv.isDid) {
                            if (StaticData.GameChooseMode == 0) {
                                if (nv.npcGid != WpnOwnGid) {
                                    GetDamage(nv);
                                }
                            } else if (StaticData.GameChooseMode == 1 || StaticData.GameChooseMode == 2) {
                                if (nv.groupId != wpnGroupId) {
                                    GetDamage(nv);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
