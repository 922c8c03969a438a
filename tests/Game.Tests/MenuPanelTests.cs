/*
 * Opens the dress, lottery, CD key and task panels from the main menu, then checks what they show,
 * what they send and how they handle replies and refusals. Each run comes from
 * LoginTests.InMainMenu with a script built on Chosen. Where messages arrive before the panel
 * opens, the run also waits on a ready condition over StaticData. Besides the Player's commands,
 * the tests reach objects by full hierarchy path: PathOf names an object by its ancestors, At
 * finds that name among the live objects, and Press and TextAt act on the result.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

/// <summary>C.21-24: dress, lottery, CD key and tasks, opened from the main menu.</summary>
public class MenuPanelTests
{
    /// <summary>The server accepts the chosen character (Archer, female: hair 1, cloth 9, pants 17, shoes 25).</summary>
    const string Chosen = "1038 -> 1038 b:1 b:0";
    /// <summary>Owned: the worn hair 1 and cloth 9, hair 2, the dresses 33 (part 1005) and 35 (1006).</summary>
    const string Dress = Chosen + " | 1018 b:5 i:1 i:9 i:2 i:33 i:35\n1020 -> 1020 b:0 i:3 | 1081 i:1000 i:20 i:7\n";
    /// <summary>Silver energy full (17 draws left), gold 30/100, diamond over full (1 draw left).</summary>
    const string Energy = "1060 s:50 s:30 s:120 b:3 b:0 b:19";
    /// <summary>
    /// The energy is pushed along with the accepted character. Each 1061 is then answered by a 1062
    /// of three prizes, whose names the diamond draw's screen check reads.
    /// </summary>
    const string Lottery = Chosen + " | " + Energy + "\n1061 -> 1062 b:0 b:3 i:101 s:500 b:1 i:6004 s:2 b:4 i:1001 s:1 b:3\n";
    /// <summary>
    /// Each 1083 is answered by a 1084 with two prizes, so the third prize cell stays hidden.
    /// </summary>
    const string CdKey = Chosen + "\n1083 -> 1084 b:0 b:2 i:201 s:100 b:1 i:1002 s:1 b:3\n";
    /// <summary>Daily 8101 done (claimable), 8102 at 1/3, 8103 claimed; growth 8202 at 4/10; achievements 8301, 8302 (claimable).</summary>
    const string Tasks = Chosen + " | 1077 b:0 b:0 b:3 s:8101 i:1 b:1 s:8102 i:1 b:0 s:8103 i:10 b:2"
        + " | 1077 b:0 b:1 b:1 s:8202 i:4 b:0 | 1077 b:0 b:2 b:2 s:8301 i:30 b:0 s:8302 i:20 b:1\n"
        + "1078 -> 1077 b:2 b:0 b:1 s:8101 i:1 b:2 | 1079 b:0 i:8101\n";

    /// <summary>The live object at that path, active or not; null if there is none (no blank is made).</summary>
    static GameObject At(string path)
    {
        // A linear scan over Engine.Live that compares full paths. The first match wins, so live
        // objects that share a path can't be told apart.
        return Engine.Live.FirstOrDefault(o => PathOf(o.transform) == path);
    }

    static string PathOf(Transform t)
    {
        // Recurses up to the root: a T_name under Cell under Canvas gives Canvas/Cell/T_name.
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }

    static void Press(string path)
    {
        // Invokes the button's listeners directly, with no frame run. A missing object or Button
        // ends in NullReferenceException.
        At(path).GetComponent<Button>().onClick.Invoke();
    }

    static string TextAt(string path)
    {
        return At(path).GetComponent<Text>().text;
    }

    static byte[] Bytes(byte part, int id)
    {
        // The part byte followed by the id's four BitConverter bytes. For example, Bytes(4, 33) is
        // 4, 33, 0, 0, 0 on a little-endian machine.
        return new[] { part }.Concat(BitConverter.GetBytes(id)).ToArray();
    }

    /// <summary>
    /// Becomes true once the five items of the Dress script's 1018 are stored, so the dress tests
    /// start only after ownership has arrived.
    /// </summary>
    static bool Owned() { return StaticData.role_clothesAll.Count == 5; }

    /// <summary>
    /// Cells under these prefixes are named by item id, so Shop + "4" is item 4 in the shop list.
    /// </summary>
    const string Shop = "DressCanvas(Clone)/menuChoose0/partGroup/", Mine = "DressCanvas(Clone)/mineChoose0/minGroup/";

    [Fact]
    public void DressShowsTheOwnedItemsTriesOnBuysAndUsesOne()
    {
        using (GameRun run = LoginTests.InMainMenu(Dress + "1019 -> 1019 b:0 b:0 i:2\n", Owned))
        {
            run.Do("click MainUI OnClick2");
            Assert.True(Find<DressUI>().GetComponent<Canvas>().enabled);
            // Worn hair 1 carries the in-use mark and owned hair 2 doesn't. An owned item has no
            // buy button in the shop, and the shop list ends before item 5.
            Assert.True(At(Mine + "1/im_useShow").activeSelf);
            Assert.False(At(Mine + "2/im_useShow").activeSelf);
            Assert.Null(At(Shop + "2/btn_buy"));
            Assert.Equal("Curly Hair", TextAt(Shop + "4/T_name"));
            Assert.Null(At(Shop + "5"));

            // Pressing the shop cell only tries item 4 on: its model appears but roles_hairId[1]
            // stays 1, and nothing is sent.
            Press(Shop + "4");
            run.Frames(0.2f);
            Assert.NotNull(Engine.Live.FirstOrDefault(o => o.name == "female_hair_004(Clone)"));
            Assert.Equal(1, StaticData.roles_hairId[1]);

            // Buying sends 1020 with just the id. After the scripted reply, item 3 joins the owned
            // list, loses its buy button and shows the have mark.
            Press(Shop + "3/btn_buy");
            run.Until(() => At(Mine + "3") != null && run.Screen.Contains(Box(444)), "item 3 owned");
            Assert.Equal(BitConverter.GetBytes(3), run.Sent(1020).Single());
            Assert.Null(At(Shop + "3/btn_buy"));
            Assert.True(At(Shop + "3/im_haveShow").GetComponent<Image>().enabled);

            // Using owned hair 2 sends part 0 and id 2, and the in-use mark moves from item 1 to
            // item 2.
            Press(Mine + "2");
            run.Until(() => StaticData.roles_hairId[1] == 2, "hair 2 used");
            Assert.Equal(Bytes(0, 2), run.Sent(1019).Single());
            Assert.True(At(Mine + "2/im_useShow").activeSelf);
            Assert.False(At(Mine + "1/im_useShow").activeSelf);
            // Pressing the worn item again sends no second 1019.
            Press(Mine + "2");
            run.Frames(0.3f);
            Assert.Single(run.Sent(1019));
        }
    }

    [Fact]
    public void RemovingTheDressSends4And0AndClearsBothDressSlots()
    {
        using (GameRun run = LoginTests.InMainMenu(Dress, Owned))
        {
            run.Do("click MainUI OnClick2");
            // Removing with no dress on sends nothing, since the three 1019s checked below start
            // with the two uses.
            run.Do("click DressUI OnRemoveDress");
            // Part 1005 goes out as slot byte 4 and part 1006 as 5. This script answers no 1019,
            // so the replies are pushed by hand.
            run.Do("click DressUI OnUseDress 1005 33");
            run.Server.Send("1019 b:0 b:4 i:33");
            run.Do("click DressUI OnUseDress 1006 35");
            run.Server.Send("1019 b:0 b:5 i:35");
            run.Until(() => StaticData.roles_dress2Id[1] == 35 && StaticData.roles_dress1Id[1] == 33, "both dresses on");
            string dresses = "DressCanvas(Clone)/mineChoose4/minGroup/";
            Assert.True(At(dresses + "33/im_useShow").activeSelf);

            // One removal sends slot 4 with id 0, and the single reply for slot 4 below clears
            // both dress slots.
            run.Do("click DressUI OnRemoveDress");
            run.Until(() => run.Sent(1019).Length == 3, "the removal");
            Assert.Equal(new[] { Bytes(4, 33), Bytes(5, 35), Bytes(4, 0) }, run.Sent(1019));
            run.Server.Send("1019 b:0 b:4 i:0");
            run.Until(() => StaticData.roles_dress1Id[1] == 0 && StaticData.roles_dress2Id[1] == 0, "both dresses off");
            Assert.False(At(dresses + "33/im_useShow").activeSelf || At(dresses + "35/im_useShow").activeSelf);
        }
    }

    [Theory]
    [InlineData(1, 310)]
    [InlineData(3, 305)]
    [InlineData(4, 304)]
    public void ARefusedBuyShowsItsBoxAndLeavesTheItemUnowned(byte state, int box)
    {
        // Replace changes only the state of the 1020 reply: 1, 3 and 4 show boxes 310, 305 and
        // 304.
        using (GameRun run = LoginTests.InMainMenu(Dress.Replace("1020 b:0", "1020 b:" + state), Owned))
        {
            run.Do("click MainUI OnClick2");
            Press(Shop + "3/btn_buy");
            run.Until(() => run.Screen.Contains(Box(box)), "box " + box);
            Assert.DoesNotContain(3, StaticData.role_clothesAll);
            Assert.NotNull(At(Shop + "3/btn_buy"));
        }
    }

    [Fact]
    public void TheLotteryShowsTheEnergyAndDrawsShowThePrizeCards()
    {
        using (GameRun run = LoginTests.InMainMenu(Lottery, () => StaticData.prize_energy[2] == 120))
        {
            run.Do("click MainUI OnLottery");
            LotteryUI ui = Find<LotteryUI>();
            Assert.True(ui.GetComponent<Canvas>().enabled);
            // The diamond energy of 120 is shown capped at 100/100.
            Assert.Equal(new[] { "50/50", "30/100", "100/100" }, ui.T_energeNum.Select(t => t.text));
            // Draws left are 20 minus each count byte of 1060: 3, 0 and 19 give 17, 20 and 1.
            Assert.Equal(new[] { "17/20", "20/20", "1/20" }, ui.T_prizeTime.Select(t => t.text));
            Assert.Equal(0.12f, ui.S_energyLeft[1].fillAmount, 3);
            // Free buttons show for silver and diamond, whose energy is full, and not for gold.
            // Silver's pay-once button stays hidden while its free button shows.
            Assert.Equal(new[] { true, false, true }, ui.btn_free.Select(b => b.gameObject.activeSelf));
            Assert.False(ui.btn_one[0].gameObject.activeSelf);
            Assert.Equal("Gold chest: draw 1", ui.btn_one[1].transform.FindChild("Text").GetComponent<Text>().text);

            foreach (string draw in new[] { "OnSilverOnce", "OnGoldThrice", "OnSilverFree" })
            {
                // The bare Commands.Run runs no frames, so the Do right after is a second tap
                // before any reply and must not add another 1061.
                int sent = run.Sent(1061).Length;
                // A second tap before the reply sends nothing.
                GamePlayer.Commands.Run("click LotteryUI " + draw);
                run.Do("click LotteryUI " + draw);
                run.Until(() => ui.prizeLayer.activeSelf, "the prizes of " + draw);
                Assert.Equal(sent + 1, run.Sent(1061).Length);
                run.Do("click LotteryUI OnGetPrize");
            }
            // One byte per draw, in order: silver once 0, gold thrice 4, silver free 2.
            Assert.Equal(new[] { 0, 4, 2 }, run.Sent(1061).Select(p => (int)p.Single()));
            // After the free silver draw, silver's pay-once button returns, while its free button
            // and isShowLottery[0] are off.
            Assert.True(ui.btn_one[0].gameObject.activeSelf && !ui.btn_free[0].gameObject.activeSelf);
            Assert.False(StaticData.isShowLottery[0]);
            run.Do("click LotteryUI OnDiaOnce");
            run.Until(() => ui.prizeLayer.activeSelf, "the prizes");
            foreach (string shown in new[] { "prizeGo0/T_prizeName: 金币", "prizeGo0/T_prizeCount: 500", "prizeGo1/T_prizeName: Quick Grip", "prizeGo2/T_prizeName: Hunting Bow" })
                Assert.Contains(shown, run.Screen);
        }
    }

    [Theory]
    [InlineData("1055 s:0 s:0", "OnSilverOnce", 407)]
    [InlineData("1055 s:2 s:0", "OnGoldThrice", 407)]
    [InlineData("1055 s:0 s:0", "OnDiaFree", 407)]
    [InlineData("1060 s:0 s:0 s:0 b:20 b:0 b:0", "OnSilverOnce", 213)]
    [InlineData("1060 s:0 s:0 s:0 b:0 b:18 b:0", "OnGoldThrice", 213)]
    public void ADrawWithAFullBagOrNoDrawsLeftShowsItsBoxAndSendsNothing(string state, string draw, int box)
    {
        // The ready condition accepts either message: a 1055 that lowers bag_capacity below 50, or
        // a 1060 with a nonzero count. With gold at 18, 20 - 18 leaves 2 draws, too few for three.
        using (GameRun run = LoginTests.InMainMenu(Chosen + " | " + state + "\n", () => StaticData.bag_capacity < 50 || StaticData.prize_times.Any(t => t > 0)))
        {
            run.Do("click MainUI OnLottery");
            run.Do("click LotteryUI " + draw);
            Assert.Contains(Box(box), run.Screen);
            run.Frames(0.3f);
            Assert.Empty(run.Sent(1061));
        }
    }

    [Theory]
    [InlineData(1, 305)]
    [InlineData(2, 304)]
    [InlineData(7, 213)]
    public void ARefusedDrawShowsItsBoxAndAllowsTheNextDraw(byte state, int box)
    {
        using (GameRun run = LoginTests.InMainMenu(Chosen + "\n1061 -> 1062 b:" + state + " b:0\n"))
        {
            run.Do("click MainUI OnLottery");
            run.Do("click LotteryUI OnGoldOnce");
            run.Until(() => run.Screen.Contains(Box(box)), "box " + box);
            Assert.False(Find<LotteryUI>().prizeLayer.activeSelf);
            run.Do("click LotteryUI OnGoldOnce");
            run.Until(() => run.Sent(1061).Length == 2, "a second draw");
        }
    }

    [Fact]
    public void ACdKeyTypedIntoThePanelIsSentAndItsPrizesShownAfterTheBoxOpens()
    {
        using (GameRun run = LoginTests.InMainMenu(CdKey))
        {
            // Two codes in turn, so the second must also work after the first's prizes were
            // closed.
            for (int n = 1; n <= 2; n++)
            {
                run.Do("click RegisterEvent1 CODEClickEvent");
                run.Do("type InputField GIFT" + n);
                run.Do("click exchange OnClickEnterThis");
                Assert.Equal(new[] { "GIFT" + n }, MsgReader.Strings(run.Sent(1083)[n - 1]));
                Assert.Equal("", Find<exchange>().inputText.text);
                // The exchange panel gives way to the box animation, which in turn gives way to
                // the prizes 2.2 s later.
                run.Until(() => At("MainCanvas/GameObject/exchangeAnim").activeSelf, "the box animation");
                Assert.False(At("MainCanvas/GameObject/exchange").activeSelf);
                run.Frames(2.2f);
                Assert.False(At("MainCanvas/GameObject/exchangeAnim").activeSelf);
                Assert.Contains("MainCanvas/GameObject/prizeLayer/prizeGo1/T_prizeName: Recurve Bow", run.Screen);
                Assert.Contains("prizeGo0/T_prizeCount: 100", run.Screen);
                Assert.False(At("MainCanvas/GameObject/prizeLayer/prizeGo2").activeSelf);
                // The CD key prizes close through LotteryUI's OnGetPrize, just as the lottery
                // prizes do.
                run.Do("click LotteryUI OnGetPrize");
            }
        }
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(2, 312)]
    [InlineData(3, 313)]
    public void ARefusedCdKeyShowsTheDefeatedPanelOrItsToast(byte state, int box)
    {
        using (GameRun run = LoginTests.InMainMenu(Chosen + "\n1083 -> 1084 b:" + state + " b:0\n"))
        {
            run.Do("click RegisterEvent1 CODEClickEvent");
            run.Do("type InputField OLD");
            run.Do("click exchange OnClickEnterThis");
            // Box 0 marks state 1, which opens the defeated panel instead of a toast.
            if (box == 0)
                run.Until(() => At("MainCanvas/GameObject/exchange/defeated").activeSelf, "the defeated panel");
            else
                run.Until(() => run.Screen.Contains(Box(box)), "toast " + box);
            // The input panel stays shown only when a toast answered, and the animation never runs
            // after a refusal.
            Assert.Equal(box != 0, At("MainCanvas/GameObject/exchange/input").activeSelf);
            Assert.False(At("MainCanvas/GameObject/exchangeAnim").activeSelf);
        }
    }

    const string Day = "TaskCanvas(Clone)/panel0/dayContent/Task_Cell";

    [Fact]
    public void TasksFillTheThreeTabsAndAClaimShowsTheRewardAndRebuildsTheList()
    {
        using (GameRun run = LoginTests.InMainMenu(Tasks, () => StaticData.role_taskAcv.Count == 2))
        {
            run.Do("click MainUI OnTask");
            Assert.True(Find<TaskUI>().GetComponent<Canvas>().enabled);
            // Cell 0 is 8101, done at 1 of 1 and shown as 100, with its coin and exp rewards.
            Assert.Equal(new[] { "Play 1 match", "100", "100", "50" }, new[] { "goal_content", "plan_num", "T_coin", "T_exp" }.Select(c => TextAt(Day + "0/" + c)));
            Assert.True(At(Day + "0/btn_get").activeSelf);
            // Cell 1 is 8102 at 1 of 3, shown as 33, with neither a claim button nor a done
            // button.
            Assert.Equal(new[] { "Play 3 matches", "33", "10" }, new[] { "goal_content", "plan_num", "T_extra" }.Select(c => TextAt(Day + "1/" + c)));
            Assert.False(At(Day + "1/btn_get").activeSelf || At(Day + "1/btn_done").activeSelf);
            Assert.True(At(Day + "2/btn_done").activeSelf);

            run.Do("click TaskToggleEvent wpn_tog_Event 1");
            run.Frames(0.3f);
            Assert.Contains("panel1/acvContent/Task_Cell0/goal_content: Win 20 matches", run.Screen);
            // Switching tab drops panel0's text from the screen, and achievement cell 3 shows
            // progress 0.
            Assert.Contains("panel1/acvContent/Task_Cell3/plan_num: 0", run.Screen);
            Assert.DoesNotContain("panel0/", run.Screen);
            run.Do("click TaskToggleEvent wpn_tog_Event 2");
            run.Frames(0.3f);
            // Growth task 8202 at 4 of 10 shows 40.
            Assert.Contains("panel2/growContent/GrowTask/plan_num: 40", run.Screen);

            run.Do("click TaskToggleEvent wpn_tog_Event 0");
            run.Frames(0.3f);
            // Pressing btn_get hits claimable cell 0. The script answers the 1078 with a 1077
            // update to state 2 and a 1079 success.
            run.Do("press btn_get");
            run.Until(() => run.Screen.Contains("MsgTips1(Clone)/T_coin: 100"), "the reward box");
            Assert.Equal(BitConverter.GetBytes(8101), run.Sent(1078).Single());
            // The rebuilt list puts 8102 first and moves the claimed 8101 to the end with its done
            // button.
            Assert.Equal(new[] { "Play 3 matches", "10" }, new[] { "goal_content", "T_extra" }.Select(c => TextAt(Day + "0/" + c)));
            Assert.True(At(Day + "0/T_extra").activeSelf);
            Assert.Equal("Play 1 match", TextAt(Day + "2/goal_content"));
            Assert.True(At(Day + "2/btn_done").activeSelf && !At(Day + "2/btn_get").activeSelf);
        }
    }

    [Fact]
    public void AClaimedAchievementShowsTheRewardOfTheCellItLeavesAndARefusedClaimItsError()
    {
        // Substring drops the 1078 line, so the claim replies are pushed by hand below.
        using (GameRun run = LoginTests.InMainMenu(Tasks.Substring(0, Tasks.IndexOf("1078")), () => StaticData.role_taskAcv.Count == 2))
        {
            string acv = "TaskCanvas(Clone)/panel1/acvContent/Task_Cell";
            run.Do("click MainUI OnTask");
            run.Do("click TaskToggleEvent wpn_tog_Event 1");
            run.Frames(0.3f);
            Assert.False(At(acv + "1/T_extra").activeSelf);
            Press(acv + "0/btn_get");
            // Updates 8302 to state 2 and confirms it. The rebuilt list shows another achievement
            // at cell 1, whose T_extra is now visible.
            run.Server.Send("1077 b:2 b:2 b:1 s:8302 i:20 b:2");
            run.Server.Send("1079 b:0 i:8302");
            run.Until(() => TextAt(acv + "1/goal_content") == "Collect 10 fittings", "the rebuilt achievements");
            Assert.True(At(acv + "1/T_extra").activeSelf);

            Press(Day + "0/btn_get");
            run.Server.Send("1079 b:3 i:8101");
            // A 1079 with state 3 shows box 101's text followed by the state number. Both claims
            // were sent.
            run.Until(() => run.Screen.Contains(Box(101) + "3"), "the error box");
            Assert.Equal(2, run.Sent(1078).Length);
        }
    }

    [Theory]
    [InlineData("1077 b:0 b:0 b:1 s:8105 i:1 b:1", 4, "Open 1 chest", true)]
    [InlineData("1077 b:1 b:0 b:1 s:8101", 2, "Play 3 matches", false)]
    [InlineData("1077 b:2 b:0 b:1 s:8102 i:3 b:1", 3, "Play 3 matches", true)]
    [InlineData("1077 b:3 b:0 b:1 s:8104 i:0 b:0", 1, "Play 1 match", true)]
    public void ATaskMessageInTheMenuAddsRemovesOrUpdatesTheDailyList(string message, int count, string first, bool claimable)
    {
        using (GameRun run = LoginTests.InMainMenu(Tasks, () => StaticData.role_taskAcv.Count == 2))
        {
            run.Do("click MainUI OnTask");
            run.Server.Send(message);
            // The wait needs the count, the first goal and the claim button all at once. For
            // example, adding claimable 8105 gives 4 tasks with Open 1 chest first.
            run.Until(() => StaticData.role_taskDaliy.Count == count && TextAt(Day + "0/goal_content") == first
                && At(Day + "0/btn_get").activeSelf == claimable, count + " daily tasks, " + first + " first");
            // Only an update to a claimable task lights the task button's badge.
            Assert.Equal(message.StartsWith("1077 b:2"), At("MainCanvas/BtnGroup/btn_task/hongdian").activeSelf);
        }
    }
}
