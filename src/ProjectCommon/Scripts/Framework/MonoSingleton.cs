using UnityEngine;

namespace VeldaTix.Framework
{
    /// <summary>
    /// The one live instance of T: set up once per app run (GameSetup), kept across scene loads, saved on pause and quit.
    /// When none is live, Instance finds or adds it on the host object "MonoSingletionRoot".
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
    {
        static T instance;

        public static T Instance
        {
            get
            {
                // Returns null when no instance is live and no "MonoSingletionRoot" object exists.
                if (instance == null)
                {
                    GameObject root = GameObject.Find("MonoSingletionRoot");
                    if (root != null)
                    {
                        instance = root.GetComponent<T>();
                        if (instance == null)
                        {
                            instance = root.AddComponent<T>();
                        }
                    }
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            // A second copy destroys its whole GameObject, so anything else on that object goes
            // with it.
            if (instance != null && instance != this)
            {
                DestroyImmediate(gameObject);
                return;
            }
            instance = (T)this;
            DontDestroyOnLoad(gameObject);
            GameSetup();
        }

        protected virtual void OnApplicationPause(bool pauseStatus)
        {
            if (pauseStatus)
            {
                SaveState();
            }
        }

        protected virtual void OnApplicationQuit()
        {
            SaveState();
        }

        protected virtual void OnDestroy()
        {
            // Only the live instance clears the static and runs GameDestroy. A destroyed duplicate
            // leaves both alone.
            if (instance == this)
            {
                instance = null;
                GameDestroy();
            }
        }

        protected virtual void GameSetup()
        {
        }

        public virtual void SaveState()
        {
        }

        protected virtual void GameDestroy()
        {
        }
    }
}
