/*
 * Creates audio effects, keeps every effect it built in one list, and applies a shared on/off
 * sound state to them. Recycle releases an effect and drops it from the list.
 */
using System.Collections.Generic;
using VeldaTix.Framework.Audio;
using EvdeNor;
using UnityEngine;

public class SlotAFXBuilder
{
	public delegate void BuildCompleteChain(UnityAFX unityAFX);

	private List<UnityAFX> allAFX = new List<UnityAFX>();

	public bool on = true;

	public void SetOn(bool on)
	{
		// Effects are only touched when the state actually changes.
		if (this.on != on)
		{
			this.on = on;
			foreach (UnityAFX afx in allAFX)
			{
				afx.SetOn(on);
			}
		}
	}

	private void Join(UnityAFX afx)
	{
		// Each new effect takes the current state at once, so effects built while sound is off
		// start in the off state.
		afx.SetOn(on);
		allAFX.Add(afx);
	}

	public AudioCenterAFX BuildAudioCenterAFX(string path)
	{
		AudioCenterAFX afx = new AudioCenterAFX();
		afx.Setup("Sounds/" + path);

		Join(afx);

		return afx;
	}

	public UnityAudioSourceBGMAFX BuildBGM_AFX(AudioSource source, AudioClip clip)
	{
		UnityAudioSourceBGMAFX afx = new UnityAudioSourceBGMAFX();
		afx.Setup(source, clip);

		Join(afx);

		return afx;
	}

	public UnityAudioSourceShotAFX BuildShotAFX(AudioSource source, string resPath)
	{
		UnityAudioSourceShotAFX afx = new UnityAudioSourceShotAFX();
		afx.Setup(source, "EvdeNor/ShotAFX/" + resPath);

		Join(afx);

		return afx;
	}

	public UnityAudioSourceShotAFX BuildShotAFX (AudioSource source, string resPath, MonoBehaviour monoCtx)
	{
		UnityAudioSourceShotAFX afx = new UnityAudioSourceShotAFX ();
		afx.Setup (source, "EvdeNor/ShotAFX/" + resPath, monoCtx);

		Join (afx);

		return afx;
	}

	public WinAFX BuildWinAFX(AudioSource audioSource)
	{
		var afx = new WinAFX();
		afx.Setup(audioSource);

		Join(afx);

		return afx;
	}

	/// <summary>
	/// The overload is picked by the argument's static type. AudioCenterAFX and BGM effects are
	/// unloaded, and every other UnityAFX is only stopped. Null is ignored, and an effect that is
	/// not in the list is simply not removed.
	/// </summary>
	public void Recycle(UnityAFX afx)
	{
		if (afx == null) return;

		afx.Stop();

        allAFX.Remove(afx);
	}

    public void Recycle(AudioCenterAFX afx)
    {
        if (afx == null) return;

        afx.UnLoad();

        allAFX.Remove(afx);
    }

    public void Recycle(UnityAudioSourceBGMAFX afx)
    {
        if (afx == null) return;

        afx.UnLoad();

        allAFX.Remove(afx);
    }
}
