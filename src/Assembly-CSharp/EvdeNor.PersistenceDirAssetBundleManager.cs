/*
 * Builds two locations for a bundle id: a download URL string, and a file path under Unity's
 * persistent data directory joined with Path.Combine.
 */
namespace EvdeNor {
	using UnityEngine;

	public class PersistenceDirAssetBundleManager {
	    public PersistenceDirAssetBundleManager() {
	    }

	    public string GetDownloadPath(string id) {
	        return string.Format("http://xxx.xxx.xxx/xxx/", id);
	    }

	    public string GetPersistentPath(string id) {
	        return System.IO.Path.Combine(Application.persistentDataPath, id);
	    }
	}
}
