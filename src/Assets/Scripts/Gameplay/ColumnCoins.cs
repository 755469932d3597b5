/*
 * Serializable data holding a coin count, a position, a rotation and an ObjectPoolSimple.
 */
using UnityEngine;

[System.Serializable]
public class ColumnCoins
{
    public int count;
    public Vector3 pos;
    public ObjectPoolSimple objectPool;
    public Vector3 rotate;
}
