/*
 * Chain of audio effects built on UnityAFX. UnityAudioSourceAFX plays an AudioSource and mutes it
 * through SetOn. UnityAudioSourceShotAFX plays one-shots from a given clip or from a Resources
 * path. UnityAudioSourceBGMAFX assigns its clip to the source, starts it at full volume and fades
 * it out with DOTween on Stop. AudioCenterAFX plays by an id obtained from AudioCenter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace VeldaTix.Framework.Audio {
	public class UnityAudioSourceBGMAFX : UnityAudioSourceShotAFX {
		//bgm
		public float fadeDuration = 0.6f;

		/// <summary>
		/// The clip is assigned to the source so that audioSource.Play can use it; one-shots do not
		/// need this.
		/// </summary>
		public override void Setup(AudioSource audioSource, AudioClip clip) {
			base.Setup(audioSource, clip);
			audioSource.clip = clip;
		}
		
		/// <summary>
		/// Any running fade is killed first, so a pending fade-out cannot stop the music after it
		/// restarts, and the volume is reset because a fade may have lowered it. The loop argument
		/// is not used; looping comes from the AudioSource itself.
		/// </summary>
		public override void Play(int loop) {
			if(tweenerFade != null && tweenerFade.IsPlaying()) {
				tweenerFade.Kill();
			}
			if(audioSource.volume != 1) {
				audioSource.volume = 1;
			}
			audioSource.Play();
		}
		
		public override void Play() {
			//bgm -1
			this.Play(-1);
		}

		public override void Pause() {
			audioSource.Pause();
		}
		
		Tweener tweenerFade;
		
		public override void Stop() {
			// Fades to 0 over fadeDuration; OnFadeComplete then stops the source and restores
			// volume 1, so the next Play starts at full volume.
			tweenerFade = audioSource.DOFade(0, fadeDuration).OnComplete(OnFadeComplete);
		}
		
		public override void SetVolume(float volume) {	
			if(tweenerFade != null && tweenerFade.IsPlaying()) {
				tweenerFade.Kill();
			}
			// Fades to the target over one second and replaces any running fade, including a Stop
			// fade, whose stop callback then never runs.
			tweenerFade = audioSource.DOFade(volume, 1f);
		}
		
		void OnFadeComplete() {
			if(audioSource != null) {
				audioSource.Stop();
				audioSource.volume = 1;
			}
		}
		
		public void UnLoad() {
			if(audioSource != null) {
				audioSource.Stop();
				audioSource.clip = null;
			}
		}
		

	}

	public class UnityAudioSourceShotAFX : UnityAudioSourceAFX {

		string resPath;
		MonoBehaviour monoCtx;

		public UnityAudioSourceShotAFX() { }

		public override void Setup(AudioSource audioSource, AudioClip clip) {
			this.audioSource = audioSource;
			this.clip = clip;
		}

		public void Setup(AudioSource audioSource, string resPath) {
			this.audioSource = audioSource;
			this.resPath = resPath;
		}
		
		public void Setup(AudioSource audioSource, string resPath, MonoBehaviour monoCtx) {
			this.audioSource = audioSource;
			this.resPath = resPath;
			this.monoCtx = monoCtx;
		}
		
		public override void Stop() {
			if(audioSource != null) {
				audioSource.Stop();
			}
		}

		/// <summary>
		/// Skips the on check; a switched-off effect is silenced by SetOn muting the source.
		/// Without a clip, the sound is loaded from resPath on each play: asynchronously through
		/// the coroutine when monoCtx is set, and synchronously otherwise.
		/// </summary>
		public override void Play(int loop) {
			if(clip == null) {
				if(monoCtx != null) {
					monoCtx.StartCoroutine(this.OneShot());
				} else {
					var aClip = Resources.Load<AudioClip>(resPath);
					audioSource.PlayOneShot(aClip);
				}
			} else {
				audioSource.PlayOneShot(clip);
			}
		}

		/// <summary>
		/// Waits for the asynchronous load to finish before playing the loaded asset.
		/// </summary>
		IEnumerator OneShot() {
			var clipReq = Resources.LoadAsync<AudioClip>(resPath);
			yield return clipReq;
			AudioClip clip = clipReq.asset as AudioClip;
			audioSource.PlayOneShot(clip);
		}

		public virtual void Play() {
			this.Play(1);
		}

	}

	public class UnityAudioSourceAFX : UnityAFX {

		public AudioSource audioSource;
		public AudioClip clip;

		public virtual void Setup(AudioSource audioSource, AudioClip clip) {
			this.audioSource = audioSource;
			this.clip = clip;
		}

		/// <summary>
		/// Reads audioSource, so Setup must have assigned one first.
		/// </summary>
		public override void SetOn(bool on) {
			base.SetOn(on);
			var mute = !on;
			if(audioSource.mute != mute) {
				audioSource.mute = mute;
			}
		}

		public override void Play(int loop) {
			if(!this.on) {
				return;
			}
			// Only -1 makes the source loop; any other value plays it once.
			audioSource.loop = loop == -1;
			audioSource.Play();
		}

	}

	public class AudioCenterAFX : UnityAFX {
		public int id;
		public string path;
		public AudioCenterAFX() {}

		/// <summary>
		/// Keeps the id returned by AudioCenter; Play and UnLoad use that id.
		/// </summary>
		public void Setup(string path) {
			id = AudioCenter.loadSound(path);
		}

		public void UnLoad() {
			AudioCenter.unloadSound(id);
		}

		public override void Play(int loop) {
			if(!on) {
				return;
			}
			AudioCenter.playSound(id);
		}

		public void Play() {
			this.Play(1);
		}

	}

}
