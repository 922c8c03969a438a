using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

/// <summary>B.10 and B.11: create a character, choose one and enter the game.</summary>
public class CharacterTests
{
    /// <summary>Logged in with no characters: the game opens RoleSet.</summary>
    const string NoRoles = LoginTests.Login + "1001 -> 1002 b:0 | " + LoginTests.PlayerMain + " | 1036 b:0\n";
    /// <summary>The server accepts the new character and sends the list with it.</summary>
    const string Created = "1037 -> 1037 b:0 | 1036 b:1 str:Neo b:1 i:5 i:15 i:23 b:2 b:4 b:1 b:3 i:6 i:14 i:22 i:30 i:0 i:0\n";

    /// <summary>
    /// Prefixes NoRoles so the login's empty character list (1036 b:0) lands in RoleSet; moreScript
    /// supplies the answer to the 1037 that SaveRole sends.
    /// </summary>
    static GameRun InRoleSet(string moreScript)
    {
        return LoginTests.LoggedIn(NoRoles + moreScript, "RoleSet");
    }

    [Fact]
    public void CreatingACharacterSendsTheChosenLooksAndShowsTheNewCharacter()
    {
        using (GameRun run = InRoleSet(Created))
        {
            // The looks are picked before the name is typed and saved, because SaveRole sends
            // whatever is selected at that moment.
            foreach (string click in new[] { "OnMale", "OnRoleChoose 1002", "OnAdd5", "OnCut6", "OnAdd7", "onChoose2" })
                run.Do("click RoleSet " + click);
            // The chosen eye shows as a cloned model before anything is sent, so this checks the
            // preview rather than the server's answer.
            Assert.Contains(Engine.Live, o => o.name == "male_eye_003(Clone)");
            run.Do("type nameInput Neo");
            run.Do("click RoleSet SaveRole");
            // Only an accepted reply (state 0) followed by the one-character list moves the game
            // on to RoleChoose.
            run.Until(() => Engine.ActiveScene == "RoleChoose", "RoleChoose");
            run.Frames(0.1f);

            // name, preset 1002 as 1, eyebrow card_5, eye card_15, mouth card_23, traits of profile 2
            var expected = new List<byte> { 3, 0 };
            // The leading 3, 0 equals the three UTF-8 bytes of "Neo" read as a little-endian
            // 16-bit value.
            expected.AddRange(Encoding.UTF8.GetBytes("Neo"));
            expected.Add(1);
            // Each part is a 4-byte int, so 5 adds 5, 0, 0, 0; in all the message is 2 + 3 + 1 +
            // 12 + 4 = 22 bytes.
            foreach (int part in new[] { 5, 15, 23 }) expected.AddRange(BitConverter.GetBytes(part));
            expected.AddRange(new byte[] { 2, 4, 1, 3 });
            Assert.Equal(expected.ToArray(), run.Sent(1037).Single());
            Assert.Contains("nameText: Neo", run.Screen);
        }
    }

    [Theory]
    [InlineData("", 0, 112)]
    [InlineData("Neo", 1, (int)system.MsgId.NickNameHave)]
    [InlineData("Neo", 3, (int)system.MsgId.MaxRole)]
    public void ARefusedCharacterShowsItsBoxAndStaysInRoleSet(string name, byte state, int box)
    {
        using (GameRun run = InRoleSet("1037 -> 1037 b:" + state + "\n"))
        {
            if (name != "") run.Do("type nameInput " + name);
            run.Do("click RoleSet SaveRole");
            run.Until(() => run.Screen.Contains(Box(box)), "box " + box);
            // An empty name is refused by the client before any 1037 leaves (box 112); a typed
            // name is sent once and refused by the server's state.
            Assert.Equal(name == "" ? 0 : 1, run.Sent(1037).Length);
            Assert.Equal("RoleSet", Engine.ActiveScene);
        }
    }

    [Theory]
    [InlineData(1, "MainScene")]
    [InlineData(0, "Guidance")]
    public void ChoosingACharacterAndStartingEntersTheGame(byte guide, string destination)
    {
        // The login script decides the destination: LoginTests.Script leads to MainScene and
        // FirstLogin to Guidance, both through LoadingScene.
        string script = (guide == 1 ? LoginTests.Script : LoginTests.FirstLogin) + "1038 -> 1038 b:1 b:0\n";
        using (GameRun run = LoginTests.LoggedIn(script, "RoleChoose"))
        {
            run.Do("click RoleChoose onChoose1");
            Assert.Contains("nameText: Knight", run.Screen);
            // Knight's traits 3, 2, 2, 1 light the first n of each block of four pips.
            GameObject[] pips = Engine.Live.First(o => o.name == "MainCanvas").GetComponent<RoleChoose>().setGo;
            // Each block of four pips lights as many as the trait's value, so 3 gives "1110" and 1
            // gives "1000".
            Assert.Equal("1110" + "1100" + "1100" + "1000", string.Concat(pips.Select(p => p.activeSelf ? "1" : "0")));

            run.Do("click RoleChoose onStartGame");
            run.Until(() => Engine.ActiveScene == "LoadingScene", "LoadingScene");
            Assert.Equal(new byte[] { 1 }, run.Sent(1038).Single());
            Assert.Equal(destination, StaticData.loadSceneName);
        }
    }

    [Fact]
    public void AnEmptySlotOpensCharacterCreationAndLaterSlotsAreLocked()
    {
        using (GameRun run = LoginTests.LoggedIn())
        {
            Button[] slots = Engine.Live.First(o => o.name == "MainCanvas").GetComponent<RoleChoose>().btn_role;
            // With the default login, slots one to three take clicks and the fourth is locked.
            Assert.Equal(new[] { true, true, true, false }, slots.Select(b => b.interactable).ToArray());
            run.Do("click RoleChoose onChoose3");
            run.Until(() => Engine.ActiveScene == "RoleSet", "RoleSet");
            // Choosing the empty third slot opens creation without asking the server to enter the
            // game.
            Assert.Empty(run.Sent(1038));
        }
    }

    [Fact]
    public void WithNoCharactersTheFirstSlotOpensCharacterCreation()
    {
        // An empty script gives a login with no characters, so even the first slot leads to
        // creation.
        using (var run = new GameRun("", "RoleChoose"))
        {
            run.Do("click RoleChoose onChoose1");
            run.Until(() => Engine.ActiveScene == "RoleSet", "RoleSet");
        }
    }
}
