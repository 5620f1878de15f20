// Stand-in for UnityEngine, the game's engine (a plain stand-in, no engine): an AssetBundle is a zip archive, an entry an asset.
using System.IO.Compression;
using System.Runtime.CompilerServices;
using UnhollowerBaseLib;

namespace UnityEngine;

public class Object : Il2CppSystem.Object {
    public string name { get; set; }
}

public class AssetBundle : Object {
    readonly string[] assetNames;

    AssetBundle(string name, string[] assetNames) {
        this.name = name;
        this.assetNames = assetNames;
    }

    // Unity answers null for a file that is no bundle.
    public static AssetBundle LoadFromFile(string path) {
        try {
            using var zip = ZipFile.OpenRead(path);
            return new(Path.GetFileName(path), zip.Entries.Where(entry => entry.Name != "").Select(entry => entry.FullName.ToLowerInvariant()).ToArray());
        } catch (InvalidDataException) {
            return null;
        }
    }

    public Il2CppStringArray GetAllAssetNames() => new(assetNames);

    public Object LoadAsset(string name) => assetNames.Contains(name) ? new Object { name = name } : null;
}

public static class Resources {
    // The game's own resources: the stand-in has none.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static Object Load(string path, Il2CppSystem.Type systemTypeInstance) => null;
}
