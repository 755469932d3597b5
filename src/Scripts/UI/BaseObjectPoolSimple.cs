/*
 * Abstract pool contract: hand out a GameObject, take one back, or discard all.
 */
using UnityEngine;

public abstract class BaseObjectPoolSimple : MonoBehaviour
{
    public abstract GameObject New();
    public abstract void Return(GameObject gobj);
    public abstract void Clear();
}
