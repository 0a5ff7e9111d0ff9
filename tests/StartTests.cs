using System;
using DalreTro.StandIn;
using Xunit;

[Collection("game")]
public class StartTests
{
    [Fact]
    public void NewGuestReachesTheMainScreenWithTheServersPlayer()
    {
        using var game = new Game();
        game.SignInAsGuest();
        Assert.Contains("Guest_", game.Screen);
        // "50K" is the new guest's 50000 chips as the main screen shows them.
        Assert.Contains("50K", game.Screen);
        Assert.Contains("Level 1", game.Screen);
    }

    [Fact]
    public void FacebookSignInShowsTheFacebookName()
    {
        using var game = new Game();
        Assert.True(game.Shows("[SignupScreen]"));
        game.Do("tap SignupScreen handleFBLogin");
        Assert.True(game.Shows("[MainScreen]"), game.Screen);
        Assert.Contains("Alex", game.Screen);
    }

    [Fact]
    public void RefusedSignInOnTheGameServerShowsMaintenance()
    {
        using var game = new Game();
        game.SignInAsGuest();
        // The game server refuses a sign-in, as the game client hands its answer on.
        var client = game.Get("com.zalrenix.server.client.GameClient", "Instance");
        var onResponse = (Delegate)client.GetType().GetField("onResponse").GetValue(client);
        // Calls the client's onResponse delegate directly with the auth method type, result code 4
        // and an empty JSON body, as an answer from the server would arrive.
        onResponse.DynamicInvoke(game.Get("com.zalrenix.server.client.Constatns", "METHOD_TYPE_AUTH"), (byte)4, "{}");
        Assert.True(game.Shows("[ServerMaintenece]"), game.Screen);
    }

    [Fact]
    public void SecondStartSkipsSignUpUnlessFactoryReset()
    {
        string data, device = Guid.NewGuid().ToString("N");
        using (var first = new Game(device: device)) { first.SignInAsGuest(); data = first.Data; }
        using (var second = new Game(data, device))
        {
            Assert.True(second.Shows("[MainScreen]"), second.Screen);
            Assert.DoesNotContain("[SignupScreen]", second.Screen);
        }
        // build runs before the scene is built, so factoryReset is already set when the start
        // reads it.
        using var reset = new Game(data, device, build: g => g.Setting("CasinoData", "factoryReset", true));
        Assert.True(reset.Shows("[SignupScreen]"), reset.Screen);
    }

    [Fact]
    public void NoInternetAlertsThenGoesOnOnceTheCheckAnswers()
    {
        // Online(false) points the internet check at port 1, where nothing answers.
        using var game = new Game(build: g => g.Online(false));
        Assert.True(game.Shows("No Internet Connection"), game.Screen);
        Assert.True(game.Shows("YOUR INTERNET IS NOT WORKING"), game.Screen);
        // Pointing the check back before Try Again lets the retried check succeed.
        game.Online(true);
        game.Do("tap AlertDialog OnClickTryAgain");
        Assert.True(game.Shows("[SignupScreen]"), game.Screen);
    }

    [Fact]
    public void LogOutReturnsToSignInAndANewPlayerGetsItsOwnOutfit()
    {
        using var game = new Game();
        game.SignInAsGuest();
        game.Do("tap MainScreen OnClickSettings");
        game.Do("tap SettingsManager OnClickLogout");
        // A new device id makes the next guest sign-in a new player rather than the one just
        // logged out.
        Environment.SetEnvironmentVariable("DALRETRO_DEVICE_ID", Guid.NewGuid().ToString("N"));
        var seen = ProgressionTests.Responses(game);
        game.SignInAsGuest();
        Assert.Contains("set_user_data", seen);
    }

    [Fact]
    public void ResumesAtTheTableThePlayerSatAt()
    {
        string data, device = Guid.NewGuid().ToString("N");
        // The first run ends while seated at a table; the second start with the same data must
        // open that table, not the main screen.
        using (var first = new Game(device: device)) { first.JoinTable(); data = first.Data; }
        using var second = new Game(data, device);
        Assert.True(second.Shows("[HudManager]"), second.Screen);
        Assert.DoesNotContain("[MainScreen]", second.Screen);
    }

    [Fact]
    public void EscapeOpensTheExitDialogAndYesQuits()
    {
        using var game = new Game();
        game.SignInAsGuest();
        Assert.Contains("[ExitDialog]", game.Do("key escape"));
        game.Do("tap ExitDialog OnClickYes");
        Assert.True((bool)game.Get("UnityEngine.Application", "quitCalled"));
    }

    [Fact]
    public void MaintenanceDialogWhenTheGameServerIsDown()
    {
        StandInServers.Stop();
        // Restarted with 0 in place of the game server port, so the sign-in cannot reach a game
        // server; finally restores the usual three ports for the other tests.
        StandInServers.Start(Game.port, Game.port + 1, 0);
        try
        {
            using var game = new Game();
            Assert.True(game.Shows("[SignupScreen]"), game.Screen);
            game.Do("tap SignupScreen handleGuestSignIn");
            game.Do("tap SignupScreen handleMaleSelection");
            Assert.True(game.Shows("[ServerMaintenece]"), game.Screen);
        }
        finally
        {
            StandInServers.Stop();
            StandInServers.Start(Game.port, Game.port + 1, Game.port + 2);
        }
    }
}
