/*
 * Defines the symbol record parsed from scene JSON and a generic singleton base. The base keeps
 * one manager component of type T on the GameObject named Canvas, which it finds on first access.
 * Static fields are separate for each closed generic type, so each scene manager has its own
 * instance and root.
 */
using UnityEngine;

[System.Serializable]
public class SymbolEntity
{
    public int id;
    public string type;
    public int wildMultiplier = 1; //only make sence if the symbol type is wild
    /// <summary>
    /// The list is initialized here so parsers can Add categories without creating it.
    /// </summary>
    public System.Collections.Generic.List<string> category = new System.Collections.Generic.List<string>();
}

public class SymbolEntityManagerFactory<T> : SymbolEntityManager where T : MonoBehaviour
{
    private static string rootName = "Canvas";
    protected static GameObject animationRoot;
    protected static T instance;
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
                    Debug.Log("please create a gameobject named " + rootName);
                }
            }

            if (instance == null)
            {
                lock (_lock)
                {

                    // An existing T on Canvas is reused before a new one is added, so the
                    // component is not duplicated.
                    instance = animationRoot.GetComponent<T>();
                    if (instance == null)
                    {
                        instance = animationRoot.AddComponent<T>();
                    }
                }
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }
}
