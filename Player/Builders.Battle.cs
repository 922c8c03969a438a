// The battle: GameScene and the prefabs that GameNet, GameManager, NpcControl and the pools load.
// What the scene and prefab files would hold and the code finds: the root objects with the game's
// scripts, the objects it finds by name, the inspector arrays and values. Art is left blank.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace GamePlayer
{
    public static partial class Builders
    {
        static partial void RegisterBattle()
        {
            BattleScene.Register();
        }

        /// <summary>GameScene and its prefabs.</summary>
        static class BattleScene
        {
            static readonly string[] Weapons = { "bow", "pistol", "sword", "gun", "grenade" };

            internal static void Register()
            {
                Engine.RegisterScene("GameScene", Build);
                // The project's gravity: CreateBullet throws a grenade up at 50 * flight time / 2, so it lands at its range.
                Physics.gravity = new Vector3(0, -50, 0);

                Engine.RegisterPrefab("Prefabs/NewMap1", Map);
                Engine.RegisterPrefab("Prefabs/NewMap2", Map);
                Engine.RegisterPrefab("Prefabs/role/npc", Npc);
                // Model slots 0-4 of GameManager; WeaponSet.modelId: 0-4 male, 5-9 female.
                for (int i = 0; i < Weapons.Length; i++)
                {
                    int id = i;
                    Engine.RegisterPrefab("Prefabs/role/male_action_" + Weapons[i] + "_001", go => Model(go, id));
                    Engine.RegisterPrefab("Prefabs/role/female_action_" + Weapons[i] + "_001", go => Model(go, id + 5));
                }
                Engine.RegisterPrefab("Prefabs/weapon/Knife", go =>
                {
                    GameObject blade = Child(go, "Knife");
                    Trigger(blade, 0.5f);
                    Engine.Add<KnifeAttack>(blade, knife => Engine.Add<psMove>(knife.effectGo, null));
                });
                Engine.RegisterPrefab("Prefabs/weapon/Spear", go =>
                {
                    Trigger(go, 0.5f);
                    go.AddComponent<SpearAttack>();
                });
                // The pooled props and shots (TestpoolMng.itemsToPool).
                Engine.RegisterPrefab("Prefabs/Prop/power", Prop);
                Engine.RegisterPrefab("Prefabs/Prop/blood", Prop);
                Engine.RegisterPrefab("Prefabs/Bullet/bow", go => Shot<ArrowAttack>(go));
                Engine.RegisterPrefab("Prefabs/Bullet/pistol", go => Shot<PistolAttack>(go));
                Engine.RegisterPrefab("Prefabs/Bullet/bomb", go => Shot<BombAttack>(go));
                Engine.RegisterPrefab("Prefabs/Bullet/gun", go => Engine.Add<psMove>(go, ps => { ps.isGun = true; Child(go, "GameObject"); }));
            }

            internal static void Build()
            {
                GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
                camera.AddComponent<Camera>();
                // The hide filter: off until hiding, with its shader (art: a placeholder), or its Start turns it off.
                Engine.Add<Grayscale>(camera, gray => { gray.enabled = false; gray.shader = Resources.Load<Shader>("Hidden/Grayscale Effect"); });
                camera.AddComponent<CameraFollow>();
                camera.AddComponent<GameNet>();

                GameObject main = new GameObject("MainCanvas");
                main.AddComponent<Canvas>();
                Engine.Add<ShowOwnMsg>(main, own =>
                {
                    own.cptMsg.SetActive(false);
                    own.scoreMsg.SetActive(false);
                    Engine.Add<JoystackTouchCc>(Child(own.joyMoveStick, "TouchArea"), null);
                    GameObject rotate = Child(own.joyRotateStick, "RotateControl");
                    rotate.AddComponent<Image>();
                    Engine.Add<JoystackRotateCc>(rotate, stick => Set(stick, "MoveMaxDistance", 80f));
                    own.fireStick.name = "btn_fire";
                    own.fireStick.AddComponent<Image>();
                    own.fireStick.AddComponent<FireCc>();
                    // The skill buttons wait off screen (x 800) until SetSpecicalSkillShow brings them in.
                    own.btn_hide.localPosition = own.btn_flash.localPosition = new Vector3(800, -40, 0);
                    own.btn_hide.gameObject.AddComponent<HideSkillCc>();
                    own.btn_cure.localPosition = new Vector3(800, 0, 0);
                    own.btn_cure.gameObject.AddComponent<Image>();
                    own.btn_cure.gameObject.AddComponent<CureSkillCc>();
                    own.btn_rescure.name = "btn_rescue";
                    own.btn_rescure.localPosition = new Vector3(800, 0, 0);
                    own.btn_rescure.gameObject.AddComponent<RescueSkillCc>();
                    own.joyRotateStick.transform.localPosition = own.fireStick.transform.localPosition = new Vector3(511, 0, 0);
                    // Ten card slots, each icon two levels below the slot that UpdateCard shows.
                    own.im_cardIcon = Enumerable.Range(0, 10).Select(i =>
                    {
                        GameObject slot = Child(main, "cardSlot" + i);
                        slot.SetActive(false);
                        return Child(Child(slot, "bg"), "im_cardIcon").AddComponent<Image>();
                    }).ToArray();
                    Child(main, "btn_setting");
                });
                main.AddComponent<MiniMapShow>();

                GameObject effect = new GameObject("EffectCanvas");
                effect.AddComponent<Canvas>();
                effect.AddComponent<KillMsgUI>();

                GameObject end = new GameObject("EndCanvas");
                Engine.Add<Canvas>(end, canvas => canvas.enabled = false);
                Engine.Add<GameEndMng>(end, ui =>
                {
                    // The clock shows during the match, so it sits on MainCanvas, not the hidden end canvas.
                    ui.T_gameTime.transform.SetParent(main.transform);
                    foreach (GameObject layer in new[] { ui.reliveLayer, ui.reliveLayer2, ui.endLayer1, ui.endLayer2, ui.msgLayer })
                        layer.SetActive(false);
                    ui.TimeNumGo = Children(ui.reliveLayer, "TimeNum", 5);
                    ui.wpnBg = Children<Image>(ui.reliveLayer, "wpnBg", 4);
                    ui.wpnIcon = ui.wpnBg.Select(bg => Child(bg.gameObject, "wpnIcon").AddComponent<Image>()).ToArray();
                    ui.wpnQuality = ui.wpnBg.Select(bg => Child(bg.gameObject, "wpnQuality").AddComponent<Image>()).ToArray();
                    ui.im_wpnChoose.SetParent(ui.reliveLayer.transform);
                    // The tutorial finds the relive layer by name (EndCanvas/ReliveLayer/Image).
                    ui.reliveLayer.name = "ReliveLayer";
                    // The team result rows and the win and fail marks sit on endLayer2; the marks wait hidden.
                    foreach (Component part in new Component[] { ui.Content_blue, ui.Content_red, ui.resultLayer.transform, ui.im_win.transform, ui.im_fail.transform, ui.im_win2.transform, ui.im_fail2.transform })
                        part.transform.SetParent(ui.endLayer2.transform);
                    foreach (GameObject mark in new[] { ui.im_win, ui.im_fail, ui.im_win2, ui.im_fail2 })
                        mark.SetActive(false);
                });

                GameObject choose = new GameObject("ChooseCanvas");
                Engine.Add<Canvas>(choose, canvas => canvas.enabled = false);
                Engine.Add<ChooseSkill>(choose, ui =>
                {
                    ui.wpnLayer1.transform.SetParent(ui.panel1.transform);
                    ui.cardLayer1.transform.SetParent(ui.panel1.transform);
                    ui.cardLayer2.transform.SetParent(ui.panel2.transform);
                    ui.cardGroup.SetParent(ui.cardLayer2.transform);
                    foreach (GameObject layer in new[] { ui.panel1, ui.panel2, ui.wpnLayer1, ui.cardLayer1 })
                        layer.SetActive(false);
                    ui.wpnBg = Children<Image>(ui.wpnLayer1, "wpnBg", 4);
                    ui.wpnIcon = ui.wpnBg.Select(bg => Child(bg.gameObject, "wpnIcon").AddComponent<Image>()).ToArray();
                    ui.wpnQuality = ui.wpnBg.Select(bg => Child(bg.gameObject, "wpnQuality").AddComponent<Image>()).ToArray();
                    ui.cardGo = Children(ui.cardLayer1, "cardGo", 3);
                    ui.im_cardChooseIcon = Children<Image>(ui.panel2, "im_cardChooseIcon", 4);
                    ui.im_cardShow = Children<Image>(ui.cardLayer2, "im_cardShow", 4);
                    ui.rcGo = Children<Transform>(ui.panel2, "rcGo", 2);
                });

                Script<TestpoolMng>("PoolManager", pool => pool.itemsToPool = new List<ObjectPoolItem>
                {
                    Pool("power", "Prefabs/Prop/power"),
                    Pool("blood", "Prefabs/Prop/blood"),
                    Pool("bow", "Prefabs/Bullet/bow"),
                    Pool("pistol", "Prefabs/Bullet/pistol"),
                    Pool("bomb", "Prefabs/Bullet/bomb"),
                    Pool("gun", "Prefabs/Bullet/gun"),
                });
            }

            static ObjectPoolItem Pool(string name, string prefab)
            {
                return new ObjectPoolItem
                {
                    objName = name,
                    objectToPool = Resources.Load<GameObject>(prefab),
                    amountToPool = 10,
                    shouldExpand = true,
                };
            }

            static void Map(GameObject go)
            {
                Child(Child(go, "Effects"), "mofazheng").AddComponent<mofazheng>();
            }

            /// <summary>A role: its stats and control, body, overhead canvas and the point shots leave from.</summary>
            static void Npc(GameObject go)
            {
                go.layer = LayerMask.NameToLayer("Npc");
                go.AddComponent<CapsuleCollider>();
                go.AddComponent<Rigidbody>();
                go.AddComponent<NpcValue>();
                Engine.Add<NpcControl>(go, control => control.shellPoint.name = "ShellPoint");
                Child(go, "Canvas");
            }

            static void Model(GameObject go, int weaponModel)
            {
                go.AddComponent<Animator>();
                go.AddComponent<ModelSet>();
                Engine.Add<WeaponSet>(go, set => set.modelId = weaponModel);
            }

            /// <summary>A pickup lying on the ground; its reach covers a role walking over it.</summary>
            static void Prop(GameObject go)
            {
                Engine.Add<SphereCollider>(go, sphere => sphere.radius = 1);
                go.AddComponent<PropValue>();
            }

            static void Shot<T>(GameObject go) where T : WeaponAttack
            {
                // Arrows and bullets fly straight; only the grenade falls.
                Engine.Add<Rigidbody>(go, body => body.useGravity = typeof(T) == typeof(BombAttack));
                Trigger(go, 0.2f);
                go.AddComponent<T>();
            }

            static void Trigger(GameObject go, float radius)
            {
                Engine.Add<SphereCollider>(go, sphere => { sphere.radius = radius; sphere.isTrigger = true; });
            }

            /// <summary>A private [SerializeField] value, as the scene file sets it.</summary>
            static void Set(object target, string field, object value)
            {
                target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
            }
        }
    }
}
