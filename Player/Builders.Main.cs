// The main menu: MainScene and the panels that the menu loads from Prefabs/UI (match, prepare,
// ready). What the code finds by name is here; the rest is made blank by the engine stand-in.
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Builders
    {
        static partial void RegisterMain()
        {
            MainMenu.Register();
        }

        /// <summary>MainScene and the panels of its matches.</summary>
        static class MainMenu
        {
            internal static void Register()
            {
                Engine.RegisterScene("MainScene", () =>
                {
                    Script<Camera>("Main Camera").tag = "MainCamera";
                    Script<RoleCamera>("RoleCamera", role => role.roleCamera.enabled = false);
                    MainUI main = Script<MainUI>("MainCanvas", ui =>
                    {
                        ui.guidance.SetActive(false);
                        ui.P_coinBuy.SetActive(false);
                        ui.P_diaBuy.SetActive(false);
                        // The tutorial's glowing buttons, found by name when the menu opens in the tutorial.
                        foreach (string name in new[] { "btn_C_1", "btn_C_2", "btn_C_3", "btn_H_1", "btn_H_2" })
                            Child(ui.transform.FindChild("BtnGroup").gameObject, name);
                    });
                    // The CD key panel and its box animation: MainCanvas/GameObject/exchange(/input, /defeated), /exchangeAnim.
                    Engine.Add<RegisterEvent1>(main.transform.FindChild("GameObject").gameObject, ev =>
                    {
                        Place(ev.exch, ev.transform, "exchange");
                        Place(ev.inputt, ev.exch.transform, "input");
                        Place(ev.defet, ev.exch.transform, "defeated").SetActive(false);
                        Place(ev.box, ev.exchangeAnim.transform, "box");
                        Place(ev.debris, ev.exchangeAnim.transform, "debris");
                        ev.exch.SetActive(false);
                        ev.exchangeAnim.SetActive(false);
                    });
                    GameObject exch = main.transform.FindChild("GameObject/exchange").gameObject;
                    Engine.Add<exchange>(exch, ex =>
                    {
                        ex.inputUI = Replace(ex.inputUI, exch.transform.FindChild("input").gameObject);
                        ex.defeatedUI = Replace(ex.defeatedUI, exch.transform.FindChild("defeated").gameObject);
                        GameObject field = exch.transform.FindChild("input/InputField").gameObject;
                        Place(ex.inputText.gameObject, field.transform, "Text");
                        field.AddComponent<InputField>().textComponent = ex.inputText;
                    });
                });

                Engine.RegisterPrefab("Prefabs/UI/MatchCanvas", go =>
                {
                    go.AddComponent<Canvas>();
                    go.AddComponent<MatchUI>();
                });
                Engine.RegisterPrefab("Prefabs/UI/PrepareCanvas", go =>
                {
                    go.AddComponent<Canvas>();
                    Engine.Add<PrepareUI>(go, ui =>
                    {
                        ui.im_choose = Children<Image>(go, "im_choose", 2);
                        ui.im_head = Children<Image>(go, "im_head", 4);
                        Objects(ui.im_head, false);
                        ui.im_ready = Objects(Children<Image>(go, "im_ready", 4), false);
                        ui.im_usedCard = Children<Image>(go, "im_usedCard", 4);
                        ui.btn_use = Objects(Children<Button>(go, "btn_use", 3), true);
                        ui.im_used = Objects(Children<Image>(go, "im_used", 3), false);
                        ui.rcGo.SetActive(false);
                        ui.cardIntro.gameObject.SetActive(false);
                    });
                });
                Engine.RegisterPrefab("Prefabs/UI/ReadyCanvas", go =>
                {
                    go.AddComponent<Canvas>();
                    go.AddComponent<ReadyUI>();
                });
            }

            /// <summary>Moves and renames an object to where the scene holds it.</summary>
            static GameObject Place(GameObject go, Transform parent, string name)
            {
                go.name = name;
                go.transform.SetParent(parent, false);
                return go;
            }

            /// <summary>An inspector field pointed at an object that the scene holds elsewhere, in place of its blank.</summary>
            static GameObject Replace(GameObject blank, GameObject real)
            {
                Object.DestroyImmediate(blank);
                return real;
            }

            /// <summary>The objects of an inspector array, each active or not as the scene has it.</summary>
            static GameObject[] Objects(Component[] items, bool active)
            {
                return System.Array.ConvertAll(items, t => { t.gameObject.SetActive(active); return t.gameObject; });
            }
        }
    }
}
