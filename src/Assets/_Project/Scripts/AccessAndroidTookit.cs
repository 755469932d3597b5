/*
 * Declares an empty class whose only member is a public constructor.
 */
using UnityEngine;
using UnityAndroidTookit;

public class AccessAndroidTookit
{

	public AccessAndroidTookit ()
	{

	}
}
