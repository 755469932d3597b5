/*
 * Stores background-music effects for a lobby and a slot scene in the base UnityGameAudios table,
 * keyed by EvdeNorAFX values, and plays them by key. Setup has to run first, because both scene
 * setups pass the sceneBGM_AS it creates. The Decide helpers wrap a clip or a resource path in an
 * effect object and store it with base.Put. The static Create helpers build those wrappers with
 * shared settings.
 */
using UnityEngine;
using UnityEngine.UI;
using VeldaTix.Framework.Audio;
using EvdeNor;

namespace EvdeNor
{
    public class EvdeNorAudios : UnityGameAudios
    {
        /// <summary>
        /// This is read only when CreateBGM_AS builds an effect. Changing it affects effects built
        /// afterwards, not ones already stored.
        /// </summary>
        public static float fade_out_duration = 2f;

        public AudioClip lobbyBGM;
        public AudioClip slotGameBGM;

        private AudioSource sceneBGM_AS;
        private AudioSource animationWinBGM_AS;

        public EvdeNorAudios()
        {
        }

        public void Play(EvdeNorAFX afx)
        {
            // Only LobbyBGM reaches the base player. SpinClick and every other key return without
            // playing anything.
            switch (afx)
            {
                case EvdeNorAFX.LobbyBGM:
                    base.Play(afx, -1);
                    break;

                case EvdeNorAFX.SpinClick:
                    break;
            }
        }

        public void Pause(EvdeNorAFX afx)
        {
        }

        public void Stop(EvdeNorAFX afx)
        {
        }

        public void Setup()
        {
            // SetupForLobby and SetupForSlot both hand this source to DecideBGM, so they rely on
            // this having run first.
            sceneBGM_AS = AddBGM_AudioSource(gobjCtx);
        }

        public void SetupForLobby()
        {
            DecideBGM(EvdeNorAFX.LobbyBGM, lobbyBGM, sceneBGM_AS);
        }

        public void SetupForSlot()
        {
            animationWinBGM_AS = AddBGM_AudioSource(gobjCtx);

            // The slot music is bound to the same scene source as the lobby music. The source
            // added above is not passed to any effect here.
            DecideBGM(EvdeNorAFX.SlotsBGM, slotGameBGM, sceneBGM_AS);
        }

        public void UnloadForLobby()
        {
        }

        public void UnloadForSlot()
        {
        }

        public void UnloadSound(UnityAFX afx)
        {
            // Only AudioCenterAFX effects are unloaded; any other effect type is ignored.
            if (afx is AudioCenterAFX)
            {
                ((AudioCenterAFX)afx).UnLoad();
            }
        }

        private void DecideSound(EvdeNorAFX afx, string path)
        {
            AudioCenterAFX audioCenterAFX = new AudioCenterAFX();
            audioCenterAFX.Setup(path);

            base.Put(afx, audioCenterAFX);
        }

        private void DecideShot(EvdeNorAFX afx, AudioClip clip)
        {
            if (clip != null)
            {
                base.Put(afx, CreateShot_AS(clip, sceneBGM_AS));
            }
        }

        private void DecideBGM(EvdeNorAFX afx, AudioClip clip, AudioSource source)
        {
            // A null clip leaves the key unregistered instead of storing an effect with no audio.
            if (clip != null)
            {
                base.Put(afx, CreateBGM_AS(clip, source));
            }
        }

        public static UnityAudioSourceShotAFX CreateShot_AS(AudioClip clip, AudioSource shotSource)
        {
            UnityAudioSourceShotAFX afx = new UnityAudioSourceShotAFX();
            afx.Setup(shotSource, clip);

            return afx;
        }

        public static UnityAudioSourceBGMAFX CreateBGM_AS(AudioClip clip, AudioSource audioSource)
        {
            UnityAudioSourceBGMAFX bgmAfx = new UnityAudioSourceBGMAFX();
            bgmAfx.Setup(audioSource, clip);
            bgmAfx.fadeDuration = fade_out_duration;

            return bgmAfx;
        }
    }
}
