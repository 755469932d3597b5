/*
 * Base class for per-scene reel-line behaviour: virtual hooks with neutral defaults (null wheel,
 * location 0, no halo) and a scene-name lookup that returns the matching singleton. The factory's
 * Instance finds the "Canvas" object, reuses a T already attached to it or adds one, and caches
 * both in statics per T.
 */
using UnityEngine;
using System;
using System.Linq;

public class SlotLineManager :MonoBehaviour
{
    public Vector3 tileLocalScale;
    public float ghostDivideTile;
    /// <summary>
    /// Lets Init implementations run their setup only once.
    /// </summary>
    public bool didInit;

    public static SlotLineManager LineManagerForScene(string sceneName)
    {
        if (sceneName.Equals("SlidingDiamond") == true)
        {
            return SlotLineManagerFactory<SlidingDiamondLineManager>.Instance;
        }
        else if (sceneName.Equals("MerryChirsmas") == true)
        {
            return SlotLineManagerFactory<MerryChirsmasLineManager>.Instance;
        }
        else
        {
            // Any other scene name gives null.
            return null;
        }
    }

    public virtual void Init()
    {

    }

    public virtual void LineFinishSpinCheck(int indexAtSlot)
    {
       
    }

    public virtual int[] selectdWheelAt(int indexAtSlot)
    {
        return null;
    }

    public virtual int randomLocationForIndex(int indexAtSlot)
    {
        return 0;
    }

    public virtual bool ShouldLineHaloAnimate(int indexAtSlot)
    {
        return false;
    }

    public virtual void ShowLineHaloAnimation(int indexAtSlot)
    {
       
    }

    public static bool ShouldPlayScatterStopSound(int indexAtSlot)
    {
        // Reads the line's middle symbol (OutCome[1]) and looks up its entity; the test is a
        // substring match on category, so any category containing "wild" or "seven" qualifies.
        var outCome = GUISlotMachine.Instance.AllLines[indexAtSlot].OutCome[1];
        SymbolEntity t = GUISlotMachine.Instance.sceneSymbolManager.symbols[outCome];
        if (t.category.Contains("wild") == true || t.category.Contains("seven") == true)
        {
            return true;
        }
        return false;
    }


}

public class SlotLineManagerFactory<T> : SlotLineManager where T : MonoBehaviour
{
    protected static GameObject animationRoot;
    protected static T instance;

    private static string rootName = "Canvas";
    private static object _lock = new object();

    public static T Instance
    {
        get
        {
            if (animationRoot == null)
            {
                animationRoot = GameObject.Find(rootName);
                if (animationRoot == null)
                {
                    // This only logs; with no Canvas, the GetComponent call below throws.
                    Debug.Log("please create a gameobject named " + rootName);
                }
            }
            if (instance == null)
            {
                lock (_lock)
                {
                    instance = animationRoot.GetComponent<T>();
                    if (instance == null)
                    {
                        instance = animationRoot.AddComponent<T>();
                    }
                }
            }
            return instance;
        }
        // The setter lets callers replace or clear the cached instance.
        set { instance = value; }
    }

}
