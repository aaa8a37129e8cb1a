// Stand-in for the game engine's scripting API: audio (AudioClip, AudioSource). Nothing is heard; a playing
// source's time advances with the frames.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			// The stream flag is ignored and no sample data is held, unlike Unity's
			// AudioClip.Create, which allocates the clip's samples.
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		float _time, _delay;
		bool _paused;

		public bool isPlaying { get; private set; }
		/// <summary>The clip of the last PlayOneShot call.</summary>
		public AudioClip LastOneShot { get; private set; }

		public float time
		{
			get { return _time; }
			set { _time = Mathf.Clamp(value, 0f, clip != null ? clip.length : 0f); }
		}

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay)
		{
			if (clip == null) return;
			_time = 0f; _delay = delay; _paused = false; isPlaying = true;
		}
		public void Stop() { isPlaying = false; _paused = false; _time = 0f; }
		public void Pause() { if (isPlaying) { isPlaying = false; _paused = true; } }
		public void UnPause() { if (_paused) { _paused = false; isPlaying = true; } }
		public void PlayOneShot(AudioClip clip) { LastOneShot = clip; Played?.Invoke(clip); }
		/// <summary>
		/// The volumeScale argument is ignored here, unlike Unity, where it scales the one-shot's
		/// loudness.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
		/// <summary>Each one-shot played, for the host to tell.</summary>
		public static event System.Action<AudioClip> Played;

		void OnEnable() { if (playOnAwake && clip != null) Play(); }
		void OnDisable() { Stop(); }

		void Update()
		{
			if (!isPlaying) return;
			float dt = Time.deltaTime;
			if (_delay > 0f) { float d = Mathf.Min(_delay, dt); _delay -= d; dt -= d; }
			_time += dt * pitch;
			float length = clip != null ? clip.length : 0f;
			if (_time < length) return;
			if (loop && length > 0f) _time %= length;
			else Stop();
		}
	}
}
