/*
 * Declares a component holding a private EmitFireLine field, with no behaviour.
 */
using UnityEngine;
using UnityEngine.Events;

public class WinFireworks : MonoBehaviour
{
    EmitFireLine fireLine;

}
