/*
 * Pushes the Rigidbody2D by force2d with AddForce each time the object is enabled.
 */
using UnityEngine;

public class ForcePush : MonoBehaviour
{
    public float x;
    public float y;
    public float z;
    public Vector2 force2d;
    public Vector3 force3d;

    private void OnEnable()
    {
        GetComponent<Rigidbody2D>().AddForce(force2d);
    }
}
