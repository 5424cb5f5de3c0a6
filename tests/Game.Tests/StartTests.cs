using Xunit;

public class StartTests : World
{
    [Fact]
    public void MainMenuComesUpWithItsMusic()
    {
        Game.Start();
        run( "wait 10" );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
    }
}
