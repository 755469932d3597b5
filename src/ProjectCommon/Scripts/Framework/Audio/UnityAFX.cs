/*
 * Base audio effect that only records an on/off flag; its playback methods do nothing until a
 * subclass overrides them.
 */
using UnityEngine;

namespace VeldaTix.Framework.Audio {
	public class UnityAFX : IAFX {

		protected bool on = true;

		public UnityAFX() {
		}

		public virtual void Play(int loop) {
		}

		public virtual void Pause() {
		}

		public virtual void Stop() {
		}

		public virtual void SetVolume(float volume) {
		}
		
		public virtual void SetOn(bool on) {
			this.on = on;
		}

	}

}
