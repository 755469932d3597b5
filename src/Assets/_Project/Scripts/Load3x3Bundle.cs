/*
 * Loads the slots3x3 asset bundle from the StreamingAssets folder with WWW, in a coroutine run on
 * the given MonoBehaviour, then hands the bundle to onComplete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using DG.Tweening;

namespace import3x3slot.client
{
	public class Load3x3Bundle
	{
		public WWW www;
		private Coroutine coroutine;
		public Load3x3Bundle ()
		{
		}

		public void Load (Action<AssetBundle> onComplete, MonoBehaviour mono)
		{
			string path = Path.Combine (Application.streamingAssetsPath, "GameBundles3x3/slots3x3");
			coroutine = mono.StartCoroutine (_Load (path, onComplete));
		}

		IEnumerator _Load (string path, Action<AssetBundle> onComplete)
		{
			www = new WWW (path);
			yield return www;
			if (onComplete != null)
				onComplete (www.assetBundle);
		}
	}
}
