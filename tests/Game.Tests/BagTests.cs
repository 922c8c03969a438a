/*
 * Drives the bag screen end to end through GameRun. InBag logs in with the Bag script, opens the
 * bag and lets it build, and each test then presses cells and clicks BagUI handlers as a player
 * would. Messages pushed with run.Server.Send change the bag while it is open. Outcomes are read
 * from the rendered screen text, StaticData, PlayerPrefs and the payloads captured by run.Sent,
 * which are compared against Bytes so each request's exact layout is pinned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>C.15-20: the bag's weapon list and detail, resolve, level up, promote, fittings, enlarge.</summary>
public class BagTests
{
    /// <summary>
    /// The chosen character's bag: capacity 10 and four weapons (gid, table id, level, quality,
    /// parts): 20001 Long Bow +2 q4 with part 30001, 20002 Short Sword +0 q1, 20003 Service
    /// Pistol +1 q2, 20004 Shock Grenade +0 q5; materials 12, silver 3, gold 2, diamond 1; four
    /// parts, 30001 Scope on 20001, 30002 Blade Oil (swords), 30003 Quick Grip (bows, pistols,
    /// guns), 30004 Sharp Edge (all).
    /// </summary>
    public const string Bag = "1038 -> 1038 b:1 b:0"
        + " | 1055 s:10 s:4 i:20001 i:1003 b:2 b:4 b:1 i:30001 i:20002 i:3001 b:0 b:1 b:0"
        + " i:20003 i:2002 b:1 b:2 b:0 i:20004 i:5005 b:0 b:5 b:0"
        + " | 1058 i:12 s:3 s:2 s:1"
        + " | 1068 b:3 b:4 i:30001 i:6006 b:0 i:20001 i:30002 i:6007 b:0 i:0 i:30003 i:6004 b:0 i:0 i:30004 i:6001 b:0 i:0\n";
    /// <summary>The replies of the jobs, as the Player ran them.</summary>
    public const string Replies = "1057 -> 1057 b:0 i:20003\n1066 -> 1067 b:0 i:20001\n"
        + "1069 -> 1070 b:0 i:30004\n1071 -> 1072 b:0 i:20001 b:0 b:1\n1059 -> 1059 b:0 s:15 b:1\n";

    /// <summary>
    /// The default script appends Replies; passing an empty string leaves them out, for tests that
    /// only check what is sent or shown before any answer. Waiting until role_partAll holds four
    /// entries makes sure the 1068 part list has arrived before the bag opens.
    /// </summary>
    static GameRun InBag(string moreScript = Replies)
    {
        GameRun run = LoginTests.InMainMenu(Bag + moreScript, () => StaticData.role_partAll.Count == 4);
        run.Do("click MainUI OnBag");
        run.Frames(0.1f);
        return run;
    }

    /// <summary>
    /// Packs each field in order, four BitConverter bytes per int in the machine's byte order and
    /// one per byte, so Bytes(30004, 20001, (byte)2) is 9 bytes long. Any other boxed type, such as
    /// a short, fails the (int) unbox with InvalidCastException.
    /// </summary>
    static byte[] Bytes(params object[] fields)
    {
        return fields.SelectMany(f => f is byte ? new[] { (byte)f } : BitConverter.GetBytes((int)f)).ToArray();
    }

    static GameObject Live(string name)
    {
        // Only active objects count, so a destroyed or hidden object gives null, which the tests
        // assert to prove something is gone.
        return Engine.Live.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    /// <summary>The gids of the part cells that the part panel lists.</summary>
    static int[] PartCells()
    {
        // Substring(9) strips the nine letters of Part_Cell, so Part_Cell30004 gives 30004;
        // sorting keeps the result independent of the order in which the cells were created.
        return Engine.Live.Where(o => o.name.StartsWith("Part_Cell") && o.activeInHierarchy)
            .Select(o => int.Parse(o.name.Substring(9))).OrderBy(g => g).ToArray();
    }

    [Fact]
    public void TheGridShowsTheWeaponsAndTheDetailFollowsTheTablesAnd1063()
    {
        using (GameRun run = InBag())
        {
            string cells = "BagCanvas(Clone)/bagContent/prop_five0/Wpn_Cell";
            foreach (string shown in new[] { "T_bagNum: 10", cells + "0/T_level: +2", cells + "1/T_level: +0", cells + "3/T_level: +0" })
                Assert.Contains(shown, run.Screen);
            run.Do("press Wpn_Cell0");
            // Long Bow atk 30 × (1 + 0.1 × 2) × 2^(4 - 3); quality 4 promotes with materials and gold.
            foreach (string shown in new[] { "T_WpnName: Long Bow", "T_WpnLevel: +2", "T_NowWpnAttack2: 72", "T_MatAllNum1: 12", "T_MatAllNum2: 2" })
                Assert.Contains(shown, run.Screen);

            // First byte 0 adds 20005 at +3 in the fifth cell; 2 replaces 20001 with +3 quality 5,
            // so attack becomes 30 × 1.3 × 2^(5 - 3) = 156; 1 deletes 20005.
            run.Server.Send("1063 b:0 s:1 i:20005 i:4001 b:3 b:2 b:0");
            run.Until(() => run.Screen.Contains(cells + "4/T_level: +3"), "the added weapon");
            run.Server.Send("1063 b:2 s:1 i:20001 i:1003 b:3 b:5 b:1 i:30001");
            run.Until(() => run.Screen.Contains("T_NowWpnAttack2: 156"), "the changed weapon");
            Assert.Contains("T_WpnLevel: +3", run.Screen);
            run.Server.Send("1063 b:1 s:1 i:20005");
            run.Until(() => !run.Screen.Contains(cells + "4/"), "the deleted weapon gone");
            run.Server.Send("1058 i:30 s:3 s:2 s:1");
            run.Until(() => StaticData.materialNum == 30, "1058");
            // Changing page and pressing the cell again makes the detail show the 30 materials of
            // the 1058 just received.
            run.Do("click BagUI OnChangePage 1");
            run.Do("press Wpn_Cell0");
            Assert.Contains("T_MatAllNum1: 30", run.Screen);
        }
    }

    [Fact]
    public void ResolvingSendsTheGidAndTheReplyRemovesItAndShowsTheResult()
    {
        using (GameRun run = InBag())
        {
            run.Do("click BagUI OnChangePage 2");
            // Wpn_Cell2 is 20003, the +1 quality 2 pistol, so btn_Yes is needed before 1057 goes
            // out; once it is resolved the grid holds three weapons and Wpn_Cell3 no longer
            // exists.
            run.Do("press Wpn_Cell2");
            run.Do("click BagUI OnResolve");
            run.Do("press btn_Yes");
            run.Until(() => run.Screen.Contains("L_resolve/resolveMat/T_prizeCount: 10"), "the result of a quality 2 weapon");
            Assert.Equal(Bytes(20003), run.Sent(1057).Single());
            Assert.False(StaticData.role_weaponAll.ContainsKey(20003));
            Assert.Null(Live("Wpn_Cell3"));
        }
    }

    /// <summary>
    /// 20004 is quality 5; 20001 has both a part and a level and gets the part box 401; 20003 is
    /// only levelled; 20002 (+0, quality 1, no part) is resolved with no box. Nothing may be sent
    /// before btn_Yes.
    /// </summary>
    [Theory]
    [InlineData("Wpn_Cell3", 403, 20004)]
    [InlineData("Wpn_Cell0", 401, 20001)]
    [InlineData("Wpn_Cell2", 402, 20003)]
    [InlineData("Wpn_Cell1", 0, 20002)]
    public void ResolvingAsksFirstForAHighPartedOrUpgradedWeapon(string cell, int box, int gid)
    {
        using (GameRun run = InBag(""))
        {
            run.Do("press " + cell);
            run.Do("click BagUI OnResolve");
            if (box != 0)
            {
                Assert.Contains(Box(box), run.Screen);
                Assert.Empty(run.Sent(1057));
                run.Do("press btn_Yes");
            }
            run.Until(() => run.Sent(1057).Length == 1, "1057");
            Assert.Equal(Bytes(gid), run.Sent(1057)[0]);
        }
    }

    /// <summary>
    /// States 0 and 4 consume the material 20002 and state 2 keeps it; the target 20001 stays in
    /// the bag in every case.
    /// </summary>
    [Theory]
    [InlineData(0, 210, true)]
    [InlineData(4, 209, true)]
    [InlineData(2, 304, false)]
    public void LevellingUpSends1064AndTheReplyDropsTheMaterialFromBagAndLoadout(byte state, int box, bool consumed)
    {
        using (GameRun run = InBag("1064 -> 1065 b:" + state + " i:20001 i:20002 b:5\n"))
        {
            // role_now counts from 1 while the loadout arrays are indexed from 0; putting both
            // weapons in this role's loadout shows which slot the reply clears.
            int role = StaticData.role_now - 1;
            StaticData.roles_wpnChoose1[role] = 20001;
            StaticData.roles_wpnChoose2[role] = 20002;
            run.Do("press Wpn_Cell0");
            run.Do("press Wpn_Cell1");
            Assert.Contains("T_RateNum: 10%", run.Screen);
            run.Do("click BagUI OnIntensify");
            run.Until(() => run.Screen.Contains(Box(box)), "box " + box);
            Assert.Equal(Bytes(20001, 20002), run.Sent(1064).Single());
            Assert.Equal(!consumed, StaticData.role_weaponAll.ContainsKey(20002));
            Assert.True(StaticData.role_weaponAll.ContainsKey(20001));
            Assert.Equal(new[] { 20001, consumed ? 0 : 20002 }, new[] { StaticData.roles_wpnChoose1[role], StaticData.roles_wpnChoose2[role] });
            // A consumed material clears loadout slot 2 and writes 0 to its PlayerPrefs key, while
            // slot 1's key is never written and keeps the -1 default.
            Assert.Equal(consumed ? 0 : -1, PlayerPrefs.GetInt("wpnC2" + role, -1));
            Assert.Equal(-1, PlayerPrefs.GetInt("wpnC1" + role, -1));
            if (consumed)
                Assert.Contains("T_ExtraRateNum: +(5%)", run.Screen);
        }
    }

    /// <summary>
    /// Nothing chosen gives 115 and a target alone 116; the pistol 20003 with the bow as material
    /// gives 309, and none of these send. The quality 5 grenade 20004 with the bow gives 406, which
    /// asks and after btn_Yes sends target then material.
    /// </summary>
    [Theory]
    [InlineData(null, null, 115, false)]
    [InlineData("Wpn_Cell0", null, 116, false)]
    [InlineData("Wpn_Cell2", "Wpn_Cell0", 309, false)]
    [InlineData("Wpn_Cell3", "Wpn_Cell0", 406, true)]
    public void ALevelUpWithoutAFitMaterialShowsItsBoxAndSendsNothingUnlessConfirmed(string target, string material, int box, bool asks)
    {
        using (GameRun run = InBag(""))
        {
            foreach (string cell in new[] { target, material }.Where(c => c != null))
                run.Do("press " + cell);
            run.Do("click BagUI OnIntensify");
            Assert.Contains(Box(box), run.Screen);
            // The wait gives any delayed send time to appear before asserting that none was made.
            run.Frames(0.3f);
            Assert.Empty(run.Sent(1064));
            if (asks)
            {
                run.Do("press btn_Yes");
                run.Until(() => run.Sent(1064).Length == 1, "1064");
                Assert.Equal(Bytes(20004, 20001), run.Sent(1064)[0]);
            }
        }
    }

    [Theory]
    [InlineData(0, 205)]
    [InlineData(7, 201)]
    [InlineData(8, 306)]
    [InlineData(9, 203)]
    public void PromotingSends1066AndTheReplyShowsItsBox(byte state, int box)
    {
        using (GameRun run = InBag("1066 -> 1067 b:" + state + " i:20001\n"))
        {
            // This click comes before any weapon is chosen; Single on 1066 proves it sends
            // nothing.
            run.Do("click BagUI OnPromote");
            run.Do("click BagUI OnChangePage 1");
            run.Do("press Wpn_Cell0");
            run.Do("click BagUI OnPromote");
            run.Until(() => run.Screen.Contains(Box(box)), "box " + box);
            Assert.Equal(Bytes(20001), run.Sent(1066).Single());
        }
    }

    [Fact]
    public void FittingAndTakingDownAPartSendTheSlotsAndMoveThePart()
    {
        using (GameRun run = InBag())
        {
            // Long Bow 20001 already carries Scope, and of the free parts only Quick Grip and
            // Sharp Edge fit bows, so 30003 and 30004 are listed.
            run.Do("press Wpn_Cell0");
            run.Do("click BagUI OnShowPartPanel");
            Assert.Equal(new[] { 30003, 30004 }, PartCells());
            run.Do("press Part_Cell30004");
            Assert.Contains("T_NowPartName: Sharp Edge", run.Screen);
            run.Do("click BagUI OnPartInlay");
            run.Until(() => run.Screen.Contains(Box(311)), "box 311");
            Assert.Equal(Bytes(30004, 20001, (byte)2), run.Sent(1069).Single());
            Assert.Equal(new[] { 30003 }, PartCells());
            // The bow's two slots now hold Scope and Sharp Edge, so no part can be fitted.
            Assert.Contains("part_panel/T_WpnPartValue1: Attack +5", run.Screen);
            run.Do("press Part_Cell30003");
            Assert.Null(Live("Btn_PartInlay"));

            // Slot 0 holds Scope; the dismantle layer shows its coin price before the sure click
            // sends 1071, and afterwards Scope is free again and listed beside Quick Grip.
            run.Do("click BagUI OnWpnPart 0");
            Assert.Contains("T_NowPartName: Scope", run.Screen);
            run.Do("click BagUI OnPartDismantle");
            Assert.Contains("reslovePartLayer/T_coinNum: 300", run.Screen);
            run.Do("click BagUI OnPartDismantleSure 0");
            run.Until(() => run.Screen.Contains(Box(208)), "box 208");
            Assert.Equal(Bytes((byte)0, 20001, (byte)1), run.Sent(1071).Single());
            Assert.Equal(new[] { 30001, 30003 }, PartCells());
            Assert.DoesNotContain("T_WpnPartValue0: Attack +12", run.Screen);
        }
    }

    /// <summary>
    /// Without a chosen weapon the panel does not open at all; the Short Sword takes the sword part
    /// and Sharp Edge, the grenade only Sharp Edge.
    /// </summary>
    [Theory]
    [InlineData(null, new int[0])]
    [InlineData("Wpn_Cell1", new[] { 30002, 30004 })]
    [InlineData("Wpn_Cell3", new[] { 30004 })]
    public void ThePartPanelListsTheFreePartsWhoseUsedTypeFitsTheWeapon(string cell, int[] parts)
    {
        using (GameRun run = InBag(""))
        {
            if (cell != null)
                run.Do("press " + cell);
            run.Do("click BagUI OnShowPartPanel");
            Assert.Equal(cell != null, Live("part_panel") != null);
            Assert.Equal(parts, PartCells());
        }
    }

    [Fact]
    public void EnlargingAsksWithTheCostSends1059AndShowsTheNewCapacity()
    {
        using (GameRun run = InBag())
        {
            // The prompt carries the gold cost for the starting capacity of 10; the 1059 request
            // has an empty payload, and the 15 in its reply becomes the new capacity.
            run.Do("click BagUI OnExpand");
            Assert.Contains("扩展背包需要消耗金币100是否进行扩展", run.Screen);
            run.Do("press btn_Yes");
            run.Until(() => run.Screen.Contains("T_bagNum: 15"), "the new capacity");
            Assert.Empty(run.Sent(1059).Single());
            Assert.Contains(Box(302), run.Screen);
            // With 15 slots the grid has three rows of five, prop_five0 to prop_five2, and
            // prop_null0 is gone after a short wait.
            run.Frames(0.1f);
            Assert.Null(Live("prop_null0"));
            Assert.NotNull(Live("prop_five2"));
        }
    }

    /// <summary>
    /// A capacity of 15 costs 200 gold, 100 costs 20 diamonds, and 12 shows a diamond cost of 0.
    /// </summary>
    [Theory]
    [InlineData(15, "金币200")]
    [InlineData(100, "钻石20")]
    [InlineData(12, "钻石0")]
    public void TheEnlargeCostIsTheRowThatStartsAtTheCapacity(short capacity, string cost)
    {
        using (GameRun run = InBag(""))
        {
            // The trailing s:0 also leaves the bag with an empty weapon list.
            run.Server.Send("1055 s:" + capacity + " s:0");
            run.Until(() => StaticData.bag_capacity == capacity, "1055");
            run.Do("click BagUI OnExpand");
            Assert.Contains("扩展背包需要消耗" + cost + "是否进行扩展", run.Screen);
        }
    }

    [Theory]
    [InlineData(1, 305)]
    [InlineData(2, 304)]
    [InlineData(7, 301)]
    public void ARefusedEnlargeShowsItsBoxAndKeepsTheCapacity(byte state, int box)
    {
        // Each refusal state shows its own box, and the 15 in the reply is not taken, so capacity
        // stays 10 on screen and in StaticData.
        using (GameRun run = InBag("1059 -> 1059 b:" + state + " s:15 b:1\n"))
        {
            run.Do("click BagUI OnExpand");
            run.Do("press btn_Yes");
            run.Until(() => run.Screen.Contains(Box(box)), "box " + box);
            Assert.Contains("T_bagNum: 10", run.Screen);
            Assert.Equal(10, StaticData.bag_capacity);
        }
    }
}
