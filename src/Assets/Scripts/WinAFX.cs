/*
 * Plays one win sound on a single AudioSource and returns its length. The clip is chosen from a
 * win-odds threshold table, and stopping uses a short volume fade. The fade tween is kept so that
 * a new Play can cancel it and restore full volume before the next clip starts.
 */
using System;
using DG.Tweening;
using UnityEngine;
using VeldaTix.Framework.Audio;

namespace EvdeNor
{
	/// <summary>
	/// 赢分音效
	/// </summary>
    public class WinAFX : UnityAFX
    {
	    private AudioSource _winAudioSource;
        private Tween tweenerFade;

        /// <summary>
        /// The thresholds are ascending. names has one entry fewer, because the last threshold maps
        /// to a random pair of clips instead.
        /// </summary>
        float[] oddLvs = { 0.2f, 0.3f, 0.4f, 0.5f, 0.6f,
            0.7f, 0.8f, 0.9f, 1.0f, 1.1f, 2f, 3f, 4f,
            5f, 6f, 7f, 8f, 9f, 10f, 12f, 14f, 16f, 18f,
            20f, 30 };

        string[] names = { "w001", "w002", "w003", "w004", "w005", "w006",
            "w007", "w008", "w009", "w010", "w101", "w102", "w103", "w104",
            "w105", "w209", "w210", "w214", "w216", "wb17", "wb20", "wb33",
            "wb54", "wb58"};

        public void Setup(AudioSource audioSource)
	    {
		    _winAudioSource = audioSource;
	    }

        public override void SetOn(bool on)
        {
            base.SetOn(on);

            _winAudioSource.mute = !on;
        }

	    public float Play(float winOdds)
	    {
            // odds必须大于0
            if (winOdds <= 0f) return 0f;

            if(tweenerFade != null)
            {
                // The tween is killed without completing, so OnStopFadeComplete does not run and
                // cannot stop or clear the clip about to be set.
                tweenerFade.Kill(false);
            }

            _winAudioSource.volume = 1f;

	        string _name = "ws66";
			int lvIndex = -1;

            for (int i = 0; i < oddLvs.Length; i++)
		    {
		        var oddLv = oddLvs[i];

                // This picks the first threshold strictly above the odds. For example, 0.25 stops
                // at 0.3, index 1, giving w002, and exactly 0.2 also gives index 1. Odds of 25
                // reach 30, the last index.
                if (winOdds < oddLv)
                {
                    lvIndex = i;
                    break;
                }
            }

	        // Odds of 30 or more match no threshold and fall back to ws66.
	        if (lvIndex == -1)
	        {
		        _name = "ws66";
	        }
	        else if (lvIndex == oddLvs.Length - 1)
	        {
		        // Random.Range with integer bounds excludes the upper one, so each of the two
		        // clips has an even chance.
		        _name = UnityEngine.Random.Range(0, 2) == 0 ? "wm60" : "wm62";
	        }
			else
			{
				_name = names[lvIndex];
			}

			var path = "EvdeNor/WinMusic/" + _name;
	        var clip = Resources.Load<AudioClip>(path);
            _winAudioSource.clip = clip;

            _winAudioSource.Play();

			return clip.length;
        }

        public override void Stop()
        {
            StopWinAFX();
        }

        public void StopWinAFX()
        {
            if (_winAudioSource != null && null != _winAudioSource.clip && _winAudioSource.isPlaying)
            {
                tweenerFade = _winAudioSource.DOFade(0f, 0.3f).OnComplete(OnStopFadeComplete);
            }
        }

        private void OnStopFadeComplete()
        {
            if (_winAudioSource != null)
            {
                _winAudioSource.Stop();
                _winAudioSource.clip = null;
            }
            tweenerFade = null;
        }
    }
}
