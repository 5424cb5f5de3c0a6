/*
 * Keeps one persistent audio manager that maps playlists by name, plays music on a single source
 * and lends pooled SFX players for cues. Each cue takes a player from the 2D or 3D stack, or
 * builds one from a prefab, starts it and records it in mActiveSFX. When the player's kill runs,
 * returnSFX deactivates it, parents it here and pushes it onto the stack that matches mIs3D.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager:MonoBehaviour
{
	public AudioSource mAudioSourceMusic;
	private Dictionary<string, AudioPlaylist > mAudioPlayList;
	public Stack<SFX> mSFX2DCache = new Stack<SFX>();
	public Stack<SFX> mSFX3DCache = new Stack<SFX>();
	public List<SFX> mActiveSFX = new List<SFX>();
	public GameObject mSFX2DPrefab;
	public GameObject mSFX3DPrefab;
	public static SoundManager Instance{get;private set;}
	void OnEnable()
	{
		// A second enabled copy destroys its own object at once, so only the first instance and
		// its playlists remain.
		if (Instance != null)
		{
			DestroyImmediate(gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
	

		mAudioPlayList = new Dictionary<string, AudioPlaylist>();
		foreach (var item in AudioAssetData.Instance.mAudioPlayList) 
		{
			// Add throws on a duplicate playlist name, and the later lookups use the indexer,
			// which throws for an unknown library.
			mAudioPlayList.Add(item.mName , item);
			item.init();
		}
	}

	public void playMusic(string lib, string name)
	{
		var clip = mAudioPlayList[lib].getClip(name);
		mAudioSourceMusic.clip = clip;
		mAudioSourceMusic.Play ();
	}
	
	public void stopMusic()
	{
		mAudioSourceMusic.Stop();
	}
	
	public void stopAll()
	{
		stopMusic();
		//stop all sfx
		while(mActiveSFX.Count > 0)
		{
			mActiveSFX[mActiveSFX.Count-1].kill();
			
		}
	}

	public SFX playCue(string lib, string name)
	{
		var clip = mAudioPlayList[lib].getClip(name);
		var sfx = getSFX2D();
		sfx.playOneShot(clip, 1);
		sfx.name ="SFX-" + name;
		mActiveSFX.Add(sfx);
		return sfx;

	}

	public SFX playCue(string lib, string name, Vector3 pos)
	{
		return playCueAtPosition(lib,name, pos);
	}

	
	public SFX playCueAtPosition(string lib, string name, Vector3 pos)
	{
		var clip = mAudioPlayList[lib].getClip(name);
		var sfx = getSFX3D();
		sfx.transform.position = pos;
		sfx.playOneShot(clip, 1);
		sfx.name ="SFX-" + name;
		mActiveSFX.Add(sfx);

		return sfx;
	}
	public void setMusicVolume(float volume)
	{
		// Lerp clamps volume to 0..1, so 0 gives -80, 0.5 gives -40, and 1 or more gives 0.
		float vol = Mathf.Lerp(-80, 0, volume); 

		AudioAssetData.Instance.mMasterMixer.SetFloat("Music",vol);
	}
	public void setEffectVolume(float volume)
	{
		float vol = Mathf.Lerp(-80, 0, volume); 
		AudioAssetData.Instance.mMasterMixer.SetFloat("Effects",vol);
	}
	public void returnSFX(SFX sfx)
	{
		sfx.gameObject.SetActive(false);
		sfx.transform.parent = transform;
		mActiveSFX.FastRemove(sfx);
		if (sfx.mIs3D)
			mSFX3DCache.Push(sfx);
		else
			mSFX2DCache.Push(sfx);


	}

	public SFX getSFX2D()
	{
		SFX source;

		if (mSFX2DCache.Count>0)
		{
			source = mSFX2DCache.Pop();			
			source.gameObject.SetActive(true);
			source.transform.parent = null;
		}
		else 
		{
			var clone = Instantiate(mSFX2DPrefab);
			source = clone.AddComponent<SFX>();
			source.mIs3D = false;
			source.mAudioSource = clone.GetComponent<AudioSource>();

		}
		
		return source;
	}
	public SFX getSFX3D()
	{
		SFX source;
		if (mSFX3DCache.Count>0)
		{
			source = mSFX3DCache.Pop();			
			source.gameObject.SetActive(true);
			source.transform.parent = null;
		}
		else 
		{
			var clone = Instantiate(mSFX3DPrefab);
			source = clone.AddComponent<SFX>();
			source.mIs3D = true;
			source.mAudioSource = clone.GetComponent<AudioSource>();
		}
		
		return source;
	}
}
