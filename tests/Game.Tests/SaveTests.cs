/*
 * Checks how progress survives simulated program runs. nextRun saves PlayerPrefs, restarts and
 * reopens the menu, so the later half of each test sees only what was persisted. The tests cover
 * the enciphered .dat file, a comma-decimal culture, a deleted GameStats preference and a
 * corrupted byte. They also cover a custom ISave section, which SaveFile writes only after a
 * change.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using SELDELOR.Save;
using UnityEngine;
using Xunit;

public class SaveTests : World
{
    /// <summary>
    /// Single throws unless the save directory holds exactly one .dat file, so every test reading
    /// this assumes exactly one.
    /// </summary>
    string savedFile { get { return Directory.GetFiles( mSaveDir, "*.dat" ).Single(); } }

    /// <summary>
    /// Like Unity, the program writes PlayerPrefs when it ends; then it starts again.
    /// </summary>
    void nextRun()
    {
        // Saving first keeps what this run put in PlayerPrefs for the restarted run to read.
        PlayerPrefs.Save();
        restart();
        menu();
    }

    [Fact]
    public void FirstRunSavesDefaultProgressEncryptedAndTheNextRunLoadsIt()
    {
        menu();
        run( "click PlayButton", "wait 1" );
        ProgressTracker p = ProgressTracker.Instance;
        Assert.Equal( 15, p.StoryInfo.Count );
        // Range(0, 15).Select(i => i > 0) gives false followed by fourteen trues, so only the
        // first level starts unlocked.
        Assert.Equal( Enumerable.Range( 0, 15 ).Select( i => i > 0 ), p.StoryInfo.Select( l => l.Locked ) );
        Assert.Equal( "xml/maps/map15", p.StoryInfo[14].File );
        byte[] data = File.ReadAllBytes( savedFile );
        // The cipher is checked only indirectly: the file must be a whole number of 8-byte blocks
        // and must not contain the section name as readable text.
        Assert.Equal( 0, data.Length % 8 );
        Assert.DoesNotContain( "StoryMode", System.Text.Encoding.Latin1.GetString( data ) );

        p.StoryInfo[3].Locked = false;
        p.AccelerometerCalibration = new Vector3( 0.5f, 0, -0.75f );
        DateTime firstRun = p.FirstRunTime;
        // Kept so the finally block can restore it; other tests would otherwise run under de-DE.
        CultureInfo culture = CultureInfo.CurrentCulture;
        try
        {
            CultureInfo.CurrentCulture = new CultureInfo( "de-DE" );   // a device whose decimal separator is a comma
            // Both this save and the next run's load happen under de-DE, so 0.5 and -0.75 must
            // survive a comma decimal separator.
            p.Save();
            nextRun();
        }
        finally { CultureInfo.CurrentCulture = culture; }
        run( "click PlayButton", "wait 1" );
        Assert.False( find<LevelItemUI>( "Stage4" ).mIsLocked );
        Assert.Equal( firstRun, ProgressTracker.Instance.FirstRunTime );
        Assert.Equal( new Vector3( 0.5f, 0, -0.75f ), ProgressTracker.Instance.AccelerometerCalibration );
    }

    [Fact]
    public void LosingTheKeyStartsAfresh()
    {
        ProgressTracker.Instance.StoryInfo[3].Locked = false;
        ProgressTracker.Instance.Save();
        PlayerPrefs.DeleteKey( "GameStats" );
        nextRun();
        Assert.True( ProgressTracker.Instance.StoryInfo[3].Locked );
        // Two files mean the old file was left in place and a fresh one was written beside it.
        Assert.Equal( 2, Directory.GetFiles( mSaveDir, "*.dat" ).Length );
    }

    [Fact]
    public void AGarbledFileIsNotRecovered()
    {
        ProgressTracker.Instance.Save();
        byte[] data = File.ReadAllBytes( savedFile );
        data[3] ^= 0x55;
        File.WriteAllBytes( savedFile, data );
        nextRun();
        // The deciphered text is no JSON, so the secured store stays empty and the tracker cannot be built.
        Assert.Throws<NullReferenceException>( () => ProgressTracker.Instance );
    }

    /// <summary>
    /// A save section as the game's sections are made.
    /// </summary>
    class Section : ISave
    {
        /// <summary>
        /// Counts onReset calls. 1 after construction means no stored data was found; 0 after a
        /// restart means stored data was loaded.
        /// </summary>
        public int mResets;
        protected override string SAVE_KEY { get { return "Section"; } }
        protected override void onReset() { ++mResets; }
        public Hashtable table { get { return mHashtable; } }
        public void store() { save(); }
    }

    [Fact]
    public void SaveFileWritesWhenDirtyAndSectionsComeBack()
    {
        Section s = new Section();
        Assert.Equal( 1, s.mResets );
        SaveFile.save();
        // Nothing has changed yet, so SaveFile.save writes no PlayerPrefs entry.
        Assert.False( PlayerPrefs.HasKey( "Carneyvale" ) );
        s.table["coins"] = 3;
        s.store();
        SaveFile.save();
        Assert.True( PlayerPrefs.HasKey( "Carneyvale" ) );

        restart();
        s = new Section();
        Assert.Equal( 0, s.mResets );
        // Convert.ToInt32 accepts whatever numeric type the loaded table holds.
        Assert.Equal( 3, Convert.ToInt32( s.table["coins"] ) );

        SaveFile.Instance.reset();
        Assert.False( s.table.ContainsKey( "coins" ) );   // a section alive at the reset has no old data to write back
        restart();
        Assert.Equal( 1, new Section().mResets );
    }
}
