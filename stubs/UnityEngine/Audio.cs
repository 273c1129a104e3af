// Stand-in for UnityEngine.AudioClip and AudioSource: no sound. A clip is a placeholder with a length
// (1 s unless the host sets it); a source records its play state (playing from Play until Stop or until the
// clip's length has passed) and StandIn.PlayedSounds lists the names of the clips started, in order.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip() { }

		/// <summary>Seconds (set by the host; 1 by default).</summary>
		public float length = 1f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;

		bool playing;
		float startTime;

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			startTime = Time.time;
			StandIn.PlayedSounds.Add(clip.name);
		}

		public void Stop() { playing = false; }

		public bool isPlaying
		{
			get
			{
				if (playing && (clip == null || Time.time - startTime >= clip.length)) playing = false;
				return playing;
			}
		}

		/// <summary>Plays a clip over whatever plays (does not change isPlaying).</summary>
		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null) return;
			StandIn.PlayedSounds.Add(clip.name);
		}
	}
}
