/*
 * Mutes or unmutes every AudioSource on its GameObject to follow the sound setting, reading
 * GameData on Start and then reacting to SettingAudio events.
 */
using UnityEngine;

public class AudioManager:SimpleHandler<SettingAudio>
{
	public AudioManager ()
	{
	}

	AudioSource[] audioSources;
	bool on = true;

	void UpdateAudio (bool on)
	{
		// Sources are looked up on first use and cached after that.
		if (audioSources == null)
			FindDependence ();
		if (audioSources == null)
			return;
		for (int i = 0; i < audioSources.Length; i++) {
			audioSources [i].mute = !on;
		}
	}

	public override void OnEvent (SettingAudio e)
	{
		// Events that repeat the current state are ignored.
		if (on == e.on)
			return;
		on = e.on;
		UpdateAudio (e.on);
	}

	void FindDependence ()
	{
		audioSources = GetComponents<AudioSource> ();
	}

	#region implemented abstract members of Actor

	public override void Start ()
	{
		base.Start ();
		on = GameData.Instance.SoundSetting;
		UpdateAudio (on);
	}

	#endregion
}
