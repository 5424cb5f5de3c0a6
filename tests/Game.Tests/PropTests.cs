using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Walls, rotators, missile launchers and fatal hits.
/// </summary>
public class PropTests : LevelWorld
{
    static int smoke { get { return find<ParticleSystem>( "Smoke" ).particleCount; } }

    [Fact]
    public void AWallBouncesTheSlinkyBackWithSmokeAndASound()
    {
        play( 1 );
        run( "tap -10 0.5" );
        int puffs = smoke;
        HashSet<string> heard = listen( 0.4f );
        Assert.True( slinky.rigidBody.velocity.x > 1 );   // sent back, not just stopped
        Assert.Equal( puffs + 5, smoke );
        Assert.Contains( "wallHit", heard );
    }

    [Fact]
    public void RotatorsSpinAndRetryTurnsThemBack()
    {
        play( 1 );
        Rigidbody2D rotator = find<Rigidbody2D>( "Rotator" );
        float angle = rotator.rotation;
        run( "wait 2" );
        Assert.Equal( angle + 90, rotator.rotation, 0 );   // 45 degrees a second

        run( "key Escape", "wait 0.5", "click RetryButton", "wait 1" );
        Assert.InRange( rotator.rotation, 0, 45 );   // from the start again, no longer at 360 and more
    }

    [Fact]
    public void ALauncherFiresEveryFiveSecondsWhileTheSlinkyIsOut()
    {
        play( 1 );
        run( "wait 5" );
        int missiles() { return Engine.SceneObjects.Count( go => go.name == "Missile(Clone)" ); }
        Assert.Equal( 0, missiles() );

        run( "tap 10 5", "wait 0.2", "hold 0 0", "wait 10.5" );   // kept aloft on the grab point, out of the missiles' way
        Assert.Equal( 3, missiles() );   // at once, then 5 s and 10 s later
        Assert.Equal( 15, smoke );       // a puff at the barrel each time
        Assert.True( GameStats.Instance.IsPerfectLife );
    }

    [Fact]
    public void AFatalHitCostsALifeLeavesAFadingGhostAndBlinksTwoSeconds()
    {
        play( 1, () => find<GameStats>( "GameStats" ).mDefaultLife = 4 );
        run( "tap 0.3 20", "wait 0.6" );   // up into the missile coming down
        Assert.Equal( 3, GameStats.Instance.Life );
        Assert.False( GameStats.Instance.IsPerfectLife );
        GameObject ghost = find( "SlinkyGhost(Clone)" );
        tk2dSprite ghostSprite = ghost.GetComponentInChildren<tk2dSprite>();
        Assert.Equal( 0.705f, ghostSprite.color.a, 3 );
        Assert.True( ghost.transform.position.y < slinky.transform.position.y );   // left where the hit was

        tk2dSprite body = slinky.GetComponentInChildren<tk2dSprite>();
        var alphas = new HashSet<float>();
        for( int i = 0; i < 30; ++i )
        {
            Engine.Step();
            alphas.Add( body.color.a );
        }
        Assert.Equal( new HashSet<float> { 1f, 0.196f }, alphas );

        slinky.doFatalHit();   // a further hit inside the two seconds
        Assert.Equal( 3, GameStats.Instance.Life );

        run( "wait 1.6" );
        Assert.True( ghostSprite.color.a < 0.05f );
        Assert.Equal( 1f, body.color.a );
        slinky.doFatalHit();
        Assert.Equal( 2, GameStats.Instance.Life );
        Assert.True( ghost.activeSelf );
        Assert.Equal( 0.705f, ghostSprite.color.a, 3 );   // the same ghost, shown again
        run( "wait 3" );
        Assert.False( ghost.activeSelf );
        Assert.False( slinky.gameObject.activeSelf );   // fell into the pit while it blinked
        Assert.Equal( 0.196f, body.color.a );
        run( "tap 3 8" );
        Assert.Equal( 1f, body.color.a );   // the cannon fires it unfaded
    }
}
