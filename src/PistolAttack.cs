/*
 * Handles a pistol bullet's trigger contacts. On scenery it hides at once and leaves an impact
 * effect at the nearest surface point. On a living NPC other than the owner (mode 0), or outside
 * the owner's group (modes 1 and 2), it hides and plays an effect and a gun sound. Damage is
 * applied through GetDamage only when this client owns the shot, or has isMainCount and the owner
 * gid is below 10000.
 */
using UnityEngine;

public class PistolAttack : WeaponAttack {

    /// <summary>
    /// Start is empty and no Rigidbody is cached; scenery hits call DeleteSelf at once rather than
    /// zeroing velocity.
    /// </summary>
    private void Start() {
    }

    private void OnTriggerEnter(Collider collider) {
        if (collider.gameObject.CompareTag("Build")|| collider.gameObject.CompareTag("Walkable")) {
            // There is no delay here, so the bullet disappears in the same frame it touches
            // scenery.
            DeleteSelf();
            GameObject prefab = Resources.Load("Prefabs/Effect/effect_weapon_pistol_002") as GameObject;
            Vector3 position = collider.ClosestPointOnBounds(transform.position); //获取离子弹最近的collider上一点的坐标
            GameObject go = Instantiate(prefab, position, Quaternion.identity);
            Destroy(go, 1);
        } else {
            NpcValue nv = collider.gameObject.GetComponent<NpcValue>();
            // Colliders with no NpcValue are logged, and the bullet keeps moving.
            if (nv == null) {
                Debug.LogError("nv is null");
                return;
            }
            // Dead NPCs are passed through.
            if (nv.isDid) { return; }
            if (StaticData.GameChooseMode == 0) {
                if (nv.npcGid != WpnOwnGid) {
                    DeleteSelf();
                    GameObject prefab = Resources.Load("Prefabs/Effect/effect_weapon_pistol_002") as GameObject;
                    GameObject go = Instantiate(prefab, collider.transform.position + new Vector3(0f, 0.6f, 0f), Quaternion.identity);
                    Destroy(go, 1);

                    AudioControl.GetInstance().playWhichAudio(collider.gameObject, "att_gun");
                }
            } else if (StaticData.GameChooseMode == 1 || StaticData.GameChooseMode == 2) {
                // In modes 1 and 2, same-group targets neither stop the bullet nor, further down,
                // take damage.
                if (wpnGroupId != nv.groupId) {
                    DeleteSelf();
                    GameObject prefab = Resources.Load("Prefabs/Effect/effect_weapon_pistol_002") as GameObject;
                    GameObject go = Instantiate(prefab, collider.transform.position + new Vector3(0f, 0.6f, 0f), Quaternion.identity);
                    Destroy(go, 1);

                    AudioControl.GetInstance().playWhichAudio(collider.gameObject, "att_gun");
                }
            }

            // Damage is reported only by the owning client, or by a client with isMainCount for
            // owner gids under 10000.
            isSendDamage = false;
            if (WpnOwnGid == StaticData.PlayerGid) {
                isSendDamage = true;
            } else if (StaticData.isMainCount && WpnOwnGid < 10000) {
                isSendDamage = true;
            }
            if (isSendDamage) {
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
