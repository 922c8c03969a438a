/*
 * Drives the game through its start-up flows: splash, SDK login, rejoining a running match,
 * heartbeat and reconnect, leaving with Escape, loading screens, saved settings and refused
 * connections. Each test builds a GameRun from a server script whose lines pair a message id the
 * client sends with the reply frames sent back. The test then clicks or presses through the UI and
 * waits with Until for a scene, a dialog box or sent messages. Checks use the screen text,
 * StaticData, the active scene and the messages recorded by id through Sent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>A.1, A.4-A.9: splash, SDK login, rejoin, heartbeat and reconnect, exit, loading, settings.</summary>
public class StartTests
{
    /// <summary>The login with heartbeat replies, then a character chosen (1038) and a plain match (1005, room 10000).</summary>
    public const string Match = LoginTests.Script + "1029 -> 1029 b:0 s:60\n1038 -> 1038 b:1 b:0\n1004 -> 1005 b:0 i:10000\n";
    /// <summary>1002 state 2: the account is still in a running match.</summary>
    public const string Rejoin = LoginTests.Login + "1001 -> 1002 b:2 | " + LoginTests.PlayerMain + " | " + LoginTests.TwoRoles + "\n";

    /// <summary>
    /// A dialog counts as shown when its rendering from Box appears in the current screen text.
    /// </summary>
    static bool Shows(GameRun run, int box)
    {
        return run.Screen.Contains(Box(box));
    }

    /// <summary>Runs the command (if any), then frames until the condition holds, noting each scene on the way.</summary>
    static List<string> Scenes(GameRun run, string command, Func<bool> until)
    {
        // The list starts with the scene the run is in, so the result begins where the command was
        // given.
        var seen = new List<string> { Engine.ActiveScene };
        if (command != null) GamePlayer.Commands.Run(command);
        run.Until(() =>
        {
            // A scene is added only when it changes, so many frames in one scene give one entry.
            if (seen.Last() != Engine.ActiveScene) seen.Add(Engine.ActiveScene);
            return until();
        }, "scene change");
        return seen;
    }

    /// <summary>The main menu (scene id 1) or a match (scene id 2), as the Player reaches them.</summary>
    static GameRun Reach(string scene)
    {
        GameRun run = LoginTests.InMainMenu(Match);
        if (scene == "GameScene")
        {
            run.Do("click MainUI OnSingleMode");
            run.Until(() => Engine.ActiveScene == "GameScene", "GameScene");
            // The extra frames let the match scene settle before the test acts on it.
            run.Frames(0.1f);
        }
        return run;
    }

    [Fact]
    public void TheSplashGoesThroughTheNoticeToTheLogin()
    {
        using (var run = new GameRun("", "SplashScene"))
        {
            Assert.Equal(new[] { "SplashScene", "NoticeScene", "LoginScene" }, Scenes(run, null, () => Engine.ActiveScene == "LoginScene"));
        }
    }

    [Fact]
    public void TheSdkLoginLogsInWithTheAndroidUserId()
    {
        var printed = new List<string>();
        // The log handler is removed in the finally block, so later tests do not add lines to this
        // list.
        Engine.Logged += printed.Add;
        try
        {
            using (var run = new GameRun(LoginTests.Script))
            {
                run.ChooseServer();
                run.Do("click RegisterEvent RegisterClickEvent");
                Assert.Contains(printed, line => line.EndsWith(".loginEvent()"));
                run.Do("click RegisterEvent login sdkuser42");
                run.Until(() => Engine.ActiveScene == "RoleChoose", "RoleChoose");
                Assert.NotEmpty(run.Sent(1));
                // Every login message sent (id 1) must carry the SDK user id as its first string.
                Assert.All(run.Sent(1), m => Assert.Equal("sdkuser42", MsgReader.Strings(m)[0]));
            }
        }
        finally { Engine.Logged -= printed.Add; }
    }

    [Theory]
    [InlineData("onYes")]
    [InlineData("onNo")]
    public void ARunningMatchAsksToRejoinOrDropIt(string answer)
    {
        using (var run = new GameRun(Rejoin))
        {
            run.ChooseServer();
            run.Do("click LoginUI TouchScreen");
            GameObject tip = GameObject.Find("MainCanvas").GetComponent<LoginUI>().TipPanel;
            run.Until(() => tip.activeSelf, "the rejoin tip");
            run.Frames(1);
            // While the rejoin tip is open, the client stays on the login scene.
            Assert.Equal("LoginScene", Engine.ActiveScene);
            if (answer == "onYes")
            {
                run.Do("click LoginUI onYes");
                run.Until(() => run.Sent(1004).Length == 1, "1004");
                byte[] m = run.Sent(1004)[0];
                // The 1004 payload is a name string followed by one byte; that byte is dropped
                // before reading, because MsgReader treats every byte as part of a string.
                Assert.Equal("Hero", MsgReader.Strings(m.Take(m.Length - 1).ToArray())[0]);
                Assert.Equal(0, m.Last());
                Assert.Empty(run.Sent(1017));
            }
            else
            {
                // Answering No sends 1017 with a zero byte and then goes through the loading
                // screen to role choice.
                Assert.Equal(new[] { "LoginScene", "LoadingScene", "RoleChoose" }, Scenes(run, "click LoginUI onNo", () => Engine.ActiveScene == "RoleChoose"));
                Assert.Equal(new byte[] { 0 }, run.Sent(1017).Single());
                Assert.Empty(run.Sent(1004));
            }
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnAnsweredHeartbeatKeepsTheConnectionAndALostOneOffersToReconnect(bool serverCloses)
    {
        using (GameRun run = LoginTests.LoggedIn("1029 -> 1029 b:0 s:60\n"))
        {
            run.Frames(16);
            // The heartbeat was answered, so exactly one 1029 was sent in those frames and no
            // reconnect box is open.
            Assert.Equal(new byte[] { 0 }, run.Sent(1029).Single());
            Assert.False(Shows(run, 110));
            // Closing is noticed at once, so no extra frames are needed; a quiet server leaves the
            // next heartbeat unanswered, which takes 6 more frames.
            if (serverCloses) run.Server.CloseAll();
            else run.Server.Quiet = true;
            run.Frames(serverCloses ? 0 : 6);
            run.Until(() => Shows(run, 110), "box 110");
            // The server replies again, so the reconnect can complete.
            run.Server.Quiet = false;
            run.Do("press btn_Yes");
            Assert.False(Shows(run, 110));
            run.Until(() => run.Sent(1).Length == 2, "a new login");
            // The reconnect repeats both logins, so each message id now has been sent twice.
            run.Until(() => run.Sent(1001).Length == 2, "the game server login");
        }
    }

    [Theory]
    [InlineData("MainScene", 103)]
    [InlineData("GameScene", 104)]
    public void EscapeAsksBeforeLeaving(string scene, int box)
    {
        using (GameRun run = Reach(scene))
        {
            run.Do("key Escape");
            // Escape opens box 103 in the main menu and box 104 in a match.
            Assert.True(Shows(run, box), run.Screen);
            run.Do("press btn_No");
            Assert.False(Shows(run, box));
            // Enter with the box closed does nothing (a build with the keyboard on).
            StaticData.isWhichUWP = false;
            run.Do("key Return");
            run.Frames(0.3f);
            Assert.Empty(run.Sent(1017));
            run.Do("key Escape");
            Assert.True(Shows(run, box), "Esc works again after No");
            run.Do("press btn_Yes");
            // Only leaving from the main menu asks the engine to quit; both scenes send 1017 with
            // a zero byte.
            Assert.Equal(box == 103, Engine.QuitRequested);
            run.Until(() => run.Sent(1017).Length == 1 && run.Sent(1017)[0].SequenceEqual(new byte[] { 0 }), "1017 [0]");
        }
    }

    [Fact]
    public void EveryLoginSceneChangeGoesThroughTheLoadingScreen()
    {
        using (GameRun run = LoginTests.LoggedIn(Match))
        {
            Assert.Equal(new[] { "RoleChoose", "LoadingScene", "MainScene" }, Scenes(run, "click RoleChoose onStartGame", () => Engine.ActiveScene == "MainScene"));
            run.Frames(0.1f);
            Assert.Equal(new[] { "MainScene", "LoadingScene", "GameScene" }, Scenes(run, "click MainUI OnSingleMode", () => Engine.ActiveScene == "GameScene"));
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SettingsAreSavedAndReadBackAfterARestart(bool on)
    {
        string prefs;
        using (GameRun run = Reach("GameScene"))
        {
            run.Do("click ShowOwnMsg onSetting");
            // Every setting is first switched off and, in the on case, switched back on, so that
            // case covers both directions.
            foreach (string click in new[] { "OnSoundOff", "OnMusicOff", "OnopnMode2" }.Concat(on ? new[] { "OnSoundOn", "OnMusicOn", "OnopnMode1" } : new string[0]))
                run.Do("click SettingUI " + click);
            Assert.Equal(on, StaticData.isSoundOn);
            Assert.Equal(on, StaticData.isMusicOn);
            Assert.Equal(on ? 1 : 0, StaticData.GameOpnMode);
            Assert.Equal(on, GameObject.Find("NetOffCanvas").GetComponent<AudioSource>().isPlaying);
            // Control mode 1 puts the stick at y -480 and mode 2 puts it at y -240.
            Assert.Equal(on ? -480 : -240, GameObject.Find("MainCanvas").GetComponent<ShowOwnMsg>().joyRotateStick.transform.localPosition.y);
            // The prefs file is saved before leaving, so the restarted run can load the same
            // settings.
            prefs = File.ReadAllText(Engine.PrefsPath);
            run.Do("click SettingUI OnExitGame");
            Assert.True(Shows(run, 104));
        }
        using (var restarted = new GameRun(LoginTests.Script))
        {
            // The new run's prefs file gets the saved text, and the path is set again through its
            // setter before the server is chosen.
            File.WriteAllText(Engine.PrefsPath, prefs);
            Engine.PrefsPath = Engine.PrefsPath;
            restarted.ChooseServer();
            Assert.Equal(on, StaticData.isSoundOn);
            Assert.Equal(on, StaticData.isMusicOn);
            Assert.Equal(on ? 1 : 0, StaticData.GameOpnMode);
            Assert.Equal(on, GameObject.Find("NetOffCanvas").GetComponent<AudioSource>().isPlaying);
        }
    }

    [Fact]
    public void ARefusedConnectionOffersToReconnectEachTime()
    {
        using (var run = new GameRun(""))
        {
            run.ChooseServer();
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            // The port was free a moment ago and its listener is now stopped, so the login
            // connection is refused.
            StaticData.ServerPort = ((IPEndPoint)closed.LocalEndpoint).Port;
            closed.Stop();
            run.Do("click LoginUI TouchScreen");
            run.Until(() => Shows(run, 110), "box 110");
            run.Do("press btn_Yes");
            Assert.False(Shows(run, 110));
            // Yes retries the connection, which fails again and brings the box back.
            run.Until(() => Shows(run, 110), "box 110 again");
            run.Do("press btn_No");
            // Answering No to the reconnect box quits the game.
            Assert.True(Engine.QuitRequested);
        }
    }

    [Fact]
    public void OnlyTheFirstTipAfterALoginShows()
    {
        using (var run = new GameRun("1 -> 2 b:1 str:acc1 str:127.0.0.1 i:$port\n"))
        {
            run.ChooseServer();
            run.Do("click LoginUI TouchScreen");
            // Box 106 is the tip shown after the first login reply.
            run.Until(() => Shows(run, 106), "box 106");
            run.Server.CloseAll();
            run.Until(() => MNet.Get().m_Soc == null, "the closed connection noticed");
            Assert.True(Shows(run, 106));
            // The closed connection adds no reconnect box while the tip is open.
            Assert.False(Shows(run, 110));
            run.Do("press btn_Yes");
            Assert.False(Shows(run, 106));
            // Closing the tip with Yes does not quit the game.
            Assert.False(Engine.QuitRequested);
        }
    }
}
