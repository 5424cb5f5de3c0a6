using Xunit;

public class StartTests : World
{
    [Fact]
    public void MainMenuComesUpWithItsMusic()
    {
        Game.Start();
        run( "wait 10" );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
        UnityEngine.AudioSource music = SoundManager.Instance.mAudioSourceMusic;
        Assert.Equal( "Main_Menu", music.clip.name );
        Assert.True( music.isPlaying );
        // The silent sign-in of a first start fails here, so the sign-in page signs in.
        Assert.True( SELDELOR.Social.SocialManager.Instance.IsLoggedIn );
    }
}
