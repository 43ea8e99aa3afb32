using Xunit;

public class SmokeTests
{
    [Fact]
    public void Mission1StartsManagement()
    {
        var game = new TestGame().StartMission1();
        Assert.Equal(EGameState.Management, GameManager.GameState);
        Assert.Contains("Scene: GameScene", game.Show());
    }
}
