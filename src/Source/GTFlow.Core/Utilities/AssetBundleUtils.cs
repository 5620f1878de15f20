/*
 * Helpers around Unity AssetBundle: loading a bundle from disk or one asset from it as
 * try-patterns that succeed on a non-null result, and formatting a bundle's asset list.
 */
using System.Text;
using UnityEngine;
using UnhollowerBaseLib;

namespace GTFlow.Core.Utilities;


public static class AssetBundleUtils {

    /// <summary>
    /// Produces a header such as "AssetBundle name[2]" followed by one "| asset" line per name.
    /// Callers invoke it as a static method, because the instance ToString would take precedence
    /// over this extension.
    /// </summary>
    public static string ToString(this AssetBundle bundle) {

        string[] assets = bundle.GetAllAssetNames();

        var sb = new StringBuilder($"AssetBundle {bundle.name}[{assets.Length}]");
        for (int i = 0, j = assets.Length; i < j; ++i) {
            sb.Append($"{Environment.NewLine}| {assets[i]}");
        }
        return sb.ToString();

    }

    public static bool TryLoadFromFile(string path, out AssetBundle bundle) 
        => (bundle = AssetBundle.LoadFromFile(path)) != null;

    public static bool TryLoadAsset(this AssetBundle bundle, string fullName, out UnityEngine.Object asset)
        => (asset = bundle.LoadAsset(fullName)) != null;
}
