/*
 * Registry of UnityAFX effects, plus helpers that add AudioSource components to a GameObject; the
 * BGM source plays on awake and loops.
 */
using UnityEngine;

namespace VeldaTix.Framework.Audio {
	public class UnityGameAudios : AbsGameAudios<UnityAFX> {
		public GameObject gobjCtx;

		public UnityGameAudios() { }
		
		public static AudioSource AddAudioSource(GameObject gobjCtx) {
			return gobjCtx.AddComponent<AudioSource>();
		}

		public static AudioSource AddBGM_AudioSource(GameObject gobjCtx) {
			var audioSource = AddAudioSource(gobjCtx);
			audioSource.playOnAwake = true;
			audioSource.loop = true;
			return audioSource;
		}

	}
}
