using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void StartLoadsTheMenuScene()
    {
        game.Start();
        Assert.StartsWith("scene main_menu", game.Look());
    }
}
