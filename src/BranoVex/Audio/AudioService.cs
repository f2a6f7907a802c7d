/*
 * Plays game audio in two ways: through fixed AudioSources for one-shot effects and background
 * music, and through a growing pool of AudioController children for sounds that are later looked
 * up or stopped by id. Each clip is found by matching a Sound value in the serialized audioClips
 * table, and the clip's mixer type picks the AudioMixerGroup its source routes to. Background
 * music uses two sources in turn, so a track with a loop delay can start again before its previous
 * play has ended. Awake builds the list of eat-fish sounds that have clips, and Start applies the
 * configured volumes and then starts the lobby track.
 */
using EatMe.Character;
using EatMe.Config;
using EatMe.Scripts.Util;
using BranoVex.Util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

namespace BranoVex.Audio
{
	public class AudioService : MonoSingleton<AudioService>
	{
		/// <summary>
		/// Several entries may share one Sound value; PlayRandomEatSound chooses among them, while
		/// the First-based lookups take the first match and throw InvalidOperationException when
		/// there is none.
		/// </summary>
		public AudioClipData[] audioClips;
		public AudioMixerData[] audioMixers;
		public AudioSource audioSourceSFX;
		public AudioSource audioSourceSFXFishEat;
		public AudioSource audioSourceBG1;
		public AudioSource audioSourceBG2;
		private bool mute;
		/// <summary>
		/// Set by PlaySoundFx and PlayRandomEatSound and read by IsSoundEffectPlaying, so that
		/// check only sees the source used by the latest effect call.
		/// </summary>
		private AudioSource currentAudioSourceSFX;
		private AudioClipData audioClipDataFX;
		private AudioClipData audioClipDataBG;

		private List<AudioController> audios;
		/// <summary>
		/// Holds the clip entries for lastFishSound and is rebuilt only when a different eat sound
		/// is requested.
		/// </summary>
		private List<AudioClipData> fishEatSoundList = new List<AudioClipData>();
		private AudioClip randomClip;
		private Sound lastFishSound;
		private Coroutine playBGSoundCoroutine;
		private List<Sound> EatFishSounds;

		protected override void Awake()
		{
			base.Awake();

			audios = new List<AudioController>();
			string[] allSounds = Enum.GetNames(typeof(Sound));
			// Sound names are matched by the substring "EatFish", and only those with at least one
			// audioClips entry are kept, so the random fallback in PlaySoundFxForEating only draws
			// sounds that have a clip.
			var eatSoundNames = allSounds.Where(soundName => soundName.Contains("EatFish")).ToArray();
			EatFishSounds = new List<Sound>();
			foreach (var eatSoundName in eatSoundNames)
			{
				Sound eatSound = (Sound)Enum.Parse(typeof(Sound), eatSoundName);
				if (audioClips.Any(a => a.sound == eatSound))
				{
					EatFishSounds.Add(eatSound);
				}
			}
		}

		private AudioMixerGroup GetAudioMixerGroup(Calleza.Enums.AudioMixerType mixerType)
		{
			// Returns the group of the first mixer entry whose mixerType matches.
			return audioMixers.FirstOrDefault(mixer => mixer.mixerType == mixerType).mixerGroup;
		}

		public void PlaySoundFx(Sound soundClip, bool isFishEatingSound = false)
		{
			audioClipDataFX = audioClips.First(a => a.sound == soundClip);
			currentAudioSourceSFX = isFishEatingSound ? audioSourceSFXFishEat : audioSourceSFX;
			currentAudioSourceSFX.clip = audioClipDataFX.audioClip;
			currentAudioSourceSFX.outputAudioMixerGroup = GetAudioMixerGroup(audioClipDataFX.mixerType);
            // PlayOneShot layers over anything already on the source, so effects overlap instead
            // of cutting each other off; the clip assigned above only records what
            // IsSoundEffectPlaying compares against.
            currentAudioSourceSFX.PlayOneShot(audioClipDataFX.audioClip);
        }

		public void PlaySoundFxForEating(FoodType foodType, FishType fishType)
		{
			// Algae, self (FishMerge) and poop (EatEgg) play fixed effects. Fish food picks an
			// eat-sound family by the eater's fish type, where several types share a family.
			// Unlisted types draw a random family, and None plays nothing.
			switch (foodType)
			{
				case FoodType.Algea:
					PlaySoundFx(Sound.EatFood);
					break;
				case FoodType.Fish:
					switch (fishType)
					{
						case FishType.Piranha:
							PlayRandomEatSound(Sound.PiranhaEatFish);
							break;
						case FishType.Shark:
							PlayRandomEatSound(Sound.SharkEatFish);
							break;
						case FishType.PufferFish:
						case FishType.Trump:
							PlayRandomEatSound(Sound.PufferEatFish);
							break;
						case FishType.Octopus:
						case FishType.Hitler:
							PlayRandomEatSound(Sound.CrabEatFish);
							break;
						case FishType.BlueWhale:
							PlayRandomEatSound(Sound.BlueWhaleEatFish);
							break;
						case FishType.Seahorse:
						case FishType.Putin:
							PlayRandomEatSound(Sound.NarwhalEatFish);
							break;
						case FishType.Turtle:
							PlayRandomEatSound(Sound.WarlusEatFish);
							break;
						case FishType.Angler:
							PlayRandomEatSound(Sound.AnglerEatFish);
							break;
						case FishType.Crab:
							PlayRandomEatSound(Sound.CrabEatFish);
							break;
						default:
							// The integer Random.Range excludes its max, so with Count 3 the index
							// is 0, 1 or 2.
							PlayRandomEatSound(EatFishSounds[UnityEngine.Random.Range(0, EatFishSounds.Count)]);
							break;
					}
					break;
				case FoodType.Myself:
					PlaySoundFx(Sound.FishMerge);
					break;
				case FoodType.Poop:
					PlaySoundFx(Sound.EatEgg);
					break;
				case FoodType.None :
					break;
				default:
					break;
			}
		}

		private void PlayRandomEatSound(Sound fishEatSound)
        {
			// Filtering again only on a change saves a LINQ pass on each bite while the same fish
			// keeps eating.
			if (lastFishSound != fishEatSound)
			{
				fishEatSoundList = audioClips.Where(a => a.sound == fishEatSound).ToList();
				lastFishSound = fishEatSound;
			}
			currentAudioSourceSFX = audioSourceSFXFishEat;
			// Picks one variant uniformly; with four SharkEatFish entries, each plays one time in
			// four.
			var randomSound = fishEatSoundList[UnityEngine.Random.Range(0, fishEatSoundList.Count)];
			randomClip = randomSound.audioClip;
			currentAudioSourceSFX.clip = randomClip;
			currentAudioSourceSFX.outputAudioMixerGroup = GetAudioMixerGroup(randomSound.mixerType);
			currentAudioSourceSFX.PlayOneShot(randomClip);
		}

		public void PlaySoundBGLoop(Sound soundClip)
		{
			audioClipDataBG = audioClips.First(a => a.sound == soundClip);
			// Stopping both sources and the scheduling coroutine first keeps the old track's
			// delayed restarts from playing over the new one.
			audioSourceBG1.Stop();
			audioSourceBG2.Stop();

			// Stop current coroutine if playback is interrupted to play a new track
			if (playBGSoundCoroutine != null)
			{
				StopCoroutine(playBGSoundCoroutine);
				playBGSoundCoroutine = null;
			}

			var delay = audioClipDataBG.loopAfterSec;
			audioSourceBG1.clip = audioSourceBG2.clip = audioClipDataBG.audioClip;
			// A loopAfterSec of 0 uses native looping. A positive delay turns looping off and lets
			// the coroutine retrigger the clip: with 30, BG1 starts at 0 s, BG2 at 30 s and BG1 at
			// 60 s, so a clip longer than 30 s overlaps its next start. A negative delay plays the
			// clip once.
			audioSourceBG1.loop = audioSourceBG2.loop = delay == 0;
			audioSourceBG1.Play();

			if (delay > 0 && playBGSoundCoroutine == null)
			{
				playBGSoundCoroutine = StartCoroutine(PlayBGSoundWithDelay(delay));
			}
		}

		void Start()
		{
			// The sources get the configured default volumes before the lobby track begins.
			SetVolumeBG(EatMe.Scripts.Util.MonoSingleton<EatMe.Config.ConfigService>.Instance.GetConfigFloat(ConfigNames.DEFAULT_MUSIC_VOLUME));
			SetVolumeSFX(EatMe.Scripts.Util.MonoSingleton<EatMe.Config.ConfigService>.Instance.GetConfigFloat(ConfigNames.DEFAULT_SOUND_VOLUME));
			PlaySoundBGLoop(Sound.Lobby);
		}

		private IEnumerator PlayBGSoundWithDelay(float delayTimeSeconds)
		{
			// Starts with BG2 because PlaySoundBGLoop has already played BG1. Each wait then plays
			// the next source and swaps, until StopCoroutine ends the loop.
			AudioSource currentSource = audioSourceBG2;

			while (true)
			{
				yield return new WaitForSeconds(delayTimeSeconds);

				currentSource.Play();
				currentSource = (currentSource.GetInstanceID() == audioSourceBG1.GetInstanceID()) ? audioSourceBG2 : audioSourceBG1;
			}
		}

		/// <summary>
		/// Both effect sources get the same volume, so it does not matter which one an effect uses.
		/// </summary>
		public void SetVolumeSFX(float volume) {
            audioSourceSFX.volume = volume;
            audioSourceSFXFishEat.volume = volume;
        }

		/// <summary>
		/// Both sources share one volume, so alternating between them does not change loudness.
		/// </summary>
		public void SetVolumeBG(float volume) {
            audioSourceBG1.volume = volume;
            audioSourceBG2.volume = volume;
        }

        /// <summary>
        /// Covers only the four fixed sources; pooled AudioController children are not touched.
        /// </summary>
        public void MuteAllSound(bool mute) {
            audioSourceBG1.mute = mute;
            audioSourceBG2.mute = mute;
            audioSourceSFX.mute = mute;
            audioSourceSFXFishEat.mute = mute;
        }

		public bool IsSoundEffectPlaying(Sound soundClip) 
		{
			var clip = audioClips.First(a => a.sound == soundClip).audioClip;
			// Clips are compared by instance id; the result is true only if the last-used effect
			// source holds this clip and is playing.
			return currentAudioSourceSFX.clip.GetInstanceID() == clip.GetInstanceID() && currentAudioSourceSFX.isPlaying;
		}

		public bool IsBackgroundMusicPlaying(Sound soundClip)
		{
			audioClipDataBG = audioClips.First(a => a.sound == soundClip);
			// Only BG1's clip is compared, because both background sources are always given the
			// same clip.
			return audioSourceBG1.clip.GetInstanceID() == audioClipDataBG.audioClip.GetInstanceID() && (audioSourceBG1.isPlaying || audioSourceBG2.isPlaying);
		}

		public void ChangeNormalAndDangerBGLoop(Sound soundClip)
		{
			audioClipDataBG = audioClips.First(a => a.sound == soundClip);
			// Restarts whichever source is playing (BG2 if neither is) with the new clip from its
			// start. The loop flag and any delay coroutine stay as they were, so later scheduled
			// restarts also use the new clip.
			var currentBG = audioSourceBG1.isPlaying ? audioSourceBG1 : audioSourceBG2;
			audioSourceBG1.clip = audioSourceBG2.clip = audioClipDataBG.audioClip;
			currentBG.Play();
		}

		private AudioController GetEnableAudio()
		{
			// Reuses the first idle controller and adds a child only when all are busy, so the
			// pool grows to the largest number of sounds heard at once.
			AudioController sound = audios.FirstOrDefault(sound1 => sound1.isAudioPlaying == false);
			if (sound == null)
			{
				sound = (CHelper.AddChild<AudioController>(gameObject));
				audios.Add(sound);
			}
			return sound;
		}

		public AudioController GetAudioBySoundClip(Sound soundClip)
		{
			if (audios.Count > 0)
			{
				// Matches on the integer form of the Sound passed to AudioController.Play,
				// returning the first controller with that id.
				return audios.FirstOrDefault(sound => sound.soundClipId == (int) soundClip);
			}
			return null;
		}

		private bool IsLoopSoundPlaying(Sound soundClip)
		{
			AudioController audio = GetAudioBySoundClip(soundClip);
			return audio != null && audio.isAudioPlaying;
		}

		private void PlaySound(Sound soundClip, bool loop, float time = 0.0f, float speed = 1.0f, float volume = 1.0f)
		{
			AudioClipData playSound = audioClips.First(a => a.sound == soundClip);
			AudioController audio = GetEnableAudio();
		    audio.Play((int) soundClip, playSound.audioClip, loop, time, speed, volume);
		}

		public void PlaySound(Sound soundClip)
		{
			// Plays at the configured default sound volume, not the effect-source volume set by
			// SetVolumeSFX.
			PlaySound(soundClip, false, volume: MonoSingleton<ConfigService>.Instance.GetConfigFloat(ConfigNames.DEFAULT_SOUND_VOLUME));
		}

		public void PlayLoopSound(Sound soundClip, float time = 0.0f, float speed = 1.0f, float volume = 1.0f)
		{
			// When a controller with this id is already playing, only its volume changes and time
			// and speed are ignored, so repeated calls do not restart the loop.
			if (!IsLoopSoundPlaying(soundClip))
			{
				PlaySound(soundClip, true, time, speed, volume);
			}
			else
			{
				AudioController audio = GetAudioBySoundClip(soundClip);
				audio.SetVolume(volume);
			}
		}

		public void StopLoopSound(Sound soundClip)
		{
			// Stops only the first controller with this id and does nothing when there is none.
			AudioController audio = GetAudioBySoundClip(soundClip);
			if (audio != null)
			{
				audio.Stop();
			}
		}
	}
}
