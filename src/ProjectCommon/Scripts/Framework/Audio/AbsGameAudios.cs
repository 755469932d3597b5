using System.Collections.Generic;
using UnityEngine;

namespace VeldaTix.Framework.Audio {
	/// <summary>
	/// Registry that maps any key object to an audio effect and forwards Play, Pause and Stop to
	/// it. Unknown keys are ignored, and Get returns default(T) for them.
	/// </summary>
	public class AbsGameAudios<T> : IGameAudios<T> where T : IAFX {
	
		Dictionary<object, T> keyToAFX = new Dictionary<object, T>();

		public AbsGameAudios() { 
		}
		
		public void Play(object key, int loop) {
			if(Has(key)) {
				Get(key).Play(loop);
			}
		}
		
		public void Pause(object key) {
			if(Has(key)) {
				Get(key).Pause();
			}
		}

		public void Stop(object key) {
			if(Has(key)) {
				Get(key).Stop();
			}
		}
		
		public void Put(object key, T afx) {
			// Dictionary.Add throws when the key is already present, so a key must be removed
			// before it is reused.
			keyToAFX.Add(key, afx);
		}
		
		//Remove without stop
		public void Remove(object key) {
			if(Has(key)) {
				keyToAFX.Remove(key);
			}
		}
		
		public bool Has(object key) {
			return keyToAFX.ContainsKey(key);
		}
		
		public T Get(object key) {
			if(Has(key)) {
				return keyToAFX[key];
			}
			return default(T);
		}
	}
}
