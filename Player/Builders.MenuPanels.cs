// The main menu's panels that MainMenuManager loads from Prefabs/UI: dress (with its shop and owned
// cells), lottery and tasks (with its task cell). Each canvas starts hidden; its ShowUI shows it.
// What the code finds by name is here; the rest is made blank by the engine stand-in.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Builders
    {
        static partial void RegisterMenuPanels()
        {
            MenuPanels.Register();
        }

        /// <summary>The dress, lottery and task panels and their cells.</summary>
        static class MenuPanels
        {
            internal static void Register()
            {
                Engine.RegisterPrefab("Prefabs/UI/DressCanvas", go =>
                {
                    go.AddComponent<Canvas>().enabled = false;
                    Engine.Add<DressUI>(go, ui =>
                    {
                        // A tab a part: the shop list (partGroup) in menuChoose, the owned list (minGroup) in mineChoose.
                        ui.menuChoose = Panels(go, "menuChoose", 5);
                        ui.mineChoose = Panels(go, "mineChoose", 5);
                        ui.partGroup = Enumerable.Range(0, 5).Select(i => Child(ui.menuChoose[i], "partGroup")).ToArray();
                        ui.minGroup = Enumerable.Range(0, 5).Select(i => Child(ui.mineChoose[i], "minGroup")).ToArray();
                    });
                });
                // A shop card: the whole card tries the item on, btn_buy buys it.
                Engine.RegisterPrefab("Prefabs/UI/Store_BG", go =>
                {
                    go.AddComponent<Button>();
                    Parts<Image>(go, "im_icon", "im_coinIcon", "im_diaIcon", "im_haveShow");
                    Parts<Text>(go, "T_name", "T_cost");
                    Parts<Button>(go, "btn_buy");
                });
                // An owned item: the card uses it; im_useShow marks the one worn.
                Engine.RegisterPrefab("Prefabs/UI/Mine_Cloth", go =>
                {
                    go.AddComponent<Button>();
                    Parts<Image>(go, "clothIcon", "im_useShow");
                    Parts<Text>(go, "clothName");
                });

                Engine.RegisterPrefab("Prefabs/UI/LotteryCanvas", go =>
                {
                    go.AddComponent<Canvas>().enabled = false;
                    Engine.Add<LotteryUI>(go, ui =>
                    {
                        // Silver, gold and diamond: the energy bars, counts and draw buttons (btn_one's label in its child "Text").
                        ui.S_energyLeft = Children<Image>(go, "S_energyLeft", 3);
                        ui.S_energyRight = Children<Image>(go, "S_energyRight", 3);
                        ui.T_energeNum = Children<Text>(go, "T_energeNum", 3);
                        ui.T_prizeTime = Children<Text>(go, "T_prizeTime", 3);
                        ui.btn_super = Children<Button>(go, "btn_super", 3);
                        ui.btn_one = Children<Button>(go, "btn_one", 3);
                        foreach (Button one in ui.btn_one) Parts<Text>(one.gameObject, "Text");
                        ui.btn_thrice = Children<Button>(go, "btn_thrice", 3);
                        ui.btn_free = Children<Button>(go, "btn_free", 3);
                        foreach (Button free in ui.btn_free) free.gameObject.SetActive(false);
                        // Five prize cards: a draw shows up to three, a CD key up to five.
                        ui.prizeGo = Children<Image>(ui.prizeLayer, "prizeGo", 5).Select(c => c.gameObject).ToArray();
                        ui.prizeLayer.SetActive(false);
                    });
                });

                Engine.RegisterPrefab("Prefabs/UI/TaskCanvas", go =>
                {
                    go.AddComponent<Canvas>().enabled = false;
                    TaskUI tasks = Engine.Add<TaskUI>(go, null);
                    Engine.Add<TaskToggleEvent>(go, tabs =>
                    {
                        // Tabs 0 daily, 1 achievements, 2 growth, each panel holding its list.
                        tabs.btn_wpn_animator = Children<Animator>(go, "btn_tab", 3);
                        tabs.panel_wpn = Panels(go, "panel", 3);
                        tasks.dayContent.SetParent(tabs.panel_wpn[0].transform, false);
                        tasks.acvContent.SetParent(tabs.panel_wpn[1].transform, false);
                        tasks.growContent.SetParent(tabs.panel_wpn[2].transform, false);
                        tabs.shade = Children<Image>(go, "shade", 3).Select(s => { s.gameObject.SetActive(false); return s.gameObject; }).ToArray();
                    });
                });
                Engine.RegisterPrefab("Prefabs/UI/Task_Cell", go =>
                {
                    Parts<Image>(go, "icon", "im_extra");
                    Parts<Text>(go, "goal_content", "plan_num", "T_coin", "T_exp", "T_extra");
                    Parts<Button>(go, "btn_get");
                    Parts<Image>(go, "btn_done");
                });
            }

            /// <summary>Panels name0..name(n-1) of parent; only the first is shown, as the first tab is.</summary>
            static GameObject[] Panels(GameObject parent, string name, int n)
            {
                return Children(parent, name, n).Select((go, i) => { go.SetActive(i == 0); return go; }).ToArray();
            }

            /// <summary>Children of a prefab, each carrying T, found by name by the code.</summary>
            static void Parts<T>(GameObject parent, params string[] names) where T : Component
            {
                foreach (string name in names) Child(parent, name).AddComponent<T>();
            }
        }
    }
}
