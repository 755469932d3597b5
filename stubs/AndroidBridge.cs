// Stand-in for Unity's Java bridge (UnityEngine.AndroidJavaClass, UnityEngine.AndroidJavaObject).
// There is no Android here: nothing is called in Java, and every call answers the default
// value of its type (null for objects, false, 0). Only the members the game calls are here.

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected AndroidJavaObject()
        {
        }

        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className)
        {
        }
    }
}
