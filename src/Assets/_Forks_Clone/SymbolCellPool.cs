/*
 * Keeps one object pool per child of symbolsParent, keyed by that child's index, so a symbol id
 * selects which prefab to copy. Setup must run once before New or Return, since it builds the
 * dictionary they look up.
 */
using System.Collections.Generic;
using UnityEngine;

namespace slotgame.toolkit
{
    public class SymbolCellPool : MonoBehaviour
    {
        public GameObject symbolsParent;

        private Dictionary<int, SimpleObjectPool> dic = new Dictionary<int, SimpleObjectPool>();

        public void Setup()
        {
            var tf = this.transform;
            // Each pool starts with room for four objects and keeps its idle objects under this
            // transform.
            var initialCapacity = 4;
            for (var i = 0; i < symbolsParent.transform.childCount; i++)
            {
                var pool = new SimpleObjectPool();
                pool.initialCapacity = initialCapacity;
                pool.transformCache = tf;
                pool.prefab = symbolsParent.transform.GetChild(i).gameObject;
                pool.Initialize();
                // Dictionary.Add throws on a repeated key, so a second Setup call fails at index
                // 0.
                dic.Add(i, pool);
            }
        }

        public GameObject New(int id)
        {
            // An id with no pool throws KeyNotFoundException.
            return dic[id].New();
        }

        public void Return(int id, GameObject obj)
        {
            // A null object is ignored rather than returned to a pool.
            if (obj != null)
            {
                dic[id].Return(obj);
            }
        }

        public GameObject New(int id, Transform parent)
        {
            return dic[id].New(parent);
        }
    }

    /// <summary>
    /// Serializable pairing of an id and a prefab that can be edited in the Inspector.
    /// </summary>
    [System.Serializable]
    public class KeyToCell
    {
        public int id;
        public GameObject prefab;
    }
}
