// Replacement for the AssetBundleManager script: no bundle can be had here (no server), so every lookup gives null.
using System.Collections;
using UnityEngine;

public static class AssetBundleManager
{
    public static IEnumerator downloadAssetBundle(string url, int version)
    {
        Debug.Log("AssetBundleManager: cannot download " + url);
        yield break;
    }

    // Null: the scripts then take their offline markers.
    public static AssetBundle getAssetBundle(string url, int version)
    {
        return null;
    }
}
