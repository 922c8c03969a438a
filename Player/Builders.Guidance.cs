// The tutorial: the Guidance scene and the shot that its practice enemy fires. The scene holds the
// battle scene's objects (GuidanceControl plays the match on them) and the tutorial's canvas with
// GuidanceControl, its dialog, hints and buttons. Art is left blank.
using UnityEngine;
using UnityEngine.UI;

namespace GamePlayer
{
    public static partial class Builders
    {
        static partial void RegisterGuidance()
        {
            Engine.RegisterScene("Guidance", () =>
            {
                BattleScene.Build();
                ShowOwnMsg own = GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>();
                GameObject canvas = new GameObject("GuidanceCanvas");
                canvas.AddComponent<Canvas>();
                Engine.Add<GuidanceControl>(canvas, gc =>
                {
                    // Set while the tutorial plays: the own player, the enemy and the opened settings.
                    foreach (GameObject blank in new[] { gc.player, gc.computer, gc.SettingCanvas, gc.move_btn, gc.fire_btn, gc.rotate_btn })
                        Object.DestroyImmediate(blank);
                    // The controls that the tutorial shows step by step are the match's own sticks.
                    gc.move_btn = own.joyMoveStick;
                    gc.fire_btn = own.fireStick;
                    gc.rotate_btn = own.joyRotateStick;
                    // A click on the left stick ends the move step; its TouchArea still moves the player.
                    own.joyMoveStick.AddComponent<Button>().onClick.AddListener(gc.moveDone);
                    foreach (GameObject hidden in new[] { gc.Guidance_UI, gc.btnUI, gc.safe, gc.show_text_image_all })
                        hidden.SetActive(false);
                    // The glowing buttons that btnUIAnim finds by name.
                    foreach (string name in new[] { "btn_C_1", "btn_C_2", "btn_C_3", "btn_H_1", "btn_H_2" })
                        Child(canvas, name);
                    // The skip-a-stage button hands itself to its handler.
                    GameObject jump = Child(canvas, "jump_btn");
                    jump.AddComponent<Button>().onClick.AddListener(() => gc.jump_btnClickEvent(jump));
                });
            });
            // GuidanceControl.computeFire: the enemy's shot, flying 0.3 a frame.
            Engine.RegisterPrefab("Textrue/guidance/Buttle", go =>
            {
                go.tag = "Buttle";
                Engine.Add<SphereCollider>(go, sphere => { sphere.radius = 0.2f; sphere.isTrigger = true; });
                Engine.Add<BulletControl>(go, bullet => bullet.speed = 0.3f);
            });
        }
    }
}
