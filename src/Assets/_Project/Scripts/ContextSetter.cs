/*
 * On Start, calls GameObject.Find and discards what it returns.
 */
using UnityEngine;

public class ContextSetter:MonoBehaviour
{
	public ContextSetter ()
	{

	}
		
	void Start ()
	{
		GameObject.Find (string.Empty);
	}
}
