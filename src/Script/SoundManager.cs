/*
 * Loads audio clips from resources on demand and caches them in one dictionary. Each key is the
 * clip's path relative to its loader's root folder. Clips play on the effect source set up in
 * Awake, or on one of two sources added lazily for 3x3 sounds. Each Play method returns without
 * playing while PlayerData's SoundOn is off. Awake must run before any other member is used, since
 * it creates the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoSingletion<SoundManager> 
{
    private Dictionary<string, AudioClip> _soundDictionary;
    
    private AudioSource[] audioSources;
    private AudioSource bgAudioSource;
    private AudioSource audioSourceEffect;

    
    
    void Awake() 
    {    
        // An AudioSource already on the object is reused as the effect source instead of adding
        // another.
        if (gameObject.GetComponent<AudioSource>() == null) 
        {           
            audioSourceEffect = gameObject.AddComponent<AudioSource>();
        }
        else
        {            
            audioSourceEffect = gameObject.GetComponent<AudioSource>();
        }
        audioSourceEffect.volume = 0.6f;
        _soundDictionary = new Dictionary<string, AudioClip>();
    }

    private void loadAudioClip(string name) {
        if (_soundDictionary.ContainsKey(name))
        {
            return;
        }
        AudioClip clip = ResourcesEx.Load<AudioClip>("audioclip/NEW/" + name);
        // The indexer also stores a null result, so a missing clip is not reloaded.
        _soundDictionary[name] = clip;
    }

    public AudioClip clipForName(string name) 
    {
        if (!_soundDictionary.ContainsKey(name)) {
            loadAudioClip(name);
        }
        return _soundDictionary[name];
    }

    public void PlayAudioEffect(string audioEffectName, bool loop = false)
    {
        if (!MonoSingletion<PlayerData>.Instance.SoundOn)
        {            
            return;
        }

        if (!_soundDictionary.ContainsKey(audioEffectName)) {
            loadAudioClip(audioEffectName);
        }
        // There is one effect source, so a new effect cuts off the one playing.
        audioSourceEffect.clip = _soundDictionary [audioEffectName];
        audioSourceEffect.loop = loop;
        audioSourceEffect.Play();
    }

    public void StopAudioEffect()
    {
        // Stops only the effect source, not the two 3x3 sources.
        audioSourceEffect.Stop();
    }

    public void playAllinSound()
    {
    }

    #region audio implement for 3x3
    private void loadGeneralAudioClip(string name) {
        if (_soundDictionary.ContainsKey(name))
        {
            return;
        }
        // Keys here are the path below "audioclip/", which is what clipForGeneralAudio and
        // PlayLuckVegasSound look up.
        AudioClip clip = ResourcesEx.Load<AudioClip>("audioclip/" + name);
        _soundDictionary[name] = clip;
    }
    private void loadEvdeNorAudioClip(string name) {
        loadGeneralAudioClip("EvdeNor/" + name);
    }

    private void loadEvdeNorSoundsAudioClip(string name) {
        loadEvdeNorAudioClip("Sounds/" + name);
    }

    private void loadEvdeNorShotAFXAudioClip(string name) {
        loadEvdeNorAudioClip("ShotAFX/" + name);
    }

    private void loadEvdeNorWinMusicAudioClip(string name) {
        loadEvdeNorAudioClip("WinMusic/" + name);
    }


    /// <summary>
    /// These key builders mirror the prefixes the loaders above add and must stay in step with
    /// them.
    /// </summary>
    private string generalKeyForName(string name) {
        return name;
    }

    private string evdeNorKeyForName(string name) {
        return "EvdeNor/" + generalKeyForName(name);
    }

    private string evdeNorSoundsKeyForName(string name) {
        return evdeNorKeyForName("Sounds/" + name);
    }

    private string evdeNorShotAFXKeyForName(string name) {
        return evdeNorKeyForName("ShotAFX/" + name);
    }

    private string evdeNorWinMusiceyForName(string name) {
        return evdeNorKeyForName("WinMusic/" + name);
    }

    /// <summary>
    /// Full paths below "audioclip/", for use with PlayLuckVegasSound or clipForGeneralAudio. For
    /// example, Reel_Stop loads "audioclip/EvdeNor/Sounds/reel_stop".
    /// </summary>
    public const string JackPot_Notification = "EvdeNor/ShotAFX/jackpot_notification";
    public const string Balance_Increasing = "EvdeNor/ShotAFX/balance_increasing";
    public const string Curtain_Drawn = "EvdeNor/Sounds/curtain_drawn";
    public const string Common_Freespin_End = "EvdeNor/ShotAFX/common_freespin_end";
    public const string Common_Freespin_Got = "EvdeNor/ShotAFX/common_freespin_got";
    public const string Dog_Respin_Bind_Reel = "EvdeNor/Sounds/dog_respin_bind_reel";
    public const string Dog_Respin_Unbind_Reel = "EvdeNor/Sounds/dog_respin_unbind_reel";
    public const string Enter_Slot_Game = "EvdeNor/ShotAFX/enter_slot_game";
    public const string Enter_Slot_Loading = "EvdeNor/ShotAFX/enter_slot_loading";
    public const string Leprechaun_Freespin_Got = "EvdeNor/ShotAFX/leprechaun_freespin_got";
    public const string Leprechaun_Freespin_End = "EvdeNor/ShotAFX/leprechaun_freespin_end";
    public const string Loop_Welcome_Fb_Login = "EvdeNor/ShotAFX/loop_welcome_fb_login";
    public const string Reel_Expecting_Normal_Stop = "EvdeNor/Sounds/reel_expecting_normal_stop";
    public const string Reel_Expecting_Scatter_Stop = "EvdeNor/Sounds/reel_expecting_scatter_stop";
    public const string Reel_Stop = "EvdeNor/Sounds/reel_stop";
    public const string Scatter_Stop_1 = "EvdeNor/Sounds/scatter_stop_1";
    public const string Scatter_Stop_2 = "EvdeNor/Sounds/scatter_stop_2";
    public const string Spin_Click = "EvdeNor/Sounds/spin_click";

    private AudioSource _afxSource;

    private AudioSource afxSoundAudioSource {
        get {
            if (_afxSource == null) {
                // Added on first use with full volume and no play on awake. loop is then set by
                // each call.
                _afxSource = gameObject.AddComponent<AudioSource>();
                _afxSource.volume = 1f;
                _afxSource.playOnAwake = false;
                _afxSource.loop = false;
            }
            return _afxSource;
        }
    }

    public void PlayAFXSound(string audioEffectName, bool loop = false) {

        if (!MonoSingletion<PlayerData>.Instance.SoundOn) {            
            return;
        }

        if (!_soundDictionary.ContainsKey(audioEffectName)) {
            loadEvdeNorSoundsAudioClip(audioEffectName);
        }
        // The clip is read with the same "EvdeNor/Sounds/" prefix the loader stored it under. For
        // example, "spin_click" is cached as "EvdeNor/Sounds/spin_click".
        afxSoundAudioSource.clip = _soundDictionary [evdeNorSoundsKeyForName (audioEffectName)];
        afxSoundAudioSource.loop = loop;
        afxSoundAudioSource.Play();
    }


    private AudioSource _luckySource;

    private AudioSource EvdeNorAudioSource {
        get {
            if (_luckySource == null) {
                // A separate lazily added source, so these sounds do not interrupt the AFX source.
                _luckySource = gameObject.AddComponent<AudioSource>();
                _luckySource.volume = 1f;
                _luckySource.playOnAwake = false;
                _luckySource.loop = false;
            }
            return _luckySource;
        }
    }
    
    public void PlayLuckVegasSound(string audioEffectName, bool loop = false) {

        if (!MonoSingletion<PlayerData>.Instance.SoundOn) {            
            return;
        }

        if (!_soundDictionary.ContainsKey(audioEffectName)) {
            loadGeneralAudioClip(audioEffectName);
        }
        EvdeNorAudioSource.clip = _soundDictionary [audioEffectName];
        EvdeNorAudioSource.loop = loop;
        EvdeNorAudioSource.Play();
    }


    public AudioClip clipForGeneralAudio(string name) 
    {
        if (!_soundDictionary.ContainsKey(name)) {
            loadGeneralAudioClip(name);
        }
        return _soundDictionary[name];
    }

    #endregion

}
