using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

/// <summary>C.12-14 and C.25-27: the main menu, buying, back to login, matches, prepare and ready.</summary>
public class MainMenuTests
{
    /// <summary>The server accepts the chosen character (guide byte 1 in 1003: no tutorial).</summary>
    const string Chosen = "1038 -> 1038 b:1 b:0\n";
    const string Buy = "1080 -> 1080 b:0 b:0 s:10 b:1 | 1081 i:900 i:60 i:8\n";
    /// <summary>Matching in a mode 0 room; the test then sends 1005 state 0 to start it.</summary>
    const string Matching = "1004 -> 1005 b:3 i:10000\n";
    /// <summary>Matched into a room of mode 1 (10002) or 2 (10003), then the two teams.</summary>
    const string Teams = " | 1048 i:1 | 1043 b:3 l:10001 str:Archer b:5 l:20 str:Bob b:1 l:21 str:Cid b:2"
        + " b:3 l:30 str:Dan b:1 l:31 str:Eve b:2 l:32 str:Fay b:3\n";
    /// <summary>
    /// The 1004 reply puts the player in room 10002, followed by the Teams messages. A 1049 is
    /// answered with a 1049 for player 10001 only, so only this player gets marked ready.
    /// </summary>
    const string Prepare = "1004 -> 1005 b:3 i:10002" + Teams + "1049 -> 1049 l:10001 b:0\n";
    /// <summary>
    /// The same flow in room 10003, but each 1049 is answered for player 10001 and for player 31,
    /// Eve in the second team of 1043.
    /// </summary>
    const string Ready = "1004 -> 1005 b:3 i:10003" + Teams + "1049 -> 1049 l:10001 b:0 | 1049 l:31 b:0\n";

    /// <summary>
    /// Puts Chosen ahead of the test's lines, so every run in this class starts with a character
    /// the server accepts.
    /// </summary>
    static GameRun InMainMenu(string moreScript = "")
    {
        return LoginTests.InMainMenu(Chosen + moreScript);
    }

    /// <summary>
    /// Each field must be a boxed byte, short or int; any other type fails the int unboxing with
    /// InvalidCastException. Shorts and ints use the machine's byte order. For example,
    /// Bytes((byte)0, (short)302) gives the three bytes 0, 46, 1 on a little-endian machine.
    /// </summary>
    static byte[] Bytes(params object[] fields)
    {
        var bytes = new List<byte>();
        foreach (object f in fields)
            bytes.AddRange(f is byte ? new[] { (byte)f } : f is short ? BitConverter.GetBytes((short)f) : BitConverter.GetBytes((int)f));
        return bytes.ToArray();
    }

    [Fact]
    public void TheMenuShowsTheNameAndAssetsAndALater1081ChangesThem()
    {
        using (GameRun run = InMainMenu())
        {
            // Archer and the values 1000, 50 and 7 come from the login script's character list and
            // 1003.
            foreach (string shown in new[] { "T_name: Archer", "T_prop1: 1000", "T_prop2: 50", "T_prop3: 7", "dayNum: 19" })
                Assert.Contains(shown, run.Screen);
            // This 1081 is pushed without any request, so the menu must update the shown assets
            // from it alone.
            run.Server.Send("1081 i:900 i:60 i:8");
            run.Until(() => run.Screen.Contains("T_prop1: 900") && run.Screen.Contains("T_prop2: 60"), "assets of 1081");
            Assert.Equal(8, StaticData.materialNum);
        }
    }

    [Fact]
    public void BuyingCoinsOrADiamondPackSends1080AndShowsTheResult()
    {
        using (GameRun run = InMainMenu(Buy))
        {
            // OnBuyCoin sends 1080 with the single byte 1. The scripted 1081 that follows sets the
            // shown coins to 900.
            run.Do("click MainUI OnBuyCoin");
            run.Until(() => run.Screen.Contains(Box(444)) && run.Screen.Contains("T_prop1: 900"), "box 444 and new coins");
            run.Do("click MainUI OnShowBuyDia");
            // btn_buy3 in the diamond panel sends byte 0 and short 302, where the coin purchase
            // sent only byte 1.
            run.Do("press btn_buy3");
            run.Until(() => run.Sent(1080).Length == 2, "the diamond pack");
            Assert.Equal(new[] { Bytes((byte)1), Bytes((byte)0, (short)302) }, run.Sent(1080));
        }
    }

    [Theory]
    [InlineData(1, 304)]
    [InlineData(2, 314)]
    public void ARefusedPurchaseShowsItsBoxAndAllowsTheNextOne(byte state, int box)
    {
        // The first byte of the reply is the state under test: 1 shows box 304 and 2 shows box
        // 314.
        using (GameRun run = InMainMenu("1080 -> 1080 b:" + state + " b:0 s:0 b:0\n"))
        {
            run.Do("click MainUI OnBuyCoin");
            run.Until(() => run.Screen.Contains(Box(box)), "box " + box);
            // The second click still going out shows that the refusal released the pending
            // purchase.
            run.Do("click MainUI OnBuyCoin");
            run.Until(() => run.Sent(1080).Length == 2, "a second purchase");
        }
    }

    [Fact]
    public void ReturningToLoginAsksFirstThenLogsOutOnYes()
    {
        var printed = new List<string>();
        Action<string> log = line => { lock (printed) printed.Add(line); };
        using (GameRun run = InMainMenu())
        {
            // Engine.Logged is static, so the handler is removed in finally to keep later runs
            // from writing into this list.
            Engine.Logged += log;
            try
            {
                run.Do("click MainUI onReturnLogin");
                // The question box appears on the click itself, before any logout happens.
                Assert.Contains(Box(102), run.Screen);
                run.Do("press btn_Yes");
                run.Until(() => Engine.ActiveScene == "LoginScene", "LoginScene");
            }
            finally { Engine.Logged -= log; }
            Assert.Contains(printed, l => l.EndsWith(".logoutEvent()"));
            Assert.Contains(printed, l => l.EndsWith(".closePD()"));
        }
    }

    [Fact]
    public void AMatchCountsWhileMatchingCancelsAndStartsThroughLoadingScene()
    {
        using (GameRun run = InMainMenu(Matching))
        {
            // Each mode button asks for its own mode.
            foreach (string mode in new[] { "OnCptMode2", "OnRiskMode" })
            {
                run.Do("click MainUI " + mode);
                run.Do("click MatchUI OnCancleMatch");
            }
            run.Do("click MainUI OnSingleMode");
            run.Until(() => run.Sent(1004).Length == 3, "three matches asked for");
            // The last byte of each 1004 follows the click order: 2 for OnCptMode2, 3 for
            // OnRiskMode, 0 for OnSingleMode.
            Assert.Equal(new byte[] { 2, 3, 0 }, run.Sent(1004).Select(m => m.Last()));
            Assert.Equal(new byte[] { 6, 0, (byte)'A', (byte)'r', (byte)'c', (byte)'h', (byte)'e', (byte)'r', 0 }, run.Sent(1004).Last());
            // 2.5 s after the third request, the match timer reads 2 whole seconds.
            run.Frames(2.5f);
            Assert.Contains("T_time1: >>正在匹配(2秒)<<", run.Screen);

            run.Do("click MatchUI OnCancleMatch");
            // The loop's two cancels sent the first two 1017s, so a count of three means this
            // cancel went out too. Its payload is a single zero byte.
            run.Until(() => run.Sent(1017).Length == 3, "1017");
            Assert.Equal(Bytes((byte)0), run.Sent(1017)[2]);
            Assert.False(Find<MatchUI>().GetComponent<Canvas>().enabled);
            // With the layer hidden, 1.5 more seconds leave the label at the count asserted above,
            // so the counting stops on cancel.
            run.Frames(1.5f);
            Assert.Contains("(2秒)", Find<MatchUI>().transform.Find("MatchLayer/T_time1").GetComponent<Text>().text);

            var printed = new List<string>();
            Action<string> log = line => { lock (printed) printed.Add(line); };
            Engine.Logged += log;
            try
            {
                // State 0 for the room being matched starts the match and leads to the loading
                // screen.
                run.Server.Send("1005 b:0 i:10000");
                run.Until(() => Engine.ActiveScene == "LoadingScene", "LoadingScene");
                // A late purchase reply on the loading screen, which has no menu to show it.
                run.Server.Send("1080 b:0 b:0 s:10 b:1");
                run.Frames(0.3f);
            }
            finally { Engine.Logged -= log; }
            // Room 10000 chose the game scene as the loading target. The late 1080 must not log
            // any exception.
            Assert.Equal("GameScene", StaticData.loadSceneName);
            Assert.DoesNotContain(printed, l => l.Contains("Exception"));
        }
    }

    [Theory]
    [InlineData(10000, 0, 0, 0)]
    [InlineData(10002, 2, 1, 0)]
    [InlineData(10003, 3, 2, 0)]
    [InlineData(10004, 0, 0, 1)]
    [InlineData(10001, 9, 9, 9)]
    public void TheRoomIdOf1005SetsTheMode(int room, byte loadType, byte mode, byte map)
    {
        using (GameRun run = InMainMenu())
        {
            // All three fields are set to 9 first, so a room id that sets none of them, such as
            // 10001, leaves 9 in each.
            StaticData.loadType = StaticData.GameChooseMode = StaticData.GameMapType = 9;
            run.Server.Send("1005 b:3 i:" + room);
            run.Until(() => StaticData.roomId == room, "1005");
            run.Frames(0.1f);
            Assert.Equal(new[] { loadType, mode, map }, new[] { StaticData.loadType, StaticData.GameChooseMode, StaticData.GameMapType });
            // 10001 is refused before the matching layer shows.
            Assert.Equal(room != 10001, Find<MatchUI>() != null);
        }
    }

    /// <summary>A match of mode 1 (10002) or 2 (10003) loads on the loading screen's match canvas with the teams of 1043.</summary>
    [Theory]
    [InlineData(10002, "Archer Bob Cid Dan Eve Fay")]
    [InlineData(10003, "Archer Dan Eve Fay")]
    public void AMatchLoadShowsItsPlayers(int room, string shown)
    {
        using (GameRun run = InMainMenu("1004 -> 1005 b:3 i:" + room + Teams))
        {
            run.Do("click MainUI OnSingleMode");
            // Once the last name of 1043 has landed in group2Name, the teams are stored before the
            // match starts.
            run.Until(() => StaticData.group2Name[2] == "Fay", "the teams");
            run.Server.Send("1005 b:0 i:" + room);
            run.Until(() => Engine.ActiveScene == "LoadingScene", "LoadingScene");
            run.Frames(0.2f);
            LoadingUI loading = GameObject.Find("Canvas").GetComponent<LoadingUI>();
            Assert.True(loading.matchCanvas.enabled);
            Assert.Equal(shown, string.Join(" ", loading.msgGo.Where(g => g.activeSelf)
                .Select(g => g.transform.FindChild("name").GetComponent<Text>().text)));
        }
    }

    [Fact]
    public void PreparingSendsTheWeaponsSavesTheChoiceAndMarksTheReadyPlayer()
    {
        using (GameRun run = InMainMenu(Prepare))
        {
            run.Do("click MainUI OnSingleMode");
            run.Until(() => Find<PrepareUI>() != null, "PrepareUI");
            PrepareUI ui = Find<PrepareUI>();
            Assert.Equal("30", ui.T_time.text);
            // 2.5 s of frames take the countdown from 30 to 28, one step per whole second.
            run.Frames(2.5f);
            Assert.Equal("28", ui.T_time.text);
            // In this room, three of the four head slots are shown.
            Assert.Equal(new[] { true, true, true, false }, ui.im_head.Select(h => h.gameObject.activeSelf));

            foreach (string click in new[] { "OnWpnSelect 1001", "OnWpnSelect 3001", "OnChooseRe 2", "OnPrepare" })
                run.Do("click PrepareUI " + click);
            run.Until(() => ui.im_ready[0].activeSelf, "the ready mark");
            // The prepare sends both weapon ids as two ints (8 bytes), and sends them only once.
            Assert.Equal(Bytes(1001, 3001), run.Sent(1049).Single());
            // The keys use the zero-based character index: with role_now 2 they are wpnC11, wpnC21
            // and AdviceCardId1.
            int role = StaticData.role_now - 1;
            Assert.Equal(new[] { 1001, 3001, 2 }, new[] { PlayerPrefs.GetInt("wpnC1" + role), PlayerPrefs.GetInt("wpnC2" + role), PlayerPrefs.GetInt("AdviceCardId" + role) });
            Assert.False(ui.im_ready[1].activeSelf);

            // Shown again, the screen marks the saved weapon's new cell.
            run.Server.Send("1048 i:1");
            run.Until(() => ui.T_time.text == "30", "PrepareUI again");
            run.Frames(0.1f);
            Assert.True(ui.wpnContent.Find("Wpn_Cell1001/mark").GetComponent<Image>().enabled);
        }
    }

    [Fact]
    public void PreparingWithoutAFirstWeaponShowsBox303AndSendsNothing()
    {
        using (GameRun run = InMainMenu(Prepare))
        {
            run.Do("click MainUI OnSingleMode");
            run.Until(() => Find<PrepareUI>() != null, "PrepareUI");
            run.Do("click PrepareUI OnWpnSelect 1001");
            // OnChangeWpn1 takes back the first weapon just picked, so the prepare that follows
            // has none.
            run.Do("click PrepareUI OnChangeWpn1");
            run.Do("click PrepareUI OnPrepare");
            Assert.Contains(Box(303), run.Screen);
            // A pick left by return is gone when the screen shows again, and one countdown runs.
            run.Do("click PrepareUI OnWpnSelect 3001");
            run.Do("click PrepareUI OnReturn");
            run.Server.Send("1048 i:1");
            PrepareUI ui = Find<PrepareUI>();
            run.Until(() => ui.GetComponent<Canvas>().enabled, "PrepareUI again");
            // Reaching 28 after 2.5 s means only one countdown ticks, not one left over from the
            // earlier showing as well.
            run.Frames(2.5f);
            Assert.Equal("28", ui.T_time.text);
            run.Do("click PrepareUI OnPrepare");
            run.Frames(0.5f);
            // 3001 was picked before OnReturn and cleared on reopening, so the first slot is still
            // empty and no 1049 goes out.
            Assert.Empty(run.Sent(1049));
        }
    }

    [Fact]
    public void ReadyingSends1049AndCountsTheReadyPlayers()
    {
        using (GameRun run = InMainMenu(Ready))
        {
            run.Do("click MainUI OnRiskMode");
            run.Until(() => run.Screen.Contains("T_ready2: 0"), "ReadyUI");
            run.Do("click ReadyUI OnSureReady");
            // The script answers this player's 1049 with two ready messages, 10001 and 31, so the
            // count reaches 2.
            run.Until(() => run.Screen.Contains("T_ready2: 2"), "two players ready");
            // Single also proves only one 1049 went out. Its payload is empty, unlike the
            // prepare's two weapon ids.
            Assert.Empty(run.Sent(1049).Single());
            Assert.False(Find<MatchUI>().GetComponent<Canvas>().enabled);
        }
    }

    [Fact]
    public void ALoginAgainInTheMainMenuChoosesTheCharacterAgain()
    {
        using (GameRun run = InMainMenu())
        {
            // An unasked 1002 with state 0 makes the game resend 1038, carrying the current
            // character as its only byte, while staying in the main menu.
            run.Server.Send("1002 b:0");
            run.Until(() => run.Sent(1038).Length == 2, "1038 again");
            Assert.Equal(new[] { StaticData.role_now }, run.Sent(1038)[1]);
            Assert.Equal("MainScene", Engine.ActiveScene);
        }
    }
}
