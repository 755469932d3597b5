/*
 * Base for bundle managers that keeps loaded AssetBundles in a dictionary keyed by id, with
 * lookup, prefab and asset loading, instantiation and unloading built on that map. Subclasses do
 * the real loading in their Load overrides, store results with Put and call the Notify methods,
 * which raise the public events. The base Load and Download only record the last requested ids.
 * Path is left to subclasses to say where an id's bundle lives, and monoCxt must be set before a
 * subclass starts coroutines on it.
 */
namespace EvdeNor {
	using System;
	using System.Collections.Generic;
	using UnityEngine;

	public abstract class BaseAssetBundleManager : IAssetBundleManager {
	    public event Action<string> onDownloaded;
	    public event Action<string[]> onDownloadedAll;
	    public event Action<string> onLoaded;
	    public event Action<string[]> onLoadedAll;

	    public virtual void RemoveAllListener() {
	        onDownloaded = null;
	        onDownloadedAll = null;
	        onLoaded = null;
	        onLoadedAll = null;
	    }

	    /// <summary>
	    /// Coroutine host for subclasses; it has to be assigned from outside before any loading
	    /// starts.
	    /// </summary>
	    public MonoBehaviour monoCxt;

	    protected Dictionary<string, AssetBundle> idToBundle = new Dictionary<string, AssetBundle>();
	    
	    public virtual bool Has(string id) {
	        return idToBundle.ContainsKey(id);
	    }

	    public virtual bool Has(string bundleId, string path) {
	        // Contains checks the asset path inside the bundle, so this is false both for an
	        // unknown bundle id and for a path the bundle lacks.
	        return idToBundle.ContainsKey(bundleId) && idToBundle[bundleId].Contains(path);
	    }

	    string lastLoadId;
	    public virtual void Load(string id) {
	        lastLoadId = id;
	    }

	    string[] lastLoadIds;
	    public virtual void Load(params string[] ids) {
	        lastLoadIds = ids;
	    }

	    string lastDownloadId;
	    public virtual void Download(string id) {
	        lastDownloadId = id;
	    }

	    string[] lastDownloadIds;
	    public virtual void Download(params string[] ids) {
	        lastDownloadIds = ids;
	    }
	    
	    public virtual void Release(string id) {
	        if (Has(id)) {
	            AssetBundle bundle = Get(id);
	            if (bundle != null) {
	                // Unload(true) also destroys objects already loaded from the bundle, so
	                // anything still using its assets loses them.
	                bundle.Unload(true);
	                idToBundle.Remove(id);
	            }
	        }
	    }
	    public virtual void Release() {
	        // Every stored bundle is unloaded the same way as in Release(id), and the map is
	        // emptied only after the loop because removing entries while enumerating the
	        // dictionary would throw.
	        foreach (KeyValuePair<string, AssetBundle> kv in idToBundle) {
	            AssetBundle bundle = idToBundle[kv.Key];
	            bundle.Unload(true);
	        }
	        idToBundle.Clear();
	    }

	    protected void NotifyLoaded(string id) {
	        if (onLoaded != null) {
	            onLoaded(id);
	        }
	    }

	    protected void NotifyDonwload(string id) {
	        if (onDownloaded != null) {
	            onDownloaded(id);
	        }
	    }

	    protected void NotifyLoadedAll(string[] ids) {
	        if (onLoadedAll != null) {
	            onLoadedAll(ids);
	        }
	    }

	    protected void NotifyDonwloadAll(string[] ids) {
	        if (onDownloadedAll != null) {
	            onDownloadedAll(ids);
	        }
	    }

	    public AssetBundle Get(string id) {
	        if (Has(id)) {
	            return idToBundle[id];
	        }
	        return null;
	    }

	    public GameObject Prefab(string id, string path) {
	        if (!Has(id, path)) {
	            return null;
	        }
	        return AssetBundleProxy.LoadAsset<GameObject>(Get(id), path);
	    }

	    public T LoadAsset<T>(PresetGameAssetBundle id, string path) where T : UnityEngine.Object {
	        // Enum ids become bundle ids by lowercasing their name, so an enum value named Foo
	        // looks up the bundle foo.
	        string file = id.ToString().ToLower();
	        return LoadAsset<T>(file, path);
	    }

	    public T LoadAsset<T>(string id, string path) where T : UnityEngine.Object {
	        if (!Has(id, path)) {
	            return null;
	        }
	        return AssetBundleProxy.LoadAsset<T>(Get(id), path);
	    }

	    public GameObject Prefab(PresetGameAssetBundle id, string path) {
	        return Prefab(id.ToString().ToLower(), path);
	    }

	    public UnityEngine.GameObject Instantiate(string id, Transform parent, string path) {
	        GameObject prefab = Prefab(id, path);
	        if (prefab == null) {
	            return null;
	        }
	        if (parent == null) {
	            return UnityEngine.Object.Instantiate(prefab);
	        }
	        return UnityEngine.Object.Instantiate(prefab, parent);
	    }

	    public UnityEngine.GameObject Instantiate(PresetGameAssetBundle id, Transform parent, string path) {
	        return Instantiate(id.ToString(), parent, path);
	    }

	    public void Put(string id, AssetBundle bundle) {
	        if (string.IsNullOrEmpty(id) || bundle == null) {
	            return;
	        }
	        // Dictionary.Add throws if the id is already stored; null or empty ids and null
	        // bundles are ignored without error.
	        idToBundle.Add(id, bundle);
	    }

	    public void Release(params string[] ids) {
	        foreach (string id in ids) {
	            Release(id);
	        }
	    }

	    /// <summary>
	    /// Deletion does nothing at this level; the params overload forwards each id to the
	    /// single-id Delete that subclasses may override.
	    /// </summary>
	    public virtual void Delete(string id) {}
	    public virtual void Delete() {}
	    public void Delete(params string[] ids) {
	        foreach (string id in ids) {
	            Delete(id);
	        }
	    }

	    public abstract string Path(string id);
	}
}
