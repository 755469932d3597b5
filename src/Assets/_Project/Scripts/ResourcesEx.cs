/*
 * Lets code load assets from an AssetBundle by Resources-style paths. Init indexes every asset
 * name in the bundle under a key made by cutting a fixed folder prefix and the extension. Load and
 * LoadAll lower-case the requested path, look up the full asset name and load it from the bundle.
 * Init must run before any load, and Release unloads the bundle and clears the index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourcesEx
{
	public static ResourcesEx Instance = new ResourcesEx ();
	AssetBundle bundle;
	/// <summary>
	/// Key: the path after the fixed prefix, without extension. Value: the full asset name in the
	/// bundle.
	/// </summary>
	Dictionary<string, string> resPathToAssetName = new Dictionary<string, string> ();

	public ResourcesEx ()
	{
		
	}

	public void Init (AssetBundle bundle)
	{
		this.bundle = bundle;
		resPathToAssetName.Clear ();
		string[] assetNames = bundle.GetAllAssetNames ();
		foreach (var item in assetNames) {
			string resPath = GetResPath (item);
			// When two assets map to the same key, for example the same name with different
			// extensions, the first one is kept and the others are logged.
			if (resPathToAssetName.ContainsKey (resPath)) {
				Debug.Log ("repeat: " + resPath);
				continue;
			}
			resPathToAssetName.Add (resPath, item);
		}
	}

	public void Release ()
	{
		resPathToAssetName.Clear ();
		// Unload(true) also destroys objects already loaded from the bundle.
		bundle.Unload (true);
		bundle = null;
	}

	public string GetResPath (string assetName)
	{
		// Example: "assets/_fake3x3resource/reels/icon.png" gives "reels/icon". A name with no dot
		// keeps everything after the prefix. The prefix is cut by its length only, not compared.
		int prefix = "Assets/_Fake3x3Resource/".Length;
		int last = assetName.LastIndexOf ('.');
		if (last == -1)
			last = assetName.Length;
		return assetName.Substring (prefix, last - prefix);
	}

	public string GetAssetName (string resPath)
	{
		if (resPathToAssetName.ContainsKey (resPath))
			return resPathToAssetName [resPath];
		return string.Empty;
	}

	public static T Load<T> (string path) where T : Object
	{
		// Bundle asset names are lower case, so the lookup key is lowered too; an unknown path is
		// logged and null is returned.
		string assetName = Instance.GetAssetName (path.ToLower ());
		if (assetName == string.Empty) {
			Debug.Log ("error path: " + path);
			return null;
		}

		return Instance.bundle.LoadAsset<T> (assetName);
	}
	public static T[] LoadAll<T> (string path) where T:Object
	{

		string assetName = Instance.GetAssetName (path.ToLower ());
		if (assetName == string.Empty) {
			Debug.Log ("error path: " + path);
			return null;
		}

		// Returns the asset together with its sub-assets, such as the sprites of a sliced texture.
		return Instance.bundle.LoadAssetWithSubAssets<T> (assetName);
	}
	/// <summary>
	/// Convert the specified objects.
	/// </summary>
	/// <param name="objects">Objects.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	public static T[] Convert<T> (Object[] objects) where T:Object
	{
		// Items that are not of type T become null instead of throwing.
		T[] result = new T[objects.Length];
		for (int i = 0; i < objects.Length; i++) {
			result [i] = objects [i] as T;
		}
		return result;
	}
	/// <summary>
	/// Load the specified path.
	/// </summary>
	public static GameObject Load (string path)
	{
		return Load<GameObject> (path);
	}
}
