using UnityEngine;

/// <summary>
/// The loading page under "Canvas/Loading".
/// </summary>
public class loadingHandler : MonoBehaviour
{
}
