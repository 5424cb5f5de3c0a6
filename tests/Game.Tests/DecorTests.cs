using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Decor and screen helpers.
/// </summary>
public class DecorTests : LevelWorld
{
    static float angle( string name )
    {
        float z = find( name ).transform.localRotation.eulerAngles.z;
        return z > 180 ? z - 360 : z;
    }

    [Fact]
    public void TheMenuBackdropSwingsScrollsPulsesAndFitsANarrowScreen()
    {
        Game.Start();
        Screen.SetResolution( 1024, 768, true, 60 );   // 4:3, narrower than the 1.67 design ratio
        run( "wait 10" );
        Assert.Equal( "MainMenu", top( "MenuUI" ) );
        Assert.Equal( 0.8f, find( "Logo" ).transform.localScale.x, 2 );
        Assert.Equal( 0.8f, find<tk2dSprite>( "Background" ).scale.x, 2 );
        Assert.Equal( "gpgs_icon", find<tk2dSprite>( "Icon" ).CurrentSprite.name );   // the Android one
        Assert.Equal( "50 fps", text( "FPS" ) );

        // Spotlights swing both ways inside their limits, mirrored; the glows loop.
        var angles = new List<float>();
        var alphas = new List<float>();
        var scales = new List<float>();
        for( int i = 0; i < 500; ++i )
        {
            Engine.Step();
            angles.Add( angle( "SpotlightL" ) );
            Assert.Equal( -angles[i], angle( "SpotlightR" ), 2 );
            alphas.Add( find<tk2dSprite>( "Glow" ).color.a );
            scales.Add( find( "PlayGlow" ).transform.localScale.x );
        }
        Assert.InRange( angles.Min(), -71, -49 );
        Assert.InRange( angles.Max(), 29, 41 );
        foreach( List<float> loop in new[] { alphas, scales } )
        {
            Assert.InRange( loop.Min(), 0, 0.1f );
            Assert.InRange( loop.Max(), 0.9f, 1 );
            Assert.Contains( loop.Skip( 1 ).Zip( loop, ( b, a ) => a - b ), drop => drop > 0.8f );   // starts over
        }

        // Clouds drift right at half a unit a second and jump back by 20 past x = 20.
        Transform clouds = find( "Clouds" ).transform;
        float x = clouds.localPosition.x;
        run( "wait 2" );
        Assert.Equal( x + 1, clouds.localPosition.x, 2 );
        run( "wait 38" );
        Assert.Equal( x, clouds.localPosition.x, 1 );
    }

    [Fact]
    public void InALevelTheTilesCoverTheViewTheGlowFollowsTheArenaAndTheCrowdIsPicked()
    {
        play( 1, () =>
        {
            find<tk2dSprite>( "Arena" ).color = new Color( 1, 1, 1, 0.5f );
            find<RandomSprite>( "Crowd" ).mSpriteNames = new[] { "crowd_c", "crowd_d" };
        }, 0.1f );
        Assert.Contains( find<tk2dSprite>( "Crowd" ).CurrentSprite.name, new[] { "crowd_c", "crowd_d" } );

        // During the pan the tiles keep to a whole-tile grid offset by half the camera's move, and cover the view.
        Transform[] tiles = find( "Parallax" ).GetComponentsInChildren<Transform>().Where( t => t.name.StartsWith( "Tile" ) ).ToArray();
        Camera cam = Camera.main;
        var glow = new List<float>();
        for( int i = 0; i < 100; ++i )
        {
            Engine.Step();
            Vector2 c = camera, half = new Vector2( cam.orthographicSize * cam.pixelWidth / cam.pixelHeight, cam.orthographicSize );
            Vector2 grid = (Vector2)tiles[0].position - c * 0.5f;
            Assert.Equal( Mathf.Round( grid.x ), grid.x, 3 );
            Assert.Equal( Mathf.Round( grid.y ), grid.y, 3 );
            Assert.True( tiles.Min( t => t.position.x ) <= c.x - half.x && tiles.Max( t => t.position.x ) + 1 >= c.x + half.x );
            Assert.True( tiles.Min( t => t.position.y ) <= c.y - half.y && tiles.Max( t => t.position.y ) + 1 >= c.y + half.y );
            glow.Add( find<tk2dSprite>( "ArenaGlow" ).color.a );
        }
        Assert.True( camera.x < 9 );   // it did pan
        Assert.InRange( glow.Max(), 0.45f, 0.5f );   // its own pulse times the arena's half alpha
    }

    [Fact]
    public void ScreenUtilsScaleTheResolutionAndTk2dUtilsConvertInches()
    {
        foreach( FieldInfo f in typeof( ScreenUtils ).GetFields( BindingFlags.Static | BindingFlags.NonPublic ) )
            f.SetValue( null, 0f );   // as at program start
        Game.Start();
        Assert.Equal( 1280, ScreenUtils.GameWidth );   // nothing set up yet: the screen itself

        ScreenUtils.setupBestWidthResolution( 1920 );   // wider than the 1280x720 screen: kept
        Assert.Equal( 1280, Screen.width );
        Assert.Equal( 1080, ScreenUtils.GameHeight );
        Assert.Equal( 1, ScreenUtils.DownScaleRatio );

        ScreenUtils.setupBestHeightResolution( 360 );
        Assert.Equal( 640, Screen.width );
        Assert.Equal( 360, Screen.height );
        Assert.Equal( 720, ScreenUtils.NativeHeight );
        Assert.Equal( 0.5f, ScreenUtils.DownScaleRatio );
        Assert.Equal( 48, ScreenUtils.DPI );   // no DPI reported: 96, scaled to the game height
        Assert.Equal( 0.125f, ScreenUtils.getDPIWidthScaling( 288, 480 ), 4 );   // 48 / (288 * 640 / 480)
        Assert.Equal( 48f / (288f * 360 / 854), ScreenUtils.getDPIHeightScaling( 288, 854 ), 4 );

        tk2dCamera cam = Camera.main.GetComponent<tk2dCamera>();   // 7.2 units high over 360 px, 12.8 wide over 640
        Assert.Equal( 0.96f, cam.inchToWorldSpaceHeight( 1 ), 4 );
        Assert.Equal( 0.96f, cam.inchToWorldSpaceWidth( 1 ), 4 );
        Vector2 size = cam.inchToWorldSpace( new Vector2( 0.5f, 2 ) );
        Assert.Equal( 0.48f, size.x, 4 );
        Assert.Equal( 1.92f, size.y, 4 );
    }
}
