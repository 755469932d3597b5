/*
 * Picks a per-scene animation component by scene name and finds or attaches it on a shared UI
 * panel. AnimationForScene chooses the GUIAnimationController<T> type for the name and returns its
 * Instance. On first access, Instance finds the panel under the Canvas, reuses an existing T
 * component there, or adds one. Callers then call Init on the result. Each closed generic type
 * keeps its own static fields, so the cached panel and component are per T, and OnDestroy clears
 * them so the next access searches again.
 */
using UnityEngine;

public class GUIAnimationFactory : MonoBehaviour
{
    /// <summary>
    /// Names are compared exactly and are case-sensitive; any other name returns null.
    /// </summary>
    public static GUIAnimationFactory AnimationForScene(string sceneName)
    {
        if (sceneName.Equals("SlidingDiamond"))
        {
            return GUIAnimationController<SlidingDiamondAnimation>.Instance;
        }
        else if (sceneName.Equals("MerryChirsmas"))
        {
            return GUIAnimationController<MerryChirsmasAnimationController>.Instance;
        }

        return null;
    }

    public virtual void Init()
    {
        
    }
    
}

public class GUIAnimationController<T> : GUIAnimationFactory where T:MonoBehaviour
{
    /// <summary>
    /// Cached panel that T is attached to, shared by every access to this T.
    /// </summary>
    protected static GameObject animationRoot;
    static string rootName = "Canvas/slotMachineObject/LineContainerAnimationPanel";
    static object _lock = new object();
    protected static T instance=null;

    public GUIAnimationController()
    {
	   
    }

    public override void Init()
    {

    }

    public static T Instance
    {
        get
        {
            if (animationRoot == null)
            {
                // The path is searched from the scene root each time the cache is empty.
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
                    // Reusing an existing component before adding one keeps a single T on the
                    // panel.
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

    void OnDestroy()
    {
        instance = null;
        animationRoot = null;
    }
}
