/*
 * Declares an empty component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace slotgame.toolkit
{
    public class Template : MonoBehaviour
    {
    }
}
