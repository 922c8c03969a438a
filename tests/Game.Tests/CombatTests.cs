using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

/// <summary>
/// D.31-33: attack and damage, skills, cards and weapons in a match. The server's answers that
/// depend on what the client sent (skill casts and their effects, the card or weapon granted) are
/// sent from the test with Server.Send, as the server would broadcast them.
/// </summary>
public class CombatTests
{
    const long Me = 10001, RedGid = 20001, BlueGid = 20002, GreenGid = 20003;

    /// <summary>1007 for a player at (x, 20) facing dir, of group, with weapon (1001 bow ... 5001 grenade).</summary>
    static string Player(long gid, string name, float dir, float x, int group, int weapon, int hp = 400)
    {
        return FormattableString.Invariant($"1007 l:{gid} b:0 str:{name} f:{dir} f:{x} f:20 s:{hp} s:400 i:0 b:1 b:0 b:{group}")
            + $" f:2 f:2 f:2 f:2 i:{weapon} b:1 i:5 i:13 i:21 i:5 i:13 i:21 i:29 i:0 i:0 i:0";
    }

    /// <summary>The room entered (1006) brings these players (and whatever else is listed).</summary>
    static string Room(params string[] replies)
    {
        return "1006 -> " + string.Join(" | ", replies) + "\n1029 -> 1029 b:0 s:150\n";
    }

    /// <summary>
    /// D.31's server: the attack (1030 [s angle]) comes back as the own player's (the client aims at
    /// angle 0, +x); the reported hit (1035) comes back as Red hit for 32, then Red's status (1031).
    /// </summary>
    const string Echo = "1030 -> 1030 l:10001 s:0\n1035 -> 1035 l:20001 s:32 l:10001 | 1031 l:20001 s:268 b:2\n";

    /// <summary>The own player (group 1) with the weapon at (20, 20) and Red (group 0) at (x, 20), in mode 0.</summary>
    static GameRun Duel(int weapon, float redX)
    {
        GameRun run = BattleTests.InBattle(10000, Room(Player(Me, "Hero", 90, 20, 1, weapon), Player(RedGid, "Red", 90, redX, 0, 2001, 300)) + Echo);
        run.Until(() => Npc(RedGid) != null, "the players");
        return run;
    }

    static GameObject Npc(long gid)
    {
        return GameManager.GetInstance().allNpc.TryGetValue(gid, out GameObject go) ? go : null;
    }

    /// <summary>The n-th message with this id that the server stand-in received, once it has.</summary>
    static byte[] Sent(GameRun run, short id, int n)
    {
        run.Until(() => run.Sent(id).Length >= n, "message " + id + " #" + n);
        return run.Sent(id)[n - 1];
    }

    static byte[] Skill(byte state, short skill, long aim = -1)
    {
        byte[] head = new[] { state }.Concat(BitConverter.GetBytes(skill)).ToArray();
        return aim < 0 ? head : head.Concat(BitConverter.GetBytes(aim)).ToArray();
    }

    [Fact]
    public void TheFireStickShootsTheBowAtRedAndTheServersDamageShowsOnRed()
    {
        using (GameRun run = Duel(1001, 26))
        {
            run.Do("touch btn_fire down");
            run.Do("touch btn_fire up");
            run.Until(() => run.Sent(1035).Length == 1, "the hit reported");
            // Aimed at Red, straight along +x: 90 - yaw 90.
            Assert.InRange(BitConverter.ToInt16(Sent(run, 1030, 1), 0), 0, 1);
            byte[] hit = run.Sent(1035)[0];
            Assert.Equal(RedGid, BitConverter.ToInt64(hit, 0));
            Assert.Equal(34, BitConverter.ToInt16(hit, 8));
            Assert.Equal(0, BitConverter.ToInt32(hit, 10));
            run.Until(() => run.Screen.Contains("MainCanvas/Damage(Clone): 32"), "the damage shown");
            NpcValue red = Npc(RedGid).GetComponent<NpcValue>();
            Assert.Equal(268, red.m_RealNowHp);
            Assert.Equal(2, red.m_Level);
            Assert.Equal(268f / red.m_RealMaxHp, red.msgGo.transform.FindChild("Background1/LifeFill1").GetComponent<Image>().fillAmount);
            Assert.Contains("RoleMsgPfb(Clone)/T_level: 2", run.Screen);
        }
    }

    /// <summary>
    /// Each weapon type fires its own shot (arrow, bullet, sword swing, spear thrust, grenade) that
    /// reaches Red where only it reaches, and reports the hit once with that weapon's damage.
    /// </summary>
    [Theory]
    [InlineData(2001, 25, 30)]
    [InlineData(3001, 21.5f, 43)]
    [InlineData(4001, 23, 38)]
    [InlineData(5001, 28, 51)]
    public void EachWeaponTypeHitsWithItsOwnShotOnce(int weapon, float redX, short damage)
    {
        using (GameRun run = Duel(weapon, redX))
        {
            run.Do("touch btn_fire down");
            run.Do("touch btn_fire up");
            run.Until(() => run.Sent(1035).Length == 1, "the hit reported");
            run.Frames(2.5f);
            Assert.Single(run.Sent(1030));
            Assert.Equal(damage, BitConverter.ToInt16(run.Sent(1035).Single(), 8));
        }
    }

    /// <summary>The sword's swing and the spear's thrust hit each of two enemies standing together in reach.</summary>
    [Theory]
    [InlineData(3001, 21.5f)]
    [InlineData(4001, 23)]
    public void ASwingOrThrustHitsEveryEnemyInReach(int weapon, float x)
    {
        string room = Room(Player(Me, "Hero", 90, 20, 1, weapon), Player(RedGid, "Red", 90, x, 0, 2001), Player(BlueGid, "Blue", 90, x, 2, 2001));
        using (GameRun run = BattleTests.InBattle(10000, room + Echo))
        {
            run.Until(() => Npc(BlueGid) != null, "the players");
            run.Do("touch btn_fire down");
            run.Do("touch btn_fire up");
            run.Frames(1);
            Assert.Equal(new[] { RedGid, BlueGid }, run.Sent(1035).Select(m => BitConverter.ToInt64(m, 0)).OrderBy(g => g));
        }
    }

    [Fact]
    public void ThePistolFiresFiveShotsThenReloadsForTwoSeconds()
    {
        using (GameRun run = Duel(2001, 25))
        {
            run.Do("touch btn_fire down");
            // Shots every 0.69 s: the fifth at 2.7 s starts the reload.
            run.Frames(4.2f);
            Assert.Equal(5, run.Sent(1030).Length);
            Assert.InRange(Npc(Me).GetComponent<NpcValue>().reloadBar.fillAmount, 0.6f, 0.9f);
            run.Frames(1.2f);
            run.Do("touch btn_fire up");
            Sent(run, 1030, 6);
        }
    }

    /// <summary>
    /// Mode 2: Red (group 0, double attack) near the own player's enemy aura (9501, attack -5) loses
    /// attack, and a hit (1035) slows Red to half speed for 0.5 s.
    /// </summary>
    [Fact]
    public void AnEnemyAuraLowersRedsAttackAndAHitHalvesRedsSpeed()
    {
        using (GameRun run = BattleTests.InBattle(10003, Room(Player(Me, "Hero", 90, 20, 1, 1001), Player(RedGid, "Red", 90, 23, 0, 2001))))
        {
            run.Until(() => Npc(RedGid) != null, "the players");
            NpcValue red = Npc(RedGid).GetComponent<NpcValue>();
            float attack = red.m_RealAttack, speed = red.m_RealMoveSpeed;
            run.Server.Send("1044 l:10001 b:1 s:9501");
            run.Frames(1);
            Assert.Equal(attack - 10, red.m_RealAttack);
            run.Server.Send("1035 l:20001 s:32 l:10001");
            run.Until(() => red.m_RealMoveSpeed < speed, "the slow");
            Assert.Equal(speed / 2, red.m_RealMoveSpeed, 3);
            run.Frames(0.6f);
            Assert.Equal(speed, red.m_RealMoveSpeed);
        }
    }

    /// <summary>Mode 2, the own player in group 0: hide (skill 1) and unhide (skill 2).</summary>
    [Fact]
    public void HideTurnsTheScreenGreyAndUnhideClearsItAndStartsTheCooldown()
    {
        using (GameRun run = BattleTests.InBattle(10003, Room(Player(Me, "Hero", 90, 20, 0, 1001), Player(BlueGid, "Blue", 0, 26, 1, 3001))))
        {
            run.Until(() => Npc(BlueGid) != null, "the players");
            Grayscale grey = GameObject.Find("Main Camera").GetComponent<Grayscale>();
            run.Do("touch btn_hide down");
            run.Do("touch btn_hide up");
            Assert.Equal(Skill(0, 1), Sent(run, 1050, 1));
            run.Server.Send("1050 b:0 l:10001 s:1 l:0");
            run.Server.Send("1051 l:10001 s:1 f:0 f:0 f:0");
            run.Until(() => grey.enabled, "the grey screen");
            Assert.True(Npc(Me).GetComponent<NpcValue>().isHideState);

            // Hidden, the button unhides.
            run.Frames(1);
            run.Do("touch btn_hide down");
            run.Do("touch btn_hide up");
            Assert.Equal(Skill(0, 2), Sent(run, 1050, 2));
            // The effect comes within the 0.5 s cast.
            run.Server.Send("1050 b:0 l:10001 s:2 l:0");
            run.Server.Send("1051 l:10001 s:2 f:0 f:0 f:0");
            run.Until(() => !grey.enabled, "colour again");
            Assert.False(Npc(Me).GetComponent<NpcValue>().isHideState);

            // 15 s of cooldown, then it hides again.
            run.Frames(1);
            run.Do("touch btn_hide down");
            run.Do("touch btn_hide up");
            run.Frames(14.2f);
            Assert.Equal(2, run.Sent(1050).Length);
            run.Do("touch btn_hide down");
            Assert.Equal(Skill(0, 1), Sent(run, 1050, 3));
        }
    }

    /// <summary>Letting go of hide cancels (UnClick, 1050 state 1) only a cast that the server started and has not ended.</summary>
    [Theory]
    [InlineData("0", true)]
    [InlineData("0 4", false)]
    [InlineData("1", false)]
    public void LettingGoOfHideCancelsOnlyARunningCast(string replies, bool cancels)
    {
        using (GameRun run = BattleTests.InBattle(10003, Room(Player(Me, "Hero", 90, 20, 0, 1001))))
        {
            run.Until(() => Npc(Me) != null, "the own player");
            run.Do("touch btn_hide down");
            Sent(run, 1050, 1);
            foreach (string state in replies.Split(' '))
                run.Server.Send("1050 b:" + state + " l:10001 s:1 l:0");
            run.Frames(0.3f);
            run.Do("touch btn_hide up");
            if (cancels)
                Assert.Equal(Skill(1, 1), Sent(run, 1050, 2));
            run.Frames(0.3f);
            Assert.Equal(cancels ? 2 : 1, run.Sent(1050).Length);
        }
    }

    /// <summary>
    /// Mode 2, the own player in group 1 (the guard): cure (skill 4) a hurt ally beside it, flash
    /// (skill 3), then rescue (skill 5) a fallen ally where the flash lands.
    /// </summary>
    [Fact]
    public void TheGuardCuresAHurtAllyFlashesAndRescuesAFallenOne()
    {
        string room = Room(Player(Me, "Hero", 90, 23.5f, 1, 1001), Player(GreenGid, "Green", 0, 24, 1, 2001, 300), Player(BlueGid, "Blue", 0, 30, 1, 3001));
        using (GameRun run = BattleTests.InBattle(10003, room))
        {
            run.Until(() => Npc(BlueGid) != null, "the players");
            var effects = GameManager.GetInstance().roleEffects;
            // Green, hurt and 0.5 away: the cure button takes the fire stick's place.
            run.Until(() => GameObject.Find("btn_cure").transform.localPosition.x == 511, "cure offered");
            run.Do("touch btn_cure down");
            Assert.Equal(Skill(0, 4, GreenGid), Sent(run, 1050, 1));
            run.Server.Send("1050 b:0 l:10001 s:4 l:20003");
            run.Until(() => effects.ContainsKey(Me) && effects.ContainsKey(GreenGid), "curing and cured");
            run.Server.Send("1050 b:4 l:10001 s:4 l:20003");
            run.Until(() => effects.Count == 0, "the cure over");
            run.Do("touch btn_cure up");
            Assert.Equal(Skill(1, 4, GreenGid), Sent(run, 1050, 2));

            // Flash: granted, the client sends its target point (its own place: the map has no ground to land on).
            run.Do("click ShowOwnMsg OnClickFlash");
            Assert.Equal(Skill(0, 3), Sent(run, 1050, 3));
            run.Server.Send("1050 b:0 l:10001 s:3 l:0");
            byte[] point = Sent(run, 1051, 1);
            Assert.Equal(3, BitConverter.ToInt16(point, 0));
            Assert.Equal(23.5f, BitConverter.ToSingle(point, 2));
            // Blue falls (and is taken to the room at (20, 20)); the server lands the flash beside it.
            run.Server.Send("1031 l:20002 s:0 b:1");
            run.Server.Send("1051 l:10001 s:3 f:20.5 f:1.2 f:20");
            run.Until(() => Npc(Me).transform.position == new Vector3(20.5f, 1.2f, 20), "the flash");
            run.Do("click ShowOwnMsg OnClickFlash");

            run.Until(() => GameObject.Find("btn_rescue").transform.localPosition.x == 511, "rescue offered");
            Assert.Equal(800, GameObject.Find("btn_cure").transform.localPosition.x);
            run.Do("touch btn_rescue down");
            Assert.Equal(Skill(0, 5, BlueGid), Sent(run, 1050, 4));
            run.Server.Send("1050 b:0 l:10001 s:5 l:20002");
            run.Until(() => effects.ContainsKey(Me), "rescuing");
            Assert.Equal(Me, Npc(BlueGid).GetComponent<NpcControl>().rescueGid);
            Image bar = Npc(Me).GetComponent<NpcValue>().msgGo.transform.FindChild("RescueFill").GetComponent<Image>();
            run.Frames(2.1f);
            Assert.Equal(1, bar.fillAmount);
            run.Server.Send("1050 b:4 l:10001 s:5 l:20002");
            run.Until(() => !effects.ContainsKey(Me), "the rescue over");
            // A second rescue fills the bar from empty again.
            run.Server.Send("1050 b:0 l:10001 s:5 l:20002");
            run.Until(() => effects.ContainsKey(Me), "rescuing again");
            Assert.InRange(bar.fillAmount, 0, 0.5f);
        }
    }

    static ChooseSkill Choose
    {
        get { return GameObject.Find("ChooseCanvas").GetComponent<ChooseSkill>(); }
    }

    static int CardSlots
    {
        get { return Enumerable.Range(0, 10).Count(i => GameObject.Find("MainCanvas").transform.FindChild("cardSlot" + i).gameObject.activeSelf); }
    }

    /// <summary>
    /// Mode 0: the own cards listed (1044, none dealt yet) and three offered (1033) come in one go; a
    /// card and a weapon are chosen and granted, and a card is given back.
    /// </summary>
    [Fact]
    public void CardsAndWeaponsAreOfferedChosenAndChanged()
    {
        string room = Room(Player(Me, "Hero", 90, 20, 1, 1001), Player(RedGid, "Red", 90, 25, 0, 2001), "1044 l:10001 b:2 s:9010 s:9013", "1033 s:9001 s:9004 s:9007");
        using (GameRun run = BattleTests.InBattle(10000, room))
        {
            run.Until(() => run.Screen.Contains("cardGo2/T_name: Vitality I"), "three cards offered");
            Assert.Contains("cardGo1/T_name: Swift I", run.Screen);
            NpcValue me = Npc(Me).GetComponent<NpcValue>();
            Assert.Equal(new short[] { 9010, 9013 }, me.npcCardList);
            Assert.Equal(2, CardSlots);

            run.Do("click ChooseSkill onClickCard2");
            Assert.Equal(BitConverter.GetBytes((short)9004), Sent(run, 1034, 1));
            run.Server.Send("1034 b:0 s:9004 l:10001");
            run.Until(() => CardSlots == 3, "the card among the player's");
            Assert.False(Choose.cardLayer1.activeSelf);
            Assert.Equal(9004, me.npcCardList.Last());

            run.Server.Send("1041 i:1001 i:2001 i:3001 i:0");
            run.Until(() => Choose.wpnLayer1.activeSelf, "three weapons offered");
            Assert.False(Choose.wpnBg[3].gameObject.activeSelf);
            run.Do("click ChooseSkill onClickWpn2");
            Assert.Equal(BitConverter.GetBytes(2001), Sent(run, 1042, 1));
            run.Server.Send("1042 b:0 i:2001 l:10001");
            run.Until(() => me.m_weaponId == 2001, "the pistol");
            Assert.Equal(2, me.m_weaponType);
            Assert.False(Choose.wpnLayer1.activeSelf);
            // The next offer fills the empty slot.
            run.Server.Send("1041 i:1001 i:2001 i:3001 i:5001");
            run.Until(() => Choose.wpnLayer1.activeSelf, "four weapons offered");
            Assert.True(Choose.wpnBg[3].gameObject.activeSelf);

            run.Do("click ChooseSkill OnChangeCard1");
            Assert.Equal(BitConverter.GetBytes((short)9010), Sent(run, 1047, 1));
            run.Server.Send("1047 b:0 s:9010 l:10001");
            run.Until(() => CardSlots == 2, "the card given back");
            Assert.DoesNotContain((short)9010, me.npcCardList);
        }
    }

    /// <summary>Switching between owned weapons (1042) with defence parts (+3 on 20001, +8 on 20002) swaps their bonuses.</summary>
    [Fact]
    public void AWeaponChangeSwapsThePartBonuses()
    {
        string room = Room(Player(Me, "Hero", 90, 20, 1, 1001), "1055 s:10 s:2 i:20001 i:1001 b:0 b:1 b:1 i:30001 i:20002 i:3001 b:0 b:1 b:1 i:30002",
            "1068 b:3 b:2 i:30001 i:6003 b:0 i:20001 i:30002 i:6008 b:0 i:20002");
        using (GameRun run = BattleTests.InBattle(10000, room))
        {
            run.Until(() => Npc(Me) != null && StaticData.role_partAll.Count == 2, "the own player and parts");
            NpcValue me = Npc(Me).GetComponent<NpcValue>();
            float bare = me.m_defend;
            var defence = new System.Collections.Generic.List<float>();
            foreach (int weapon in new[] { 20001, 20002, 20001, 1001 })
            {
                run.Server.Send("1042 b:0 i:" + weapon + " l:10001");
                run.Until(() => me.m_weaponId == weapon, "weapon " + weapon);
                defence.Add(me.m_defend);
            }
            Assert.True(defence[1] > defence[0] && defence[0] > bare, "the parts' defence");
            Assert.Equal(new[] { defence[0], bare }, new[] { defence[2], defence[3] });
        }
    }

    /// <summary>A refused card leaves the set to choose from; a second set waits until the first is answered.</summary>
    [Fact]
    public void ARefusedCardKeepsTheSetAndTheNextSetWaitsItsTurn()
    {
        string room = Room(Player(Me, "Hero", 90, 20, 1, 1001), "1033 s:9001 s:9004 s:9007", "1033 s:9010 s:9013 s:9101");
        using (GameRun run = BattleTests.InBattle(10000, room))
        {
            run.Until(() => run.Screen.Contains("cardGo0/T_name: Power I"), "the first set");
            run.Do("click ChooseSkill onClickCard1");
            Sent(run, 1034, 1);
            run.Server.Send("1034 b:1 s:9001 l:10001");
            run.Frames(0.3f);
            Assert.Contains("cardGo0/T_name: Power I", run.Screen);
            run.Do("click ChooseSkill onClickCard3");
            Assert.Equal(BitConverter.GetBytes((short)9007), Sent(run, 1034, 2));
            run.Server.Send("1034 b:0 s:9007 l:10001");
            run.Until(() => run.Screen.Contains("cardGo0/T_name: Guard I"), "the second set");
            Assert.True(Choose.cardLayer1.activeSelf);
            Assert.Equal(1, CardSlots);
        }
    }
}
