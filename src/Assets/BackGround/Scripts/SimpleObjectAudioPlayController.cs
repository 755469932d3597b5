/*
 * On Start, plays this object's attached AudioSource once, but only when PlayerData's SoundOn flag
 * is true.
 */
using UnityEngine;

public class SimpleObjectAudioPlayController : MonoBehaviour {
    AudioSource audioAttached;

	// Use this for initialization
	void Start () {
        if (CanPlaySound())
        {
            audioAttached = GetComponent<AudioSource>();
            audioAttached.Play();
        }
    }
	
	bool CanPlaySound () {
        return MonoSingletion<PlayerData>.Instance.SoundOn;
	}
}
