using System;
using Xunit;

/// <summary>A.2 and A.3: choose a server, log in, reach the character screens.</summary>
public class LoginTests
{
    public const string Login = "1 -> 2 b:0 str:acc1 str:127.0.0.1 i:$port\n";
    public const string PlayerMain = "1003 l:10001 str:Hero str:acc1 i:1000 i:50 i:7 b:1 b:1";
    public const string TwoRoles = "1036 b:2 str:Knight b:1 i:5 i:13 i:21 b:3 b:2 b:2 b:1 i:5 i:13 i:21 i:29 i:0 i:0"
        + " str:Archer b:5 i:1 i:9 i:17 b:2 b:3 b:2 b:3 i:1 i:9 i:17 i:25 i:0 i:0";
    public const string Script = Login + "1001 -> 1002 b:0 | " + PlayerMain + " | " + TwoRoles + "\n";
    /// <summary>A first login: 1003 with the tutorial flag 0, so the character choice goes to the tutorial.</summary>
    public const string FirstLogin = Login + "1001 -> 1002 b:0 | 1003 l:10001 str:Hero str:acc1 i:1000 i:50 i:7 b:0 b:1 | " + TwoRoles + "\n";

    /// <summary>A run logged in up to the character choice, as the README's start plays it.</summary>
    public static GameRun LoggedIn(string moreScript = "")
    {
        return LoggedIn(Script + moreScript, "RoleChoose");
    }

    /// <summary>A run logged in with the whole script up to the scene that the login leads to.</summary>
    public static GameRun LoggedIn(string script, string scene)
    {
        var run = new GameRun(script);
        run.ChooseServer();
        run.Do("click LoginUI TouchScreen");
        run.Until(() => UnityEngine.Engine.ActiveScene == scene, scene);
        run.Frames(0.1f);
        return run;
    }

    /// <summary>In the main menu, once what the script sends with the 1038 reply has arrived (ready).</summary>
    public static GameRun InMainMenu(string script, Func<bool> ready = null)
    {
        return Started(Script + script, "MainScene", ready);
    }

    /// <summary>Logged in with the whole script and the chosen character started, in the scene it leads to once ready.</summary>
    public static GameRun Started(string script, string scene, Func<bool> ready = null)
    {
        GameRun run = LoggedIn(script, "RoleChoose");
        run.Do("click RoleChoose onStartGame");
        run.Until(() => UnityEngine.Engine.ActiveScene == scene && (ready == null || ready()), scene);
        run.Frames(0.1f);
        return run;
    }

    [Fact]
    public void LoginReachesTheCharacterChoiceWithTheServersCharacters()
    {
        using (GameRun run = LoggedIn())
        {
            Assert.Equal("203.0.113.10", StaticData.ServerIP);
            Assert.Equal("YW", MsgReader.Strings(run.Sent(1)[0])[1]);
            Assert.Equal("acc1", MsgReader.Strings(run.Sent(1001)[0])[0]);
            Assert.Equal(2, StaticData.roles_num);
            Assert.Equal(new[] { "Knight", "Archer" }, new[] { StaticData.roles_name[0], StaticData.roles_name[1] });
            Assert.Equal(10001, StaticData.PlayerGid);
            Assert.Contains("nameText: Archer", run.Screen);
        }
    }

    [Theory]
    [InlineData(1, 106)]
    [InlineData(2, 105)]
    [InlineData(3, 108)]
    public void ARefusedLoginShowsItsBox(byte state, int box)
    {
        using (var run = new GameRun("1 -> 2 b:" + state + " str:acc1 str:127.0.0.1 i:$port\n"))
        {
            run.ChooseServer();
            run.Do("click LoginUI TouchScreen");
            string context = XmlHelper.GetInstance().ReadFile("DataTable_System_Msg")["card_" + box]["context"];
            run.Until(() => run.Screen.Contains(context), "box " + box);
            Assert.Empty(run.Sent(1001));
        }
    }
}
