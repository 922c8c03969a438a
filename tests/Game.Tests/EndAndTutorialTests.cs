using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>D.34, D.37 and D.38: death and relive, the game end, the tutorial.</summary>
public class EndAndTutorialTests
{
    /// <summary>Red (20001) kills the own player: its hp 0, the kill message and the death summary (1045: s time, i exp, i coin, s lives).</summary>
    const string Death = "1031 l:10001 s:0 b:1 | 1016 l:10001 l:20001 | 1045 s:60 i:10 i:5 s:";
    /// <summary>The teams as the server names them (1043): group 0 Red; group 1 Hero and Blue. Sent when the character is chosen.</summary>
    const string Teams = "1038 -> 1043 b:1 l:20001 str:Red b:5 b:2 l:10001 str:Hero b:1 l:20002 str:Blue b:2\n";
    /// <summary>1026 [b winning group, l mvp, b n; n × (l gid, b score, b kill, b dead, b group, i exp)].</summary>
    const string TeamEnd = "1026 b:{0} l:10001 b:3 l:10001 b:5 b:3 b:1 b:1 i:300 l:20002 b:2 b:1 b:2 b:1 i:150 l:20001 b:4 b:2 b:3 b:0 i:200";
    /// <summary>
    /// Adds answers to 1029 and 1038 to the first login, so the game can go on into the tutorial;
    /// InTutorial uses it.
    /// </summary>
    const string FirstLogin = LoginTests.FirstLogin + "1029 -> 1029 b:0 s:150\n1038 -> 1038 b:1 b:0\n";

    const long Me = 10001, RedGid = 20001;

    /// <summary>
    /// Splits on '|' and trims each part, so Death + "0 | 1041 ..." sends the death messages with
    /// lives 0 and then the weapon offer, each as its own message and in that order.
    /// </summary>
    static void Send(GameRun run, string replies)
    {
        foreach (string reply in replies.Split('|')) run.Server.Send(reply.Trim());
    }

    /// <summary>
    /// Returns null once the gid has left allNpc, which the tests use to see the dead player
    /// removed.
    /// </summary>
    static GameObject Npc(long gid)
    {
        return GameManager.GetInstance().allNpc.TryGetValue(gid, out GameObject go) ? go : null;
    }

    /// <summary>
    /// Looks the canvas up again on every access, so it reads whatever EndCanvas exists at that
    /// moment.
    /// </summary>
    static GameEndMng End
    {
        get { return GameObject.Find("EndCanvas").GetComponent<GameEndMng>(); }
    }

    /// <summary>
    /// Keeps the order in which the server received the messages and drops every other id, so {
    /// 1042, 1017 } proves the weapon was sent before the relive.
    /// </summary>
    static short[] Ids(GameRun run, params short[] ids)
    {
        return run.Server.Received().Select(m => m.Id).Where(ids.Contains).ToArray();
    }

    [Fact]
    public void ADeathShowsTheKillAndTheReliveLayerWhoseRetrySendsTheNewWeaponThenTheRelive()
    {
        using (GameRun run = BattleTests.InBattle(10000))
        {
            run.Until(() => Npc(RedGid) != null, "the players");
            // Lives 0 is appended to Death's open "s:" field, and the 1041 offer lists the weapons
            // the relive layer can choose from.
            Send(run, Death + "0 | 1041 i:1001 i:2001 i:3001 i:4001");
            run.Until(() => run.Screen.Contains("Kill2/T_name2: Hero"), "the kill message");
            Assert.Contains("Kill1/T_name1: Red", run.Screen);
            Assert.DoesNotContain("T_name: Hero", run.Screen);
            // The relive layer opens between 1.8 s and 2.2 s after the death (see
            // TheReliveLayerOfTheMode), so 2.2 s is enough.
            run.Frames(2.2f);
            Assert.Null(Npc(Me));
            Assert.True(End.reliveLayer.activeInHierarchy && End.GetComponent<Canvas>().enabled);
            // Right after the layer opens, element 4 of TimeNumGo is the one active; at the
            // automatic retry element 0 is.
            Assert.True(End.TimeNumGo[4].activeSelf);
            Assert.DoesNotContain("KillMsg", run.Screen);

            // Index 1 picks the second weapon offered, 2001, which is why the marker sits under
            // wpnBg[1] and 1042 carries 2001.
            run.Do("click GameEndMng OnClickWpn 1");
            Assert.True(End.im_wpnChoose.gameObject.activeSelf);
            Assert.Equal(End.wpnBg[1].transform, End.im_wpnChoose.parent);
            run.Do("click GameEndMng onRetry");
            run.Until(() => run.Sent(1017).Length == 1, "1017");
            Assert.Equal(new short[] { 1042, 1017 }, Ids(run, 1042, 1017));
            Assert.Equal(BitConverter.GetBytes(2001), run.Sent(1042).Single());
            Assert.Equal(new byte[] { 1 }, run.Sent(1017).Single());

            run.Server.Send("1017 b:1 b:0");
            // BattleTests.Own puts the own player back, and the layer and canvas only hide after
            // that.
            run.Server.Send(BattleTests.Own);
            run.Until(() => Npc(Me) != null, "the own player back");
            Assert.False(End.reliveLayer.activeSelf);
            Assert.False(End.GetComponent<Canvas>().enabled);
            // The retry ended the countdown: it does not retry again on its own.
            run.Frames(6);
            Assert.Single(run.Sent(1017));
            Assert.Single(run.Sent(1042));
        }
    }

    /// <summary>Mode 0 counts 5 s down after 2 s and retries by itself; mode 1 shows the lives, counting down, or that none are left.</summary>
    [Theory]
    [InlineData(10000, 0, null)]
    [InlineData(10002, 3, "等待复活")]
    [InlineData(10002, 0, "生命耗尽")]
    public void TheReliveLayerOfTheMode(int room, int lives, string tip)
    {
        // Room 10000 is mode 0 and 10002 mode 1; lives only matter to the mode 1 layer.
        using (GameRun run = BattleTests.InBattle(room))
        {
            run.Until(() => Npc(RedGid) != null, "the players");
            Send(run, Death + lives);
            // PlayerAliveSatate turning false is the sign that the death summary has been handled.
            run.Until(() => !StaticData.PlayerAliveSatate, "the death summary");
            if (room == 10000)
            {
                // 1.8 s and then 0.4 s more pin the layer's opening between 1.8 s and 2.2 s.
                run.Frames(1.8f);
                Assert.False(End.reliveLayer.activeSelf);
                run.Frames(0.4f);
                Assert.True(End.reliveLayer.activeSelf);
                // At 5.7 s, 3.5 s into the 5 s countdown, nothing has been sent yet; the retry
                // follows when the count ends.
                run.Frames(3.5f);
                Assert.Empty(run.Sent(1017));
                run.Until(() => run.Sent(1017).Length == 1, "the automatic retry");
                Assert.True(End.TimeNumGo[0].activeSelf);
                // No weapon was picked, so the automatic retry sends 1017 alone.
                Assert.Empty(run.Sent(1042));
                Assert.Equal(new byte[] { 1 }, run.Sent(1017).Single());
                return;
            }
            // Mode 1 uses a second layer that shows the lives left and the tip for the case.
            Assert.True(End.reliveLayer2.activeSelf);
            Assert.Contains("reliveLayer2/T_time: " + lives, run.Screen);
            Assert.Contains("reliveLayer2/T_tipWord: " + tip, run.Screen);
            // After 5 s the time reads 0 and still no 1017 goes out: mode 1 never retries by
            // itself.
            run.Frames(5);
            Assert.Contains("reliveLayer2/T_time: 0", run.Screen);
            Assert.Empty(run.Sent(1017));
        }
    }

    [Fact]
    public void InMode1The1017ReplyHidesTheLayerAnd1052RebuildsThePlayerWhereTheServerSays()
    {
        using (GameRun run = BattleTests.InBattle(10002))
        {
            run.Until(() => Npc(RedGid) != null, "the players");
            Send(run, Death + "2");
            run.Until(() => Npc(Me) == null, "the dead player removed");
            // 1052 gives the place as two shorts, x 18 and z 18; the player comes back at a height
            // of 1.2.
            Send(run, "1017 b:1 b:0 | 1052 l:10001 s:18 s:18");
            run.Until(() => Npc(Me) != null, "the player back");
            Assert.Equal(new Vector3(18, 1.2f, 18), Npc(Me).transform.position);
            Assert.Equal("Hero", Npc(Me).GetComponent<NpcValue>().nameStr);
            Assert.False(End.reliveLayer2.activeSelf);
            Assert.Contains("T_name: Hero", run.Screen);
        }
    }

    /// <summary>
    /// Leaving during the relive countdown, before the end, asks the server (1017 [0]) and ends the
    /// countdown; the reply 1017 [0, 0] goes to the main menu, another state stays.
    /// </summary>
    [Theory]
    [InlineData(0, "MainScene")]
    [InlineData(1, "GameScene")]
    public void ReturningBeforeTheEndAsksTheServerWhoseReplyLeaves(int state, string scene)
    {
        // The reply state to 1017 is added to the battle script: 0 goes to MainScene and 1 stays
        // in GameScene.
        using (GameRun run = BattleTests.InBattle(10000, BattleTests.Battle + "1017 -> 1017 b:0 b:" + state + "\n"))
        {
            run.Until(() => Npc(RedGid) != null, "the players");
            Send(run, Death + "0");
            run.Until(() => End.reliveLayer.activeSelf, "the relive countdown");
            run.Do("click GameEndMng onReturn");
            run.Until(() => run.Sent(1017).Length == 1, "1017");
            // Waits past the countdown: a single 1017 [0] shows that leaving ended it.
            run.Frames(6);
            Assert.Equal(new byte[] { 0 }, run.Sent(1017).Single());
            Assert.Equal(scene, Engine.ActiveScene);
        }
    }

    [Fact]
    public void Mode0EndShowsRankKillsScoreAndCoinsCancelsAPendingReliveAndLeavesWithoutAMessage()
    {
        using (GameRun run = BattleTests.InBattle(10000))
        {
            run.Until(() => Npc(RedGid) != null, "the players");
            // The end message 1025 comes right after the death, while the relive is still pending.
            Send(run, Death + "0 | 1025 b:2 b:3 i:120 s:50");
            run.Until(() => run.Screen.Contains("endLayer1/T_coin: 50"), "the end layer");
            Assert.Contains("endLayer1/T_kill: 3", run.Screen);
            Assert.Contains("endLayer1/T_score: 120", run.Screen);
            // 2.5 s is past the 2 s delay, yet the relive layer stays closed because the end
            // cancelled it.
            run.Frames(2.5f);
            Assert.False(End.reliveLayer.activeSelf);

            // After the end, leaving goes to the menu without asking the server.
            run.Do("click GameEndMng onReturn");
            run.Until(() => Engine.ActiveScene == "MainScene", "MainScene");
            Assert.Empty(run.Sent(1017));
        }
    }

    /// <summary>Group 0 fills the blue rows, the others the red ones; the own group's win or loss shows 1 s later.</summary>
    [Theory]
    [InlineData(10002, 1, true)]
    [InlineData(10003, 0, false)]
    public void TeamEndFillsBothGroupsRowsThenWinOrFail(int room, int winner, bool win)
    {
        // Teams comes before the battle script, so the 1043 teams arrive with the character
        // choice.
        using (GameRun run = BattleTests.InBattle(room, Teams + BattleTests.Battle))
        {
            run.Until(() => Npc(RedGid) != null, "the players");
            // The winning group goes into {0}: with 1 the own group 1 wins, with 0 it loses.
            run.Server.Send(string.Format(TeamEnd, winner));
            // Content_red holds the rows for Hero and Blue (group 1), so two rows mean that both
            // were built.
            run.Until(() => End.Content_red.childCount == 2, "the rows");
            Assert.False(End.endLayer2.activeSelf);
            // Win or fail appears 1 s after the rows, so 1.1 s is enough to see it.
            run.Frames(1.1f);
            string screen = run.Screen;
            // The 300 in resultLayer/T_score is the own row's last int, the same value as Hero's
            // experience.
            foreach (string row in new[] { "Content_blue/personage_blue(Clone)/name: Red", "Content_blue/personage_blue(Clone)/death: 3",
                "Content_red/personage_red(Clone)/name: Hero", "Content_red/personage_red(Clone)/experience: 300",
                "Content_red/personage_red(Clone)/name: Blue", "Content_red/personage_red(Clone)/kill: 1", "resultLayer/T_score: 300" })
                Assert.Contains(row, screen);
            Assert.Equal(win, End.im_win.activeSelf);
            Assert.Equal(!win, End.im_fail.activeSelf);
            // Only the first row of each group is graded: golden for the winners, silver for the others.
            Transform first = End.Content_red.GetChild(0);
            Assert.Equal(win, first.FindChild("grade_golden").gameObject.activeSelf);
            Assert.Equal(!win, first.FindChild("grade_silver").gameObject.activeSelf);
            Assert.True(End.Content_red.GetChild(1).FindChild("grade_normal").gameObject.activeSelf);

            run.Do("click GameEndMng onReturn");
            run.Until(() => Engine.ActiveScene == "MainScene", "MainScene");
            Assert.Empty(run.Sent(1017));
        }
    }

    static GuidanceControl Guide
    {
        get { return GameObject.Find("GuidanceCanvas").GetComponent<GuidanceControl>(); }
    }

    /// <summary>
    /// Builds the expected screen line from the context of card_&lt;id&gt; in the help table, so
    /// the test follows that text wherever it changes.
    /// </summary>
    static string Step(int id)
    {
        return "show_text_image: " + XmlHelper.GetInstance().ReadFile("DataTable_System_GameHelp")["card_" + id]["context"];
    }

    static GameRun InTutorial()
    {
        // Frames(0.1f) lets the first step show before the test looks at the screen.
        GameRun run = LoginTests.Started(FirstLogin, "Guidance");
        run.Frames(0.1f);
        return run;
    }

    /// <summary>
    /// The basic tutorial skips steps 4, 6 and 15 along this path: step 3 goes on to 5, and 14 goes
    /// on to 16.
    /// </summary>
    [Fact]
    public void AFirstLoginPlaysTheBasicTutorialStepByStepToTheMainMenu()
    {
        using (GameRun run = InTutorial())
        {
            Assert.Contains(Step(1), run.Screen);
            Assert.NotNull(GameObject.Find("Self"));
            run.Do("click GuidanceControl btn_nextClickEvent");
            Assert.Contains(Step(2), run.Screen);
            run.Do("press jump_btn");
            Assert.Contains(Step(3), run.Screen);
            run.Do("click GuidanceControl btn_nextClickEvent");
            Assert.Contains(Step(5), run.Screen);
            Assert.NotNull(Guide.computer);
            // The enemy fires at the player standing still: the shot hits and the dodge is tried again.
            run.Do("click GuidanceControl btn_nextClickEvent");
            // Waits with Until because the enemy's shot has to travel and hit before step 7 shows.
            run.Until(() => run.Screen.Contains(Step(7)), "the shot hitting");
            run.Do("press jump_btn");
            Assert.Contains(Step(8), run.Screen);
            run.Do("click GuidanceControl btn_nextClickEvent");
            Assert.Contains(Step(9), run.Screen);
            run.Do("click GuidanceControl btn_nextClickEvent");
            Assert.Contains(Step(10), run.Screen);
            Assert.True(Guide.btnUI.activeSelf && Guide.fire_btn.activeSelf);
            run.Do("click GuidanceControl btnUIClickEvent");
            Assert.Contains(Step(11), run.Screen);
            // Five hits on the enemy end the attack lesson.
            run.Do("touch btn_fire down");
            // Holding fire keeps shooting until the fifth hit brings step 12.
            run.Until(() => run.Screen.Contains(Step(12)), "five hits");
            run.Do("touch btn_fire up");
            run.Do("click GuidanceControl btn_nextClickEvent");
            Assert.Contains(Step(13), run.Screen);
            // The first btnUI click opens the settings canvas and the second goes on to step 14.
            run.Do("click GuidanceControl btnUIClickEvent");
            Assert.NotNull(GameObject.Find("SettingCanvas"));
            run.Do("click GuidanceControl btnUIClickEvent");
            Assert.Contains(Step(14), run.Screen);
            Assert.True(Guide.rotate_btn.activeSelf);
            Assert.False(Guide.fire_btn.activeSelf);
            run.Do("press jump_btn");
            Assert.Contains(Step(16), run.Screen);
            run.Do("click GuidanceControl btn_nextClickEvent");
            Assert.Contains(Step(17), run.Screen);
            run.Do("click GuidanceControl btn_nextClickEvent");
            run.Until(() => Engine.ActiveScene == "MainScene", "MainScene");
            Assert.True(StaticData.isGuidance && StaticData.isFight);
            // Finishing the basic tutorial sets both flags but sends no 1082.
            Assert.Empty(run.Sent(1082));
        }
    }

    [Fact]
    public void AClickOnTheLeftStickEndsTheMoveStep()
    {
        using (GameRun run = InTutorial())
        {
            run.Do("click GuidanceControl btn_nextClickEvent");
            // A touch down and up at the same point of TouchArea counts as a click, and it ends
            // step 2 the way a jump does.
            run.Do("touch TouchArea down 5 0");
            run.Do("touch TouchArea up 5 0");
            Assert.Contains(Step(3), run.Screen);
        }
    }

    [Fact]
    public void ThePracticeFightFromTheMenuSendsEnemiesThatWalkAndShootAndLeavingSends1082()
    {
        using (GameRun run = InTutorial())
        {
            // From step 1, these three jumps and two clicks reach the end of the basic tutorial
            // and the main menu.
            foreach (string command in new[] { "press jump_btn", "press jump_btn", "press jump_btn", "click GuidanceControl btn_nextClickEvent", "click GuidanceControl btn_nextClickEvent" })
                run.Do(command);
            run.Until(() => Engine.ActiveScene == "MainScene", "MainScene");
            run.Frames(0.2f);
            // btnUIOnClick opens the practice fight, which runs in the Guidance scene again.
            run.Do("click MainUI btnUIOnClick");
            run.Until(() => Engine.ActiveScene == "Guidance", "the practice fight");
            run.Frames(0.2f);
            Assert.Contains(Step(19), run.Screen);
            // Picking a weapon and then a card moves the steps on and gives the own player the
            // pistol (2001).
            run.Do("click ChooseSkill onClickWpn2");
            Assert.Contains(Step(22), run.Screen);
            Assert.Equal(2001, Npc(Me).GetComponent<NpcValue>().m_weaponId);
            run.Do("click ChooseSkill onClickCard1");
            Assert.Contains(Step(24), run.Screen);
            Assert.True(Guide.hand_kill.activeSelf);

            // hand_killClickEvent sends out the enemies; the last in ai_all is checked for a
            // NavMeshAgent and for walking and shooting.
            run.Do("click GuidanceControl hand_killClickEvent");
            GameObject enemy = Guide.ai_all.Last();
            Assert.NotNull(enemy.GetComponent<UnityEngine.AI.NavMeshAgent>());
            Assert.NotNull(enemy.GetComponent<AIMove>());
            Vector3 from = enemy.transform.position;
            run.Frames(2);
            Assert.True(Vector3.Distance(from, enemy.transform.position) > 1, "the enemy walks");
            NpcValue own = Npc(Me).GetComponent<NpcValue>();
            Assert.True(own.m_RealNowHp < own.m_RealMaxHp, "the enemy's shots hit");
            // Set down far off, level in x with its end point but far from it in z, it keeps heading there.
            var agent = enemy.GetComponent<UnityEngine.AI.NavMeshAgent>();
            // The first jump shows that it walks; the second puts it level in x with its end
            // point, and the destination must stay the same.
            enemy.transform.position = new Vector3(0, 1.2f, 45);
            run.Frames(0.6f);
            Vector3 end = agent.destination;
            enemy.transform.position = new Vector3(end.x, 1.2f, 45);
            run.Frames(0.6f);
            Assert.Equal(end, agent.destination);
            Assert.Empty(run.Sent(1082));

            // Leaving the practice fight sends 1082 [1] and clears isGuidance.
            run.Do("click GameEndMng onReturn");
            run.Until(() => Engine.ActiveScene == "MainScene", "MainScene");
            Assert.Equal(new byte[] { 1 }, run.Sent(1082).Single());
            Assert.False(StaticData.isGuidance);
        }
    }

    [Fact]
    public void SkippingTheTutorialSends1082AndGoesToTheMainMenu()
    {
        using (GameRun run = InTutorial())
        {
            // Skipping sends the same 1082 [1] and leaves the menu's guidance element hidden.
            run.Do("click GuidanceControl GuidanceSkip");
            run.Until(() => Engine.ActiveScene == "MainScene", "MainScene");
            Assert.Equal(new byte[] { 1 }, run.Sent(1082).Single());
            Assert.False(GameObject.Find("MainCanvas").GetComponent<MainUI>().guidance.activeSelf);
        }
    }
}
