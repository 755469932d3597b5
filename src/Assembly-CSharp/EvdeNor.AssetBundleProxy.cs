/*
 * Loads typed assets from a Unity AssetBundle, either directly or through a coroutine that passes
 * the asset to a callback once the async request ends. An instance wraps one bundle that With can
 * swap. The static overloads take the bundle as an argument, and the bundle managers call those.
 */
namespace EvdeNor {
	using System;
	using System.Collections;
	using UnityEngine;

	public class AssetBundleProxy {
	    AssetBundle assetBundle;

	    public AssetBundleProxy(AssetBundle bundle) {
	        assetBundle = bundle;
	    }

	    public AssetBundleProxy With(AssetBundle bundle) {
	        assetBundle = bundle;
	        return this;
	    }

	    public T LoadAsset<T>(string name) where T : UnityEngine.Object {
	        return LoadAsset<T>(assetBundle, name);
	    }
	    
	    public static IEnumerator Load<T>(AssetBundle assetBundle, string name, Action<T> complete) where T : UnityEngine.Object {
	        AssetBundleRequest req = assetBundle.LoadAssetAsync<T>(name);
	        // Yielding the request suspends the coroutine until Unity finishes the load; req.asset
	        // is null when no asset of that name and type exists.
	        yield return req;
	        if (complete != null) {
	            complete((T) req.asset);
	        }
	    }

	    public static void LoadAssetAsync<T>(AssetBundle assetBundle, string name, Action<T> complete, MonoBehaviour mono) where T : UnityEngine.Object {
	        mono.StartCoroutine(Load(assetBundle, name, complete));
	    }

	    public static T LoadAsset<T>(AssetBundle assetBundle, string name) where T : UnityEngine.Object {
	        return assetBundle.LoadAsset<T>(name);
	    }
	}
}
