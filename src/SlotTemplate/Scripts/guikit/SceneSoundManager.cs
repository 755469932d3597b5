/*
 * Picks a sound manager per scene. The MerryChirsmas scene gets a subclass that loads its own four
 * reel-spin clips and marks itself as having special sound; every other scene gets the base
 * manager, whose reel-spin clips are null. Each class keeps its own static instance, created on
 * first access by adding a new component to the "Canvas" object.
 */
using UnityEngine;
using System;
using System.Timers;
using UnityEngine.UI;
using DG.Tweening;
using Facebook.Unity;

public class ChirstmasSceneSoundManager:SlotSceneSoundManager
{
    private static ChirstmasSceneSoundManager mIns = null;
    private static object _lock = new object();
    public static new ChirstmasSceneSoundManager Instance
    {
        get
        {
            if (mIns == null)
            {
                lock (_lock)
                {
                    var canvas = GameObject.Find("Canvas");
                    // Always adds a new component instead of looking for an existing one; this
                    // mIns is separate from the base class field of the same name.
                    mIns = canvas.AddComponent<ChirstmasSceneSoundManager>();
                    mIns.SpecialSoundForThisScene = true;
                }
            }
            return mIns;
        }
    }

    public override AudioClip[] newClipForReelSpin()
    {
        AudioClip[] audios = new AudioClip[4];
        for (int i = 0; i < 4; i++)
        {
            // Clip names end in 01 to 04 as i runs from 0 to 3.
            audios[i] = ResourcesEx.Load<AudioClip>("audioclip/MerryChrismas/chrismas_reel_spin_0" + (i + 1).ToString());
        }
        return audios;
    }

}

public class SlotSceneSoundManager : MonoBehaviour {
    private static SlotSceneSoundManager mIns = null;
    private static object _lock = new object();
    public bool SpecialSoundForThisScene = false;

    public static SlotSceneSoundManager SlotSceneSoundManagerForScene(string sceneName)
    {
        if (sceneName.Equals("MerryChirsmas") == true)
        {
           return ChirstmasSceneSoundManager.Instance;
        }
        else
        {
            // Any other scene name gets the shared base instance.
            return Instance;
        }
    }

    public static SlotSceneSoundManager Instance {
        get {
            if (mIns == null) {
                    lock (_lock) {
                    var canvas = GameObject.Find("Canvas");
                    mIns = canvas.AddComponent<SlotSceneSoundManager>();

                }
            }
            return mIns;
        }
    }


    public virtual AudioClip[] newClipForReelSpin() {
        return null;
    }
}
