/*
 * Base class for per-scene layout hooks, with a lookup from scene name to instance; every hook is
 * empty here and a scene type overrides the ones it needs. The generic factory gives each scene
 * type a singleton that is created on first use on the "Canvas" object.
 */
using UnityEngine.UI;
using System;
using UnityEngine;


public class SceneViewAppearence : MonoBehaviour
{
    public static SceneViewAppearence ViewAppearenceForScene(string sceneName)
    {
        // Returns null for any other scene name, so callers must handle the case of no appearance.
        if (sceneName.Equals("SlidingDiamond") == true)
        {
            return SceneViewAppearenceFactory<SlidingDiamondAppearence>.Instance;
        }
        else if (sceneName.Equals("MerryChirsmas") == true)
        {
            return SceneViewAppearenceFactory<MerryChrismasAppearence>.Instance;
        }
        else
        {
            return null;
        }
    }

    public virtual void SetupViewAppearence()
    {

    }

    public virtual void SetupLineFrame(RectTransform[] lines)
    {

    }


    public virtual void SetuplineHalosFrame(RectTransform[] lineHalos)
    {

    }

    public virtual void SetupbigHaloFrame(RectTransform bigHalo)
    {

    }

     public virtual void SetupDecoration()
     {
        
     }

     public virtual void SetupPaylineImage(Image payline)
     {
         
     }


}

public class SceneViewAppearenceFactory<T> : SceneViewAppearence where T : MonoBehaviour
{
    protected static GameObject animationRoot;
    protected static T instance;

    private static string rootName = "Canvas";
    private static object _lock = new object();

    public static T Instance
    {
        get
        {
            // animationRoot and instance are static per closed generic type, so each T keeps its
            // own pair. If no Canvas exists, the message is logged and the GetComponent call below
            // throws.
            if (animationRoot == null)
            {
                animationRoot = GameObject.Find(rootName);
                if (animationRoot == null)
                {
                    Debug.Log("please create a gameobject named " + rootName);
                }
            }
            if (instance == null)
            {
                lock (_lock)
                {
                    // An existing component is reused before one is added, so repeated lookups
                    // never stack components.
                    instance = animationRoot.GetComponent<T>();
                    if (instance == null)
                    {
                        instance = animationRoot.AddComponent<T>();
                    }
                }
            }
            return instance;
        }
        set { instance = value; }
    }
}
