using UnityEngine;

/// <summary>
/// Empty component; Start and Update do nothing.
/// </summary>
public class AnimationManager : MonoBehaviour
{
	public AnimationManager ()
	{

	}

	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
	}
}
