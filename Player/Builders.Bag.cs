// The bag: the BagCanvas prefab that MainMenuManager loads for BagUI, and the cells that BagUI
// places in it (weapon rows and cells, part cells). What the prefab files would hold and the code
// needs: the script, its inspector arrays, the layers hidden until the code shows them. Art is blank.
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Builders
    {
        static partial void RegisterBag()
        {
            BagPrefabs.Register();
        }

        /// <summary>BagCanvas and its cells.</summary>
        static class BagPrefabs
        {
            internal static void Register()
            {
                Engine.RegisterPrefab("Prefabs/UI/BagCanvas", go =>
                {
                    // Hidden until BagUI.ShowUI enables it.
                    go.AddComponent<Canvas>().enabled = false;
                    Engine.Add<BagUI>(go, ui =>
                    {
                        // The target's four action buttons (level up, promote, resolve, fittings).
                        ui.WpnBtnGo = Children(go, "WpnBtnGo", 4);
                        // The weapon's three part slots on the fittings panel.
                        ui.Im_WpnPartBg = Children<Image>(ui.part_panel, "Im_WpnPartBg", 3);
                        ui.Im_WpnPartIcon = Children<Image>(ui.part_panel, "Im_WpnPartIcon", 3);
                        ui.Im_WpnPartQuality = Children<Image>(ui.part_panel, "Im_WpnPartQuality", 3);
                        ui.T_WpnPartValue = Children<Text>(ui.part_panel, "T_WpnPartValue", 3);
                        foreach (Component part in new Component[] { ui.partContent, ui.Im_WpnBg2, ui.Im_WpnIcon2, ui.Im_WpnQuality2,
                            ui.T_WpnLevel2, ui.T_WpnName2, ui.T_NowPartName, ui.Im_NowPartBg, ui.Im_NowPartIcon, ui.Im_NowPartQuality,
                            ui.T_NowPartValue, ui.Btn_PartInlay.transform, ui.Btn_PartIntensify.transform, ui.Btn_PartDismantle.transform })
                            part.transform.SetParent(ui.part_panel.transform, false);
                        foreach (Component part in new Component[] { ui.T_chanceNum, ui.T_coinNum, ui.T_diaNum })
                            part.transform.SetParent(ui.reslovePartLayer.transform, false);
                        // The resolve result's two prizes sit on its layer.
                        ui.resolveMat.transform.SetParent(ui.L_resolve.transform, false);
                        ui.resolveExtra.transform.SetParent(ui.L_resolve.transform, false);
                        foreach (GameObject hidden in ui.WpnBtnGo) hidden.SetActive(false);
                        foreach (GameObject hidden in new[] { ui.part_panel, ui.L_resolve, ui.reslovePartLayer,
                            ui.Btn_PartInlay, ui.Btn_PartIntensify, ui.Btn_PartDismantle })
                            hidden.SetActive(false);
                    });
                });
                // A weapon cell: its frame and button, icon, quality frame, level and selection mark.
                Engine.RegisterPrefab("Prefabs/UI/Wpn_Cell", go =>
                {
                    Cell(go, "im_wpnIcon", "im_wpnKuang");
                    go.transform.FindChild("T_level").gameObject.AddComponent<Text>();
                    go.transform.FindChild("mark").gameObject.AddComponent<Image>().enabled = false;
                });
                // A part cell of the fittings panel.
                Engine.RegisterPrefab("Prefabs/UI/Part_Cell", go => Cell(go, "part_icon", "part_kuang"));
            }

            /// <summary>A cell's frame image and button, and its icon and quality images.</summary>
            static void Cell(GameObject go, string icon, string kuang)
            {
                go.AddComponent<Image>();
                go.AddComponent<Button>();
                go.transform.FindChild(icon).gameObject.AddComponent<Image>();
                go.transform.FindChild(kuang).gameObject.AddComponent<Image>();
            }
        }
    }
}
