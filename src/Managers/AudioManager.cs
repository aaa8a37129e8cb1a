/*
 * Plays menu music on a looping source and menu sounds as one-shots on a second source, both
 * created in Awake. The music, race-effects and sound-effects volumes load from PlayerPrefs in
 * Awake and are saved whenever a setter changes them. A music volume change either applies at once
 * or runs through a fade coroutine. Every fade start, and every immediate set, first calls
 * StopAllCoroutines, so at most one fade runs at a time.
 */
using System.Collections;
using UnityEngine;

namespace Managers
{
	/// <summary>Menu music and sounds; the three volumes are kept in PlayerPrefs as soon as they are set.</summary>
	public class AudioManager : MonoBehaviour
	{
		[SerializeField] private AudioClip menuMusic;
		[SerializeField] private AudioClip menuBack;
		[SerializeField] private AudioClip menuClick;
		[SerializeField] private AudioClip menuOther;
		[SerializeField] private AudioClip menuChange;
		[SerializeField] private AudioClip menuLocked;
		[SerializeField] private AudioClip menuTabDrawer;
		[SerializeField] private float fadeTime = 1f;

		private AudioSource musicSource;
		private AudioSource fxSource;
		private float musicVolume = 1f;
		private float raceFxVolume = 1f;
		private float soundFxVolume = 1f;

		public AudioSource MusicSource { get { return musicSource; } }
		public float MusicVolume { get { return musicVolume; } }
		public float RaceFxVolume { get { return raceFxVolume; } }
		public float SoundFxVolume { get { return soundFxVolume; } }

		private void Awake()
		{
			musicSource = gameObject.AddComponent<AudioSource>();
			musicSource.loop = true;
			fxSource = gameObject.AddComponent<AudioSource>();
			musicVolume = PlayerPrefs.GetFloat("MusicVolume", musicVolume);
			raceFxVolume = PlayerPrefs.GetFloat("RaceFxVolume", raceFxVolume);
			soundFxVolume = PlayerPrefs.GetFloat("SoundFxVolume", soundFxVolume);
			musicSource.volume = musicVolume;
			fxSource.volume = soundFxVolume;
		}

		public void PlayMenuBack() { PlayFx(menuBack); }
		public void PlayMenuClick() { PlayFx(menuClick); }
		public void PlayMenuOther() { PlayFx(menuOther); }
		public void PlayMenuChange() { PlayFx(menuChange); }
		public void PlayMenuLocked() { PlayFx(menuLocked); }
		public void PlayMenuTabDrawer() { PlayFx(menuTabDrawer); }

		private void PlayFx(AudioClip clip)
		{
			// An unassigned or destroyed clip converts to false, so the call does nothing.
			if (clip) fxSource.PlayOneShot(clip);
		}

		public void PlayMenuMusic()
		{
			PlayMenuMusic(0f);
		}

		/// <summary>Starts the menu music unless it is playing (a pending fade-out is cancelled), fading in over fade seconds.</summary>
		public void PlayMenuMusic(float fade)
		{
			// The music restarts only when it is stopped or a different clip is loaded. It then
			// starts silent so the fade rises from 0; with fade 0 the volume jumps straight to
			// musicVolume.
			if (!musicSource.isPlaying || musicSource.clip != menuMusic)
			{
				musicSource.clip = menuMusic;
				musicSource.volume = 0f;
				musicSource.Play();
			}
			// StartFade cancels a fade-out from FadeMenuMusic, so the music keeps playing instead
			// of stopping.
			StartFade(musicVolume, fade, false);
		}

		/// <summary>Fades the music out and stops it.</summary>
		public void FadeMenuMusic()
		{
			StartFade(0f, fadeTime, true);
		}

		/// <summary>Fades the music to a new music volume.</summary>
		public void FadeToMusicVolume(float volume)
		{
			// The new volume is saved at once, while the fade starts from the source's current
			// volume, not from the old setting.
			SaveVolume("MusicVolume", musicVolume = volume);
			StartFade(volume, fadeTime, false);
		}

		public void SetMusicVolume(float volume)
		{
			StopAllCoroutines();
			SaveVolume("MusicVolume", musicVolume = volume);
			musicSource.volume = volume;
		}

		public void SetRaceFxVolume(float volume)
		{
			SaveVolume("RaceFxVolume", raceFxVolume = volume);
		}

		public void SetSoundFxVolume(float volume)
		{
			SaveVolume("SoundFxVolume", soundFxVolume = volume);
			fxSource.volume = volume;
		}

		private void SaveVolume(string key, float volume)
		{
			PlayerPrefs.SetFloat(key, volume);
			PlayerPrefs.Save();
		}

		private void StartFade(float to, float time, bool stop)
		{
			StopAllCoroutines();
			StartCoroutine(Fade(musicSource.volume, to, time, stop));
		}

		private IEnumerator Fade(float from, float to, float time, bool stop)
		{
			// The loop interpolates by t / time; e.g. from 0.2 to 1 over 1 s, at t = 0.5 the
			// volume is 0.6. A time of 0 skips the loop.
			for (float t = 0f; t < time; t += Time.deltaTime)
			{
				musicSource.volume = Mathf.Lerp(from, to, t / time);
				yield return null;
			}
			// The volume ends exactly on the target, whatever the last frame's delta time was.
			musicSource.volume = to;
			if (stop) musicSource.Stop();
		}
	}
}
