/*
 * Loads game bundles from StreamingAssets/GameBundles through WWW and caches them in the base
 * dictionary. Load starts coroutines that skip ids already cached, store each new bundle and then
 * raise the loaded events. LoadBundle has a callback form and a blocking form, and CreateLoad
 * returns a bare request for the caller to drive. monoCxt must be set before any coroutine-based
 * call.
 */
namespace EvdeNor {
	using System;
	using System.Collections;
	using UnityEngine;

	public class PresetAssetBundleManager : BaseAssetBundleManager {
	    public override void Load(params string[] ids) {
	        base.Load(ids);
	        monoCxt.StartCoroutine(_LoadAll(ids));
	    }

	    IEnumerator _LoadAll(string[] ids) {
	        foreach (string id in ids) {
	            if (!Has(id)) {
	                // Bundles load one after another. onLoadedAll fires after the last one with
	                // the full id list, including ids that were already cached.
	                yield return DoLoad(id);
	            }
	        }
	        NotifyLoadedAll(ids);
	    }

	    public override void Load(string id) {
	        base.Load(id);
	        monoCxt.StartCoroutine(_Load(id));
	    }

	    IEnumerator _Load(string id) {
	        if (!Has(id)) {
	            yield return DoLoad(id);
	        }
	        // Fires even when the bundle was already cached, so listeners also hear about ids that
	        // needed no load.
	        NotifyLoaded(id);
	    }

	    IEnumerator DoLoad(string id) {
	        string path = Path(id);
	        WWW www = new WWW(path);
	        yield return www;
	        // If the load failed, the bundle is null and Put ignores it, but the notify that
	        // follows still runs with nothing cached.
	        AssetBundle bundle = www.assetBundle;
	        Put(id, bundle);
	        www.Dispose();
	    }

	    public override string Path(string id) {
	        string filename = "GameBundles/" + id;
	        return System.IO.Path.Combine(Application.streamingAssetsPath, filename);
	    }
	    
	    public void LoadBundle(string id, System.Action<AssetBundle> onComplete) {
	        monoCxt.StartCoroutine(DoLoad(id, onComplete));
	    }

	    IEnumerator DoLoad(string id, System.Action<AssetBundle> onComplete) {
	        string path = Path(id);
	        WWW www = new WWW(path);
	        yield return www;
	        AssetBundle bundle = www.assetBundle;
	        // There is no Has check here, so loading an id that is already cached makes the
	        // dictionary Add inside Put throw.
	        if (bundle != null) {
	            Put(id, bundle);
	        }
	        www.Dispose();
	        if (onComplete != null) {
	            // The callback receives null when the load failed.
	            onComplete(bundle);
	        }
	    }
	    
	    public WWW CreateLoad(string id) {
	        return new WWW(Path(id));
	    }
	    
	    public AssetBundle LoadBundle(string id) {
	        if (idToBundle.ContainsKey(id)) {
	            return Get(id);
	        }
	        string path = Path(id);
	        WWW www = new WWW(path);
	        // Spins on the calling thread until the request reports done, so the frame is held for
	        // the whole load.
	        while (!www.isDone) {}
	        AssetBundle bundle = www.assetBundle;
	        if (bundle != null) {
	            Put(id, bundle);
	        }
	        www.Dispose();
	        return bundle;
	    }

	    /// <summary>
	    /// Bundle ids are lowercased enum names, and the second form appends _load; for example,
	    /// Leprechaun gives leprechaun and leprechaun_load.
	    /// </summary>
	    public static string GetSlotBundleId(SlotsGameType slot) {
	        return slot.ToString().ToLower();
	    }

	    public static string GetLoadSlotBundleId(SlotsGameType slot) {
	        string id = slot.ToString().ToLower();
	        return string.Format("{0}{1}", id, "_load");
	    }
	}
}
