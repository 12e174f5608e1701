// Stand-in for Unity's audio: AudioSource play state and settings, AudioClip, AudioListener, AudioMixer parameters.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioClip : Object { }

	public class AudioListener : Behaviour { }

	public class AudioSource : Behaviour
	{
		public float spatialBlend;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public float dopplerLevel = 1f;
		public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;

		/// <summary>Playing from Play until Stop (a stand-in clip has no length).</summary>
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		private readonly Dictionary<string, float> values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		/// <summary>False for a parameter never set.</summary>
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}
}
