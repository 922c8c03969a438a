// The scenes and prefabs of the game, built in code: what each scene or prefab file would hold and
// the code needs (root objects with the game's scripts, the inspector arrays and values). Art is
// left blank; what the code looks up and is not here is made blank by the engine stand-in.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Builders
    {
        public static void Register()
        {
            RegisterLogin();
            RegisterMain();
            RegisterBag();
            RegisterMenuPanels();
            RegisterBattle();
            RegisterGuidance();
        }

        // Each in a file of its own: Builders.Main.cs, .Bag.cs, .MenuPanels.cs, .Battle.cs, .Guidance.cs.
        static partial void RegisterMain();
        static partial void RegisterBag();
        static partial void RegisterMenuPanels();
        static partial void RegisterBattle();
        static partial void RegisterGuidance();

        static void RegisterLogin()
        {
            Engine.RegisterScene("ServerScene", () => Script<ServerChoose>("Canvas"));
            Engine.RegisterScene("SplashScene", () => Script<NoticeShow1>("Canvas"));
            Engine.RegisterScene("NoticeScene", () => Script<NoticeShow>("Canvas"));
            Engine.RegisterScene("LoginScene", () =>
            {
                GameObject net = new GameObject("NetOffCanvas");
                net.AddComponent<AudioSource>();
                Engine.Add<MsgTipUI>(net, tip =>
                {
                    // The dialog's texts and buttons sit on msgLayer, so hiding it hides them.
                    foreach (Component part in new Component[] { tip.title, tip.content, tip.btn_Yes, tip.btn_No })
                        part.transform.SetParent(tip.msgLayer.transform);
                    tip.Text_btn_Yes.transform.SetParent(tip.btn_Yes.transform);
                    tip.Text_btn_No.transform.SetParent(tip.btn_No.transform);
                    tip.msgLayer.SetActive(false);
                });
                net.AddComponent<NetConnect>();
                Script<LoginUI>("MainCanvas", ui => ui.TipPanel.SetActive(false));
                Script<TipEffect>("im_tip");
                Script<RegisterEvent>("RegisterEvent");
            });
            Engine.RegisterScene("LoadingScene", () =>
            {
                Canvas match = Script<Canvas>("LoadMatchCanvas");
                LoadingUI loading = Script<LoadingUI>("Canvas", ui =>
                {
                    ui.matchCanvas = match;
                    ui.msgGo = Children(match.gameObject, "msgGo", 6);
                    ui.im_tips = Children(ui.gameObject, "im_tip", 3);
                    ui.T_loadNum = Children<Text>(match.gameObject, "T_loadNum", 6);
                });
                Script<LoadingMove>("im_loading", move =>
                {
                    move.loadingBar = loading.loadingBar;
                    move.sprRes = new[] { new Sprite(), new Sprite() };
                });
            });
            // The toasts of MsgTipUI rise and remove themselves.
            Engine.RegisterPrefab("Prefabs/Effect/MsgTips", go => go.AddComponent<TipMsgEffect>());
            Engine.RegisterPrefab("Prefabs/Effect/MsgTips1", go => go.AddComponent<TipMsgEffect>());
            // The settings panel that ShowOwnMsg.onSetting opens.
            Engine.RegisterPrefab("Prefabs/UI/SettingCanvas", go =>
            {
                go.AddComponent<Canvas>();
                go.AddComponent<SettingUI>();
            });
            Engine.RegisterScene("RoleChoose", () =>
            {
                Script<Camera>("Main Camera").tag = "MainCamera";
                Script<RoleChoose>("MainCanvas", ui =>
                {
                    ui.setGo = Children(ui.gameObject, "setGo", 16);
                    ui.btn_role = Children<Button>(ui.gameObject, "btn_role", 4);
                    ui.introGo = Children(ui.gameObject, "introGo", 4);
                });
            });
            Engine.RegisterScene("RoleSet", () =>
            {
                Script<Camera>("Main Camera").tag = "MainCamera";
                Script<RoleSet>("MainCanvas", ui =>
                {
                    ui.valueStar = Children(ui.gameObject, "valueStar", 12);
                    ui.im_chooseShow = Children(ui.gameObject, "im_chooseShow", 4);
                    ui.sexGo = Children(ui.gameObject, "sexGo", 2);
                    ui.introGo = Children(ui.gameObject, "introGo", 4);
                });
            });
        }

        /// <summary>A root object of the scene carrying the script T.</summary>
        internal static T Script<T>(string name, Action<T> setup = null) where T : Component
        {
            return Engine.Add(new GameObject(name), setup);
        }

        /// <summary>A blank child of parent, for what the code finds there by name.</summary>
        internal static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(parent.transform);
            return child;
        }

        /// <summary>Children name0..name(n-1) of parent: an inspector array of objects.</summary>
        internal static GameObject[] Children(GameObject parent, string name, int n)
        {
            return Children<Transform>(parent, name, n).Select(t => t.gameObject).ToArray();
        }

        /// <summary>Children name0..name(n-1) of parent, each carrying T: an inspector array.</summary>
        internal static T[] Children<T>(GameObject parent, string name, int n) where T : Component
        {
            return Enumerable.Range(0, n).Select(i =>
            {
                GameObject child = new GameObject(name + i);
                child.transform.SetParent(parent.transform);
                return child.GetComponent<T>() ?? child.AddComponent<T>();
            }).ToArray();
        }
    }
}
