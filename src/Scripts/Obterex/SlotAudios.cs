/*
 * Owns every sound effect of the lobby, wheel, slot-loading, slot, Leprechaun and LuckyWinnie
 * groups. All of them are built through one SlotAFXBuilder, which also carries the on/off sound
 * setting. SetupForAll must run first, because it creates the shared scene-music and one-shot
 * AudioSources that the other setups pass to the builder. Each SetupForX stores effects in fields,
 * and the matching RecycleForX hands them back to the builder. The Play methods call those fields
 * directly, so each needs its setup to have run; audio setting events reach OnEvent and are
 * forwarded to the builder.
 */
using UnityEngine;
using VeldaTix.Framework.Audio;

public class SlotAudios : SimpleHandler<SettingAudio>
{
	public AudioClip lobbyBGM = null;

	private AudioSource sceneBGM_AS = null;
	/// <summary>
	/// Every shot effect built here shares this one source.
	/// </summary>
	private AudioSource shot_AS;
	/// <summary>
	/// This is kept separate from the scene music source, so the welcome loop and the lobby music
	/// each have their own source.
	/// </summary>
	private AudioSource loginFB_AS = null;
	/// <summary>
	/// It is created on the first slot setup, set not to loop, and reused by each WinAFX built
	/// afterwards.
	/// </summary>
	private AudioSource animationWinBGM_AS = null;

	private AudioCenterAFX bigger_bet_AFX;
	private AudioCenterAFX btn_in_paytable_click_AFX;
	private AudioCenterAFX buy_click_AFX;
	private AudioCenterAFX close_click_AFX;
	private AudioCenterAFX max_bet_AFX;
	private AudioCenterAFX paytable_click_AFX;
	private AudioCenterAFX reel_expecting_normal_stop_AFX;
	private AudioCenterAFX reel_expecting_scatter_stop_AFX;
	private AudioCenterAFX reel_stop_AFX;
	private AudioCenterAFX scatter_stop_1_AFX;
	private AudioCenterAFX scatter_stop_2_AFX;
	private AudioCenterAFX slot_click_AFX;
	private AudioCenterAFX smaller_bet_AFX;
	private AudioCenterAFX spin_click_AFX;
	private AudioCenterAFX ui_click_AFX;
	private UnityAudioSourceBGMAFX sceneBGM_AFX;
	private UnityAudioSourceShotAFX long_cheering_AFX;
	private UnityAudioSourceShotAFX short_cheering_AFX;
	private UnityAudioSourceShotAFX wheel_spinning_AFX;
	private UnityAudioSourceShotAFX balance_increasing_AFX;
	private UnityAudioSourceShotAFX common_freespin_end_AFX;
	private UnityAudioSourceShotAFX common_freespin_got_AFX;
	private AudioCenterAFX dog_respin_bind_reel_AFX;
	private AudioCenterAFX dog_respin_unbind_reel_AFX;
	private AudioCenterAFX dog_feature_wild_stay_AFX;
	private UnityAudioSourceShotAFX enter_slot_game_AFX;
	private UnityAudioSourceShotAFX level_up_2_AFX;
	private UnityAudioSourceShotAFX enter_slot_loading_AFX;
	private UnityAudioSourceShotAFX jackpot_notification_AFX;
	private UnityAudioSourceShotAFX leprechaun_freespin_end_AFX;
	private UnityAudioSourceShotAFX leprechaun_freespin_got_AFX;
	private UnityAudioSourceBGMAFX loop_welcome_fb_login_AFX;
	private UnityAudioSourceShotAFX neighbor_slot_AFX;
	private AudioCenterAFX curcurtain_drawn_AFX;
	private UnityAudioSourceShotAFX wheel_entering_AFX;
	private UnityAudioSourceShotAFX wheel_exiting_AFX;
	private UnityAudioSourceShotAFX evdenor_vox_AFX;

	private EvdeNor.WinAFX win_AFX;

	private SlotAFXBuilder slotAFXBuilder = new SlotAFXBuilder();

	public SlotAudios()
	{
	}

	/// [All]
	public void SetupForAll()
	{
		// The setting is applied before building, so the effects below start in the saved state,
		// since they take the builder's state on creation.
		slotAFXBuilder.SetOn(GameData.Instance.SoundSetting);

		// The null checks keep repeated calls from adding more AudioSource components. The effects
		// below are still rebuilt on every call.
		if (null == sceneBGM_AS)
			sceneBGM_AS = VeldaTix.Framework.Audio.UnityGameAudios.AddBGM_AudioSource(gameObject);

		if (null == shot_AS)
			shot_AS = VeldaTix.Framework.Audio.UnityGameAudios.AddAudioSource(gameObject);

		shot_AS.playOnAwake = false;
		shot_AS.loop = false;

	 	buy_click_AFX = slotAFXBuilder.BuildAudioCenterAFX("buy_click.mp3");
	 	close_click_AFX = slotAFXBuilder.BuildAudioCenterAFX("close_click.mp3");
	 	ui_click_AFX = slotAFXBuilder.BuildAudioCenterAFX("ui_click.mp3");
		balance_increasing_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "balance_increasing", this);
		jackpot_notification_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "jackpot_notification", this);
	}

	/// [Wheel]
	public void SetupForWheel()
	{
		short_cheering_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "short_cheering", this);
		long_cheering_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "long_cheering", this);

		wheel_spinning_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "wheel_spinning", this);
	}
	/// [Lobby]
	public void SetupForLobby()
	{
		sceneBGM_AFX = slotAFXBuilder.BuildBGM_AFX(sceneBGM_AS, lobbyBGM);

		if (null == loginFB_AS)
			loginFB_AS = VeldaTix.Framework.Audio.UnityGameAudios.AddBGM_AudioSource(gameObject);

		loop_welcome_fb_login_AFX = slotAFXBuilder.BuildBGM_AFX(
			loginFB_AS,
			Resources.Load<AudioClip>("EvdeNor/ShotAFX/loop_welcome_fb_login")
			);
		// slot_click is built here but released in RecycleForSlot, not RecycleForLobby.
		slot_click_AFX = slotAFXBuilder.BuildAudioCenterAFX("slot_click.mp3");
		// This field is also assigned in SetupForSlot, so it holds whichever was built last.
		// RecycleForLobby and RecycleForSlot both release that one object.
		btn_in_paytable_click_AFX = slotAFXBuilder.BuildAudioCenterAFX("btn_in_paytable_click.mp3");
		neighbor_slot_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "neighbor_slot");
		curcurtain_drawn_AFX = slotAFXBuilder.BuildAudioCenterAFX("curtain_drawn.mp3");
		evdenor_vox_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "evdenor_vox");
		wheel_entering_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "wheel_entering");
		wheel_exiting_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "wheel_exiting");
	}
	/// [LoadSlot]
	public void SetupForLoadSlot()
	{
		// This effect is built only once and never recycled, so it stays in the builder for the
		// object's lifetime.
		if (enter_slot_loading_AFX == null)
			enter_slot_loading_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "enter_slot_loading");
	}

	/// [Slot]
	public void SetupForSlot()
	{
		bigger_bet_AFX = slotAFXBuilder.BuildAudioCenterAFX("bigger_bet.mp3");
	 	btn_in_paytable_click_AFX = slotAFXBuilder.BuildAudioCenterAFX("btn_in_paytable_click.mp3");
	 	max_bet_AFX = slotAFXBuilder.BuildAudioCenterAFX("max_bet.mp3");
	 	paytable_click_AFX = slotAFXBuilder.BuildAudioCenterAFX("paytable_click.mp3");
	 	reel_expecting_normal_stop_AFX = slotAFXBuilder.BuildAudioCenterAFX("reel_expecting_normal_stop.mp3");
	 	reel_expecting_scatter_stop_AFX = slotAFXBuilder.BuildAudioCenterAFX("reel_expecting_scatter_stop.mp3");
	 	reel_stop_AFX = slotAFXBuilder.BuildAudioCenterAFX("reel_stop.mp3");
	 	scatter_stop_1_AFX = slotAFXBuilder.BuildAudioCenterAFX("scatter_stop_1.mp3");
	 	scatter_stop_2_AFX = slotAFXBuilder.BuildAudioCenterAFX("scatter_stop_2.mp3");
	 	smaller_bet_AFX = slotAFXBuilder.BuildAudioCenterAFX("smaller_bet.mp3");
	 	spin_click_AFX = slotAFXBuilder.BuildAudioCenterAFX("spin_click.mp3");
		common_freespin_end_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "common_freespin_end", this);
		common_freespin_got_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "common_freespin_got", this);
		enter_slot_game_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "enter_slot_game", this);
		level_up_2_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "level_up_2", this);

		// Loop is off, so each win clip plays once and matches the length that PlayWinAFX returns.
		if (animationWinBGM_AS == null)
		{
			animationWinBGM_AS = VeldaTix.Framework.Audio.UnityGameAudios.AddBGM_AudioSource(gameObject);
			animationWinBGM_AS.playOnAwake = false;
			animationWinBGM_AS.loop = false;
		}

		// A new WinAFX is built on each slot setup, and all of them share this one source.
		win_AFX = slotAFXBuilder.BuildWinAFX(animationWinBGM_AS);
	}

	/// [Leprechaun]
	public void SetupForLeprechaun()
	{
		leprechaun_freespin_end_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "leprechaun_freespin_end");
		leprechaun_freespin_got_AFX = slotAFXBuilder.BuildShotAFX(shot_AS, "leprechaun_freespin_got");
	}

	/// [LuckyWinnie]
	public void SetupForLuckyWinnie()
	{
		dog_respin_bind_reel_AFX = slotAFXBuilder.BuildAudioCenterAFX("dog_respin_bind_reel.mp3");
	 	dog_respin_unbind_reel_AFX = slotAFXBuilder.BuildAudioCenterAFX("dog_respin_unbind_reel.mp3");
	 	dog_feature_wild_stay_AFX = slotAFXBuilder.BuildAudioCenterAFX("dog_feature_wild_stay.mp3");
	}

	public void RecycleForLobby()
	{
	 	slotAFXBuilder.Recycle(sceneBGM_AFX);
		// Only this field and loop_welcome_fb_login_AFX are cleared on recycle. That is what lets
		// Play_loop_welcome_fb_login return quietly afterwards, while the other fields keep their
		// recycled objects.
		sceneBGM_AFX = null;
		slotAFXBuilder.Recycle(loop_welcome_fb_login_AFX);
		loop_welcome_fb_login_AFX = null;
	 	slotAFXBuilder.Recycle(curcurtain_drawn_AFX);
		slotAFXBuilder.Recycle(btn_in_paytable_click_AFX);
		slotAFXBuilder.Recycle(neighbor_slot_AFX);
		slotAFXBuilder.Recycle(evdenor_vox_AFX);
		slotAFXBuilder.Recycle(wheel_entering_AFX);
		slotAFXBuilder.Recycle(wheel_exiting_AFX);
	}

	public void RecycleForWheel()
	{
		// These shot effects go to the UnityAFX overload, so they are stopped, not unloaded.
		slotAFXBuilder.Recycle(short_cheering_AFX);
		slotAFXBuilder.Recycle(long_cheering_AFX);
		slotAFXBuilder.Recycle(wheel_spinning_AFX);
	}

	public void RecycleForLoadSlot()
	{
	}

	public void RecycleForSlot()
	{
	 	slotAFXBuilder.Recycle(bigger_bet_AFX);
	 	slotAFXBuilder.Recycle(btn_in_paytable_click_AFX);
	 	slotAFXBuilder.Recycle(max_bet_AFX);
	 	slotAFXBuilder.Recycle(paytable_click_AFX);
	 	slotAFXBuilder.Recycle(reel_expecting_normal_stop_AFX);
	 	slotAFXBuilder.Recycle(reel_expecting_scatter_stop_AFX);
	 	slotAFXBuilder.Recycle(reel_stop_AFX);
	 	slotAFXBuilder.Recycle(scatter_stop_1_AFX);
	 	slotAFXBuilder.Recycle(scatter_stop_2_AFX);
	 	slotAFXBuilder.Recycle(slot_click_AFX);
	 	slotAFXBuilder.Recycle(smaller_bet_AFX);
	 	slotAFXBuilder.Recycle(spin_click_AFX);
		// win_AFX goes to the UnityAFX overload, so recycling runs its fading stop instead of
		// unloading anything.
		slotAFXBuilder.Recycle(win_AFX);
		slotAFXBuilder.Recycle(common_freespin_end_AFX);
		slotAFXBuilder.Recycle(common_freespin_got_AFX);
		slotAFXBuilder.Recycle(enter_slot_game_AFX);
		slotAFXBuilder.Recycle(level_up_2_AFX);
	}

	public void RecycleForLeprechaun()
	{
		slotAFXBuilder.Recycle(leprechaun_freespin_end_AFX);
		slotAFXBuilder.Recycle(leprechaun_freespin_got_AFX);
	}

	public void RecycleForLuckyWinnie()
	{
		slotAFXBuilder.Recycle(dog_respin_bind_reel_AFX);
		slotAFXBuilder.Recycle(dog_respin_unbind_reel_AFX);
		slotAFXBuilder.Recycle(dog_feature_wild_stay_AFX);
	}

	public override void OnEvent(SettingAudio e)
	{
		// This keeps every live effect in step with the audio setting. Effects built later pick up
		// the state from the builder.
		slotAFXBuilder.SetOn(e.on);
	}

	public void Play_bigger_bet()
	{
		bigger_bet_AFX.Play();
	}
	public void Play_btn_in_paytable_click()
	{
		btn_in_paytable_click_AFX.Play();
	}
	public void Play_buy_click()
	{
		buy_click_AFX.Play();
	}
	public void Play_close_click()
	{
		close_click_AFX.Play();
	}
	public void Play_max_bet()
	{
		max_bet_AFX.Play();
	}
	public void Play_paytable_click()
	{
		paytable_click_AFX.Play();
	}
	public void Play_reel_expecting_stop(int exceptingSymbolCount)
	{
		// Any positive count picks the scatter sound; zero or a negative count picks the normal
		// one.
		if (exceptingSymbolCount > 0)
			Play_reel_expecting_scatter_stop();
		else
			Play_reel_expecting_normal_stop();
	}
	public void Play_reel_expecting_normal_stop()
	{
		reel_expecting_normal_stop_AFX.Play();
	}
	public void Play_reel_expecting_scatter_stop()
	{
		reel_expecting_scatter_stop_AFX.Play();
	}
	public void Play_reel_stop()
	{
		reel_stop_AFX.Play();
	}
	public void Play_scatter_stop(int scatterCount)
	{
		// Only a count of exactly 1 uses the first clip. A count of 2, 0, 3 or anything else uses
		// the second.
		if (scatterCount == 1)
			Play_scatter_stop_1();
		else if (scatterCount == 2)
			Play_scatter_stop_2();
		else
			Play_scatter_stop_2();
	}

	public void Play_scatter_stop_1()
	{
		scatter_stop_1_AFX.Play();
	}
	public void Play_scatter_stop_2()
	{
		scatter_stop_2_AFX.Play();
	}
	public void Play_slot_click()
	{
		slot_click_AFX.Play();
	}
	public void Play_smaller_bet()
	{
		smaller_bet_AFX.Play();
	}
	public void Play_spin_click()
	{
		spin_click_AFX.Play();
	}

	public void Play_ui_click()
	{
		ui_click_AFX.Play(1);
	}

	public void Play_sceneBGM()
	{
		// This throws if called before SetupForLobby or after RecycleForLobby, since both leave
		// sceneBGM_AFX null.
		sceneBGM_AFX.Play();
	}

	public void Set_Evdenor_vox(float volume)
	{
	}

	public void Play_Evdenor_vox()
	{
	}
	public void Set_sceneBGM(float volume)
	{
		sceneBGM_AFX.SetVolume(volume);
	}
	public void Play_balance_increasing(bool play)
	{
		// Passing false stops the sound instead of just skipping it.
		if (play)
			balance_increasing_AFX.Play();
		else
			balance_increasing_AFX.Stop();
	}
	public void Play_common_freespin_end(bool play = true)
	{
		if (play)
			common_freespin_end_AFX.Play();
		else
			common_freespin_end_AFX.Stop();
	}
	public void Play_common_freespin_got(bool play = true)
	{
		if (play)
			common_freespin_got_AFX.Play();
		else
			common_freespin_got_AFX.Stop();
	}

	public void Play_dog_respin_bind_reel()
	{
		dog_respin_bind_reel_AFX.Play();
	}
	public void Play_dog_respin_unbind_reel()
	{
		dog_respin_unbind_reel_AFX.Play();
	}
	public void Play_dog_feature_wild_stay()
	{
		dog_feature_wild_stay_AFX.Play();
	}

	public void Play_enter_slot_game()
	{
		enter_slot_game_AFX.Play();
	}
	public void Play_enter_slot_loading()
	{
		enter_slot_loading_AFX.Play();
	}

	public void Play_jackpot_notification()
	{
		jackpot_notification_AFX.Play();
	}

	public void Play_leprechaun_freespin_end()
	{
		leprechaun_freespin_end_AFX.Play();
	}

	public void Play_leprechaun_freespin_got()
	{
		leprechaun_freespin_got_AFX.Play();
	}

	public void Play_loop_welcome_fb_login(bool play)
	{
		// Unlike the other Play methods, this one checks for null, so it is harmless before
		// SetupForLobby or after RecycleForLobby.
		if (loop_welcome_fb_login_AFX == null) {
			return;
		}
		if (play)
			loop_welcome_fb_login_AFX.Play();
		else
			loop_welcome_fb_login_AFX.Stop();
	}
	public void Play_neighbor_slot()
	{
		neighbor_slot_AFX.Play();
	}

	public float PlayWinAFX(float winOdds)
	{
		// Returns the clip length in seconds, or 0 when the odds are not positive and nothing
		// plays.
		return win_AFX.Play(winOdds);
	}
	public void StopWinAFX()
	{
		// Goes through WinAFX.Stop, which fades out over 0.3 seconds only if a clip is set and
		// playing.
		win_AFX.Stop();
	}

	public void Play_curtain_drawn()
	{
		curcurtain_drawn_AFX.Play();
	}

	public void Play_wheel_entering()
	{
		wheel_entering_AFX.Play();
	}

	public void Play_wheel_exiting()
	{
		wheel_exiting_AFX.Play();
	}

	public void Play_wheel_spinning()
	{
		wheel_spinning_AFX.Play();
	}

	public void Play_short_cheering()
	{
		short_cheering_AFX.Play();
	}

	public void Play_long_cheering()
	{
		long_cheering_AFX.Play();
	}

	public void Play_level_up()
	{
		level_up_2_AFX.Play();
	}

	public void StopShotAFX()
	{
		// Stops the shared one-shot source directly, rather than stopping any single effect.
		shot_AS.Stop();
	}

}
