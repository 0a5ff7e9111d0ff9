using Xunit;

[Collection("game")]
public class StartTests
{
    [Fact]
    public void NewGuestReachesTheMainScreenWithTheServersPlayer()
    {
        using var game = new Game();
        Assert.True(game.Shows("[SignupScreen]"));
        game.Do("tap SignupScreen handleGuestSignIn");
        game.Do("tap SignupScreen handleMaleSelection");
        Assert.True(game.Shows("[MainScreen]"), game.Screen);
        Assert.Contains("Guest_", game.Screen);
        Assert.Contains("50K", game.Screen);
    }
}
