using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Music and cues by library and name, pooled players, stop all. Every cue clip is 0.1 s long.
/// </summary>
public class SoundTests : World
{
    [Fact]
    public void CuesPlayOnPooledPlayersThatReturnThemselvesWhenTheirClipEnds()
    {
        Game.Start();
        SoundManager sound = SoundManager.Instance;
        sound.playMusic( "game", "arena2" );
        Assert.Equal( "arena2", sound.mAudioSourceMusic.clip.name );
        Assert.True( sound.mAudioSourceMusic.isPlaying );

        SFX cue = sound.playCue( "game", "wallHit" );
        Assert.Equal( "SFX-wallHit", cue.name );
        Assert.True( cue.mAudioSource.isPlaying );
        Assert.Contains( cue, sound.mActiveSFX );
        run( "wait 0.2" );
        Assert.False( cue.gameObject.activeSelf );
        Assert.Same( sound.transform, cue.transform.parent );   // parked under the manager, which outlives scenes
        Assert.DoesNotContain( cue, sound.mActiveSFX );
        Assert.Contains( cue, sound.mSFX2DCache );

        Assert.Same( cue, sound.playCue( "menu", "MenuSelect" ) );
        Assert.True( cue.gameObject.activeSelf );
        Assert.Null( cue.transform.parent );

        SFX cue3D = sound.playCueAtPosition( "game", "life_up", new Vector3( 1, 2, 3 ) );
        Assert.NotSame( cue, cue3D );
        Assert.Equal( new Vector3( 1, 2, 3 ), cue3D.transform.position );
        run( "wait 0.2" );
        Assert.Contains( cue3D, sound.mSFX3DCache );
        Assert.DoesNotContain( cue3D, sound.mSFX2DCache );
    }

    [Fact]
    public void StopAllSilencesTheMusicAndEveryCueAndTellsTheirOwners()
    {
        Game.Start();
        SoundManager sound = SoundManager.Instance;
        sound.playMusic( "menu", "Main_Menu" );
        int killed = 0;
        sound.playCue( "game", "timer_tick" ).onKill( s => ++killed );
        sound.playCueAtPosition( "game", "timer_ring", Vector3.zero ).onKill( s => ++killed );

        sound.stopAll();
        Assert.False( sound.mAudioSourceMusic.isPlaying );
        Assert.Empty( sound.mActiveSFX );
        Assert.Equal( 2, killed );
        run( "wait 0.2" );   // their clips' ends give nothing back twice
        Assert.Single( sound.mSFX2DCache );
        Assert.Single( sound.mSFX3DCache );
        Assert.Equal( 2, killed );
        sound.playCue( "game", "wallHit" );   // a reused player without a callback of its own
        run( "wait 0.2" );
        Assert.Equal( 2, killed );
    }

    [Fact]
    public void APlayerCaughtByASceneChangeLeavesTheActiveList()
    {
        Game.Start();
        SFX cue = SoundManager.Instance.playCue( "game", "wallHit" );
        StaticGameData.sCurrentLevel = 7;
        SceneManager.LoadScene( "level8" );
        Engine.Step();
        Assert.True( cue == null );   // destroyed with the old scene
        Assert.Empty( SoundManager.Instance.mActiveSFX );
        run( "wait 0.1" );   // the level's start stops all sound: nothing dead is left to kill
        Assert.Equal( "arena2", SoundManager.Instance.mAudioSourceMusic.clip.name );   // a casino level's music
    }
}
