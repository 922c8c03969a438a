/*
 * Handles an arrow's trigger contacts. On a Build or Walkable collider it stops, spawns an impact
 * effect at the nearest surface point and hides itself 0.4 seconds later. On a living NPC that is
 * not the owner (mode 0), or that is outside the owner's group (modes 1 and 2), it hides at once
 * and plays an effect and a sound. Damage goes through the inherited GetDamage, and only when this
 * client owns the shot or has isMainCount for an owner gid below 10000.
 */
using UnityEngine;

public class ArrowAttack : WeaponAttack {

    private Rigidbody r;

    private void Awake() {
        r = GetComponent<Rigidbody>();

    }

    private void OnTriggerEnter(Collider collider) {
        // The scenery check comes first, so tagged colliders never reach the NpcValue lookup
        // below.
        if (collider.gameObject.CompareTag("Build") || collider.gameObject.CompareTag("Walkable")) {
            // Zeroing velocity holds the arrow at the impact point for the 0.4 s before
            // DelayDeleteSelf hides it.
            r.velocity = Vector3.zero;
            DelayDeleteSelf(0.4f);

            GameObject prefab = Resources.Load("Prefabs/Effect/effect_weapon_bow_002") as GameObject;
            Vector3 position = collider.ClosestPointOnBounds(transform.position); //获取离子弹最近的collider上一点的坐标
            GameObject go = Instantiate(prefab, position, Quaternion.identity);
            Destroy(go, 1);
        } else {
            NpcValue nv = collider.gameObject.GetComponent<NpcValue>();
            // A collider that is not scenery and has no NpcValue is logged and ignored, so the
            // arrow keeps flying.
            if(nv == null) {
                Debug.LogError("nv is null");
                return;
            }
            // Dead targets are skipped entirely, so the arrow passes through with no effect and no
            // damage.
            if (nv.isDid) { return; }
            if (StaticData.GameChooseMode == 0) {
                // Mode 0 excludes only the owner itself, so an arrow touching its owner's collider
                // is ignored.
                if (nv.npcGid != WpnOwnGid) {
                    DeleteSelf();
                    GameObject prefab = Resources.Load("Prefabs/Effect/effect_weapon_bow_002") as GameObject;
                    GameObject go = Instantiate(prefab, collider.transform.position + new Vector3(0f, 0.6f, 0f), Quaternion.identity);
                    Destroy(go, 1);
                    AudioControl.GetInstance().playWhichAudio(collider.gameObject, "att_maul");
                }
            } else if (StaticData.GameChooseMode == 1 || StaticData.GameChooseMode == 2) {
                if (wpnGroupId != nv.groupId) {
                    DeleteSelf();
                    GameObject prefab = Resources.Load("Prefabs/Effect/effect_weapon_bow_002") as GameObject;
                    GameObject go = Instantiate(prefab, collider.transform.position + new Vector3(0f, 0.6f, 0f), Quaternion.identity);
                    Destroy(go, 1);
                    AudioControl.GetInstance().playWhichAudio(collider.gameObject, "att_maul");
                }
            }

            // Damage is sent only from the owner's own client, or from a client with isMainCount
            // when the owner gid is below 10000.
            isSendDamage = false;
            if (WpnOwnGid == StaticData.PlayerGid) {
                isSendDamage = true;
            } else if (StaticData.isMainCount && WpnOwnGid < 10000) {
                isSendDamage = true;
            }
            if (isSendDamage) {
                if (StaticData.GameChooseMode == 0) {
                    // The same target filter as the effect branch is applied again, so only a hit
                    // that removed the arrow also deals damage.
                    if (nv.npcGid != WpnOwnGid) {
                        GetDamage(nv);
                    }
                } else if (StaticData.GameChooseMode == 1 || StaticData.GameChooseMode == 2) {
                    if(nv.groupId != wpnGroupId) {
                        GetDamage(nv);
                    }
                }
            }
        }
    }
}
