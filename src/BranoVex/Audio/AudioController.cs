/*
 * Wraps one runtime-added AudioSource so a pooled GameObject can play clips, keeping the component
 * enabled only while sound plays. Update polls the source each frame. Once playback has ended,
 * Update raises ActionOnComplete with this controller and deactivates the GameObject. A positive
 * play time starts a coroutine that stops the source early, and Update then reports that as
 * completion.
 */
using UnityEngine;
using System.Collections;
using System;

namespace BranoVex.Audio {
	public class AudioController : MonoBehaviour {
		private AudioSource audioSource;

		private Coroutine coroutine = null;

		public int soundClipId{get; private set;}
		public event Action<AudioController> ActionOnComplete;

		public bool isAudioPlaying{get{return audioSource.isPlaying;}}

		void Awake(){
			audioSource = gameObject.AddComponent<AudioSource>();
			// The controller starts idle and inactive until Play activates and enables it.
			this.enabled = false;
			gameObject.SetActive(false);
		}
		
		void Update(){
			this.enabled = audioSource.isPlaying;
			if(!this.enabled){
				if(this.ActionOnComplete != null){
					this.ActionOnComplete(this);
				}
				gameObject.SetActive(false);
			}
		}
		
		void Init(int clipId, AudioClip clip, bool loop, float playtime, float speed, float volume = 1f){
			this.soundClipId = clipId;
			// The object is activated before StartCoroutine below, because Unity cannot start a
			// coroutine on an inactive object.
			gameObject.SetActive(true);
			
			audioSource.volume = volume;
			audioSource.clip = clip;
			audioSource.loop = loop;
			audioSource.pitch = Mathf.Clamp(speed, -3, 3);
			
			if(coroutine != null){
				StopCoroutine(coroutine);
				coroutine = null;
			}
			if(playtime > 0){
				coroutine = StartCoroutine(StopSoundAfterSecond(playtime));
			}
		}
		
		IEnumerator StopSoundAfterSecond(float sec){
			yield return new WaitForSeconds(sec);
			this.Stop();
			this.coroutine = null;
		}
		#region Public 
		public void Play(int clipId, AudioClip clip, bool loop, float playtime = 0, float speed = 1f, float volume = 1f){
			this.Stop();
			this.Init(clipId, clip, loop, playtime, speed, volume);
			this.Play();
		}
		
		public void Play(){
			if(!audioSource.isPlaying && audioSource.clip != null){
				audioSource.Play();
				this.enabled = true;
			}
		}
		
		public void Resume(){
			this.Play();
		}
		
		public void Pause(){
			if(audioSource.isPlaying){
				audioSource.Pause();
				// Disabling here stops Update from treating a paused source as finished and firing
				// ActionOnComplete.
				this.enabled = false;
			}
		}
		
		public void Stop(){
			if(audioSource.isPlaying){
				audioSource.Stop();
			}
		}
		
		public void SetVolume(float volume){
			audioSource.volume = volume;
		}
		#endregion 
	}
}
