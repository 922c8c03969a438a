using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>D.28-30, D.35 and D.36: entering a match, its players, moving, props, rank, score and mini map.</summary>
public class BattleTests
{
    /// <summary>1007 for the own player (the 1003 gid, group 1, bow) at (20, 20).</summary>
    public const string Own = "1007 l:10001 b:0 str:Hero f:0 f:20 f:20 s:400 s:400 i:0 b:1 b:0 b:1 f:2 f:2 f:2 f:2 i:1001 b:1 i:5 i:13 i:21 i:5 i:13 i:21 i:29 i:0 i:0 i:0";
    /// <summary>Red (group 0, pistol, 300 of 400 hp) at (26, 20) and Blue (group 1, sword) at (14, 20).</summary>
    public const string Others = "1007 l:20001 b:0 str:Red f:90 f:26 f:20 s:300 s:400 i:0 b:1 b:0 b:0 f:2 f:2 f:2 f:2 i:2001 b:5 i:1 i:9 i:17 i:1 i:9 i:17 i:25 i:0 i:0 i:0"
        + " | 1007 l:20002 b:0 str:Blue f:0 f:14 f:20 s:400 s:400 i:0 b:1 b:0 b:1 f:2 f:2 f:2 f:2 i:3001 b:2 i:6 i:14 i:22 i:6 i:14 i:22 i:30 i:0 i:0 i:0";
    /// <summary>1012 state 0: a power prop (id 1, 30 exp) at (24, 20) and a blood prop (id 2, 50 hp) at (20, 25).</summary>
    public const string Props = "1012 b:0 i:2 i:1 b:0 b:30 i:24 i:20 i:2 b:1 b:50 i:20 i:25";
    /// <summary>The room entered (1006) brings the players and the props; the heartbeat is answered.</summary>
    public const string Battle = "1006 -> " + Own + " | " + Others + " | " + Props + "\n1029 -> 1029 b:0 s:150\n";

    const long Me = 10001, RedGid = 20001, BlueGid = 20002;

    /// <summary>
    /// A run played into a match of the room's mode (10000: mode 0, 10002: mode 1, 10003: mode 2):
    /// the character chosen (1038), MainScene, a match asked for (1004), the room given
    /// (1005 [b 0, i room]), LoadingScene, GameScene.
    /// </summary>
    public static GameRun InBattle(int room, string script = Battle)
    {
        GameRun run = LoginTests.InMainMenu("1038 -> 1038 b:1 b:0\n1004 -> 1005 b:0 i:" + room + "\n" + script);
        run.Do("click MainUI OnSingleMode");
        run.Until(() => Engine.ActiveScene == "GameScene", "GameScene");
        return run;
    }

    static GameObject Npc(long gid)
    {
        return GameManager.GetInstance().allNpc.TryGetValue(gid, out GameObject go) ? go : null;
    }

    static Transform MiniMap
    {
        get { return GameObject.Find("MainCanvas").GetComponent<MiniMapShow>().im_map.transform; }
    }

    [Fact]
    public void EnteringBuildsTheMapSendsTheRoomAndThe1005State4StartsTheClock()
    {
        using (GameRun run = InBattle(10002, Battle + "1054 -> 1029 b:0 s:200\n"))
        {
            Assert.NotNull(GameObject.Find("MapModel"));
            run.Until(() => run.Sent(1054).Length == 1, "1054");
            Assert.Equal(BitConverter.GetBytes(10002), run.Sent(1006).Single());
            run.Frames(0.5f);
            // Not started yet: the server's time is not taken, the match canvas still shows.
            Assert.DoesNotContain("T_gameTime: 3:20", run.Screen);
            Assert.NotNull(GameObject.Find("LoadMatchCanvas"));
            run.Server.Send("1005 b:4 i:10002");
            run.Server.Send("1029 b:0 s:250");
            run.Until(() => run.Screen.Contains("T_gameTime: 4:10"), "the server's time");
            Assert.Null(GameObject.Find("LoadMatchCanvas"));
        }
    }

    /// <summary>Modes 1 and 2 send 1054 once the map, the own player and the props are all there, and once only; mode 0 never.</summary>
    [Theory]
    [InlineData(10000, 0)]
    [InlineData(10002, 1)]
    [InlineData(10003, 1)]
    public void ReadySends1054OnceAndOnlyInTheTeamModes(int room, int sent)
    {
        using (GameRun run = InBattle(room, "1006 -> " + Own + "\n1029 -> 1029 b:0 s:150\n"))
        {
            run.Until(() => Npc(Me) != null, "the own player");
            run.Frames(0.5f);
            Assert.Empty(run.Sent(1054));
            // The props, then a second batch and the own player again (a respawn).
            run.Server.Send(Props);
            run.Server.Send(Props);
            run.Server.Send(Own);
            run.Until(() => GameManager.GetInstance().allProp.Count == 2, "the props");
            run.Frames(1);
            Assert.Equal(sent, run.Sent(1054).Length);
            // The map's magic circle turns only in mode 0.
            Assert.Equal(room == 10000, GameObject.Find("MapModel").transform.FindChild("Effects/mofazheng").gameObject.activeSelf);
        }
    }

    [Fact]
    public void PlayersGetNameTagsAndMapMarksTheOwnOneTheCameraAnd1009RemovesOne()
    {
        using (GameRun run = InBattle(10000))
        {
            run.Until(() => Npc(BlueGid) != null, "the players");
            run.Frames(0.2f);
            Assert.Contains("T_name: Hero", run.Screen);
            Assert.Contains("T_name: Red", run.Screen);
            Assert.Contains("T_name: Blue", run.Screen);
            // Three players and mode 0's centre mark; Red at (26, 20) is 6 right of the centre, scaled 4.5.
            Assert.Equal(4, MiniMap.childCount);
            Assert.Contains(MiniMap.Cast<Transform>(), t => t.localPosition == new Vector3(27, 0, 0));
            Assert.Equal(Npc(Me).transform.position + new Vector3(10.6f, 16.2f, -8.8f), Camera.main.transform.position);
            // Only the own player keeps its overhead canvas.
            Assert.True(Npc(Me).transform.FindChild("Canvas").gameObject.activeSelf);
            Assert.False(Npc(RedGid).transform.FindChild("Canvas").gameObject.activeSelf);

            run.Server.Send("1009 l:20002");
            run.Until(() => Npc(BlueGid) == null, "Blue removed");
            run.Frames(0.1f);
            Assert.DoesNotContain("T_name: Blue", run.Screen);
            Assert.Equal(3, MiniMap.childCount);
        }
    }

    [Fact]
    public void TheTouchAreaWalksTheOwnPlayerReportingEvery03sAnd1010MovesAnother()
    {
        using (GameRun run = InBattle(10000))
        {
            run.Until(() => Npc(Me) != null, "the own player");
            run.Frames(0.2f);
            // A drag down the screen walks towards -z.
            run.Do("touch TouchArea down 300 360");
            run.Do("touch TouchArea drag 300 260");
            run.Frames(1);
            run.Do("touch TouchArea up 300 260");
            run.Frames(0.5f);
            Vector3 at = Npc(Me).transform.position;
            Assert.InRange(at.z, 16, 18);
            Assert.Equal(20, at.x, 3);
            byte[][] moves = run.Sent(1010);
            Assert.InRange(moves.Length, 4, 5);
            // The reports lead the player by 0.9 in its direction; the last one is where it stopped.
            Assert.True(BitConverter.ToSingle(moves[0], 4) < 19.1f);
            Assert.Equal(at.z, BitConverter.ToSingle(moves.Last(), 4));
            run.Frames(1);
            Assert.Equal(moves.Length, run.Sent(1010).Length);

            run.Server.Send("1010 l:20001 f:27 f:21");
            run.Until(() => Vector3.Distance(Npc(RedGid).transform.position, new Vector3(27, 1.2f, 21)) < 0.2f, "Red at (27, 21)");
            Assert.Contains(MiniMap.Cast<Transform>(), t => t.localPosition == new Vector3(31.5f, 4.5f, 0));
        }
    }

    [Fact]
    public void PropsLieWhere1012SaysAndGoWhenWalkedOnOrTakenGivingExpOrHealth()
    {
        using (GameRun run = InBattle(10000))
        {
            run.Until(() => GameManager.GetInstance().allProp.Count == 2, "the props");
            PropValue power = GameManager.GetInstance().allProp[1], blood = GameManager.GetInstance().allProp[2];
            Assert.Equal(new Vector3(24, 0.2f, 20), power.transform.position);
            Assert.Equal(new Vector3(20, 0.15f, 25), blood.transform.position);

            // The own player walks right onto the power prop, which goes; the server gives its experience.
            run.Do("touch TouchArea down 300 360");
            run.Do("touch TouchArea drag 400 360");
            run.Until(() => !power.gameObject.activeSelf, "the power prop picked up");
            run.Do("touch TouchArea up 400 360");
            Assert.False(GameManager.GetInstance().allProp.ContainsKey(1));
            run.Server.Send("1012 b:1 i:1 i:1 b:0 b:30 l:10001");
            run.Until(() => Npc(Me).GetComponent<NpcValue>().m_ExpValue == 30, "30 experience");

            // Red takes the blood prop: it goes and Red's 300 hp become 350.
            run.Server.Send("1012 b:1 i:1 i:2 b:1 b:50 l:20001");
            run.Until(() => !blood.gameObject.activeSelf, "the blood prop taken");
            Assert.Equal(350, Npc(RedGid).GetComponent<NpcValue>().m_RealNowHp);
        }
    }

    /// <summary>Mode 0 asks for the rank (1021), mode 1 for the team kills (1046), every 5 s; mode 2 for neither.</summary>
    [Theory]
    [InlineData(10000, 1021, "T_scoreName1: Red|T_scoreNum1: 5|T_scoreName2: Hero|T_ownGride: 2")]
    [InlineData(10002, 1046, "T_num1: 4|T_num2: 7")]
    [InlineData(10003, 0, "")]
    public void TheModeAsksEvery5sForItsRankOrScoreAndShowsTheReply(int room, short polled, string shown)
    {
        const string Replies = "1021 -> 1021 b:2 i:120 b:3 b:2 str:Red i:200 b:5 str:Hero i:120 b:3\n1046 -> 1046 b:4 b:7\n";
        using (GameRun run = InBattle(room, Battle + Replies))
        {
            run.Frames(10.5f);
            Assert.Equal(polled == 1021 ? 2 : 0, run.Sent(1021).Length);
            Assert.Equal(polled == 1046 ? 2 : 0, run.Sent(1046).Length);
            foreach (string text in shown.Split('|', StringSplitOptions.RemoveEmptyEntries))
                Assert.Contains(text, run.Screen);
        }
    }

    [Fact]
    public void ScorePollingStopsOnceTheMatchHasEnded()
    {
        // The first score request (5 s) is answered by the game end (1026: group 1, the own one, wins).
        const string End = "1046 -> 1026 b:1 l:10001 b:1 l:10001 b:3 b:2 b:0 b:1 i:300\n";
        using (GameRun run = InBattle(10002, Battle + End))
        {
            run.Until(() => run.Sent(1046).Length == 1, "the first 1046");
            run.Frames(2);
            Assert.True(StaticData.isGameEndState);
            run.Frames(9);
            Assert.Single(run.Sent(1046));
        }
    }
}
