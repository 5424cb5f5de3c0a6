using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// The game's audio: its playlists and the master mixer. Must sit in a Resources folder under the
/// name "AudioAssetData".
/// </summary>
public class AudioAssetData : ScriptableObject
{
    public List<AudioPlaylist> mAudioPlayList = new List<AudioPlaylist>();
    public AudioMixer mMasterMixer;

    private static AudioAssetData sInstance = null;

    public static AudioAssetData Instance
    {
        get
        {
            if( sInstance == null )
            {
                string objName = "AudioAssetData";
                sInstance = Resources.Load<AudioAssetData>( objName );
                if( sInstance == null )
                {
                    Debug.Log( objName + " is missing! If you have moved it, please put it back!" );
                    return null;
                }
            }
            return sInstance;
        }
    }
}

/// <summary>
/// A named set of clips, looked up by clip name once init has run.
/// </summary>
[Serializable]
public class AudioPlaylist
{
    public string mName;
    public AudioClip[] mClips;

    private Dictionary<string, AudioClip> mClipsByName;

    public void init()
    {
        mClipsByName = new Dictionary<string, AudioClip>();
        foreach( AudioClip clip in mClips )
            mClipsByName[ clip.name ] = clip;
    }

    /// <summary>
    /// Returns null for a name the playlist does not hold.
    /// </summary>
    public AudioClip getClip( string name )
    {
        AudioClip clip;
        mClipsByName.TryGetValue( name, out clip );
        return clip;
    }
}
