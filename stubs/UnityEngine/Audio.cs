// Stand-in for the Unity engine's audio: AudioClip, AudioSource and UnityEngine.Audio.AudioMixer. No sound is made;
// a source counts as playing for its clip's length in real time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip() { }

		public float length { get; private set; }

		/// Reads a WAV file's header: length = data chunk size / byte rate of the fmt chunk.
		internal static AudioClip LoadWav(string fullPath, string name)
		{
			byte[] b = File.ReadAllBytes(fullPath);
			int byteRate = 0, dataSize = 0;
			for (int i = 12; i + 8 <= b.Length; )
			{
				string id = Encoding.ASCII.GetString(b, i, 4);
				int size = BitConverter.ToInt32(b, i + 4);
				if (id == "fmt ") byteRate = BitConverter.ToInt32(b, i + 16);
				else if (id == "data") { dataSize = size; break; }
				i += 8 + size + (size & 1);
			}
			return new AudioClip { name = name, length = byteRate > 0 ? (float)dataSize / byteRate : 0 };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		float mEnd;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		public bool isPlaying { get { return Time.realtimeSinceStartup < mEnd; } }

		public void Play()
		{
			mEnd = clip == null ? 0 : loop ? float.PositiveInfinity : Time.realtimeSinceStartup + clip.length;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null) mEnd = MathF.Max(mEnd, Time.realtimeSinceStartup + clip.length);
		}

		public void Stop() { mEnd = 0; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> mValues = new Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			mValues[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return mValues.TryGetValue(name, out value);
		}
	}
}
