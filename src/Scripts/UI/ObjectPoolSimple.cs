/*
 * Two pools of prefab instances: ObjectPoolSimple is a component that fills itself at Start, and
 * SimpleObjectPool is a plain class whose caller sets transformCache and calls Initialize. Both
 * keep idle objects inactive on a stack under transformCache and track handed-out ones in a list;
 * New pops or instantiates one and activates it, and Return deactivates it and parks it back under
 * the pool. Clear destroys both sets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolSimple : BaseObjectPoolSimple
{
    public GameObject prefab;
    public int initialCapacity;
    Transform _transform;
    Stack<GameObject> avaiable = new Stack<GameObject>();
    List<GameObject> used = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    private Transform transformCache
    {
        get
        {
            if (_transform == null)
            {
                _transform = transform;
            }
            return _transform;
        }
    }

    public void Initialize()
    {
        // Counts idle and handed-out objects, so repeated calls only top up to initialCapacity,
        // e.g. capacity 5 with 3 existing adds 2.
        int count = initialCapacity - (avaiable.Count + used.Count);
        for (int i = 0; i < count; i++)
            AddAvaiable(prefab);
    }
    public override GameObject New()
    {
        if (avaiable.Count == 0)
        {
            // If prefab is null nothing is added, and Pop on the empty stack throws.
            AddAvaiable(prefab);
        }
        GameObject retObj = avaiable.Pop();
        used.Add(retObj);
        retObj.SetActive(true);
        return retObj;
    }
    public override void Return(GameObject gobj)
    {
        gobj.SetActive(false);
        // Reparenting takes the object out of whatever layout held it, which loops that drain
        // children depend on.
        gobj.transform.SetParent(transformCache);
        used.Remove(gobj);
        avaiable.Push(gobj);
    }

    public override void Clear()
    {
        foreach (var item in avaiable)
        {
            Destroy(item);
        }
        avaiable.Clear();

        foreach (var item in used)
        {
            Destroy(item);
        }
        used.Clear();
    }

    void AddAvaiable(GameObject prefab)
    {
        if (prefab == null)
        {
            return;
        }
        GameObject newObj = Instantiate(prefab, transformCache);
        // Named by the total count at creation, so the third object is "id2".
        newObj.name = "id" + (avaiable.Count + used.Count);
        if (newObj.activeSelf) newObj.SetActive(false);
        avaiable.Push(newObj);
    }


}
public class SimpleObjectPool
{
    public GameObject prefab;
    public int initialCapacity;

    public Transform transformCache;
    Stack<GameObject> avaiable = new Stack<GameObject>();
    List<GameObject> used = new List<GameObject>();

    public void Initialize()
    {
        int count = initialCapacity - (avaiable.Count + used.Count);
        for (int i = 0; i < count; i++)
            AddAvaiable(prefab);
    }
    /// <summary>
    /// Returns the object New would hand out next without taking it, creating one if none is idle.
    /// </summary>
    public GameObject Peek()
    {
        if (avaiable.Count == 0)
        {
            AddAvaiable(prefab);
        }
        return avaiable.Peek();
    }
    public GameObject New()
    {
        if (avaiable.Count == 0)
        {
            AddAvaiable(prefab);
        }
        GameObject retObj = avaiable.Pop();
        used.Add(retObj);
        retObj.SetActive(true);
        return retObj;
    }

    /// <summary>
    /// return with parent and localPosition is zero.
    /// </summary>
    /// <returns></returns>
    public GameObject New(Transform parent)
    {
        GameObject newObj = New();
        newObj.transform.SetParent(parent);
        // Only the local position is reset; rotation and scale are not touched here.
        newObj.transform.localPosition = Vector3.zero;
        return newObj;
    }

    public void Return(GameObject gobj)
    {
        gobj.SetActive(false);
        gobj.transform.SetParent(transformCache);
        used.Remove(gobj);
        avaiable.Push(gobj);
    }

    public void Clear()
    {
        foreach (var item in avaiable)
        {
            GameObject.Destroy(item);
        }
        avaiable.Clear();

        foreach (var item in used)
        {
            GameObject.Destroy(item);
        }
        used.Clear();
    }

    void AddAvaiable(GameObject prefab)
    {
        if (prefab == null)
        {
            return;
        }
        // New objects are parented to transformCache, so it should be set before Initialize.
        GameObject newObj = GameObject.Instantiate(prefab, transformCache);
        newObj.name = "id" + (avaiable.Count + used.Count);
        if (newObj.activeSelf) newObj.SetActive(false);
        avaiable.Push(newObj);
    }


}
