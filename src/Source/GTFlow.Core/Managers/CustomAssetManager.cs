/*
 * Case-insensitive registry of custom Unity assets, keyed by full asset path. LoadAssetsFromBundle
 * fills it from a bundle. Each added asset is also put into the game's AssetShardManager lookup
 * under its upper-cased name. The Resources.Load patch reads from here. The typed getters cast
 * through the Il2Cpp TryCast helper and yield default when the name is unknown or the type does
 * not match.
 */
using GTFlow.Core.Utilities;
using UnityEngine;

namespace GTFlow.Core.Managers;


public static class CustomAssetManager {

    /// <summary>
    /// Keys are lowercased on both insert and lookup, so "A/B.prefab" and "a/b.prefab" name the
    /// same entry.
    /// </summary>
    static readonly Dictionary<string, UnityEngine.Object> Assets = new();

    public static string[] AssetNames { get => Assets.Keys.ToArray(); }

    public static bool AddAsset(string fullName, UnityEngine.Object asset) {
        // A duplicate name returns false and leaves the first asset in place. A null name becomes
        // a null key, which Dictionary rejects with ArgumentNullException. The result of the
        // game-lookup TryAdd is ignored.
        if (Assets.TryAdd(fullName?.ToLower(), asset)) {
            AssetShards.AssetShardManager.s_loadedAssetsLookup.TryAdd(fullName?.ToUpper(), asset);
            Entry.Log.LogDebug($"Added custom asset {fullName?.ToLower()}");
            return true;
        }
        return false;
    }

    public static UnityEngine.Object GetAsset(string fullName) {
        if (Assets.TryGetValue(fullName.ToLower(), out var asset)) {
            return asset;
        }
        return null;
    }
    public static T GetAsset<T>(string fullName)
        where T : UnityEngine.Object => TryGetAsset(fullName, out UnityEngine.Object u)
            && u.TryCast<T>(out var casted)
                ? casted
                : default;

    /// <summary>
    /// Keeps the given names in order without duplicates, then appends registered names not already
    /// present, e.g. ["a","b"] with registered ["b","c"] gives ["a","b","c"].
    /// </summary>
    public static IEnumerable<string> AssetUnion(IEnumerable<string> names)
        => names.Union(AssetNames).ToArray();

    public static bool TryGetAsset(string fullName, out UnityEngine.Object asset) 
        => Assets.TryGetValue(fullName.ToLower(), out asset);

    public static bool TryGetAsset<T>(string fullName, out T asset)
        where T : UnityEngine.Object
    {
        asset = default;
        return TryGetAsset(fullName, out UnityEngine.Object found)
            && found.TryCast<T>(out asset);
    }

    public static bool HasAsset(string fullName) 
        => Assets.ContainsKey(fullName?.ToLower());

    public static void LoadAssetsFromBundle(AssetBundle bundle) {

        var names = bundle.GetAllAssetNames();
        for (int i = 0, j = names.Count; i < j; i++) {
            string name = names[i];
            // Names already registered are skipped before loading, so the first bundle to supply a
            // name wins.
            if (HasAsset(name)) {
                Entry.Log.LogError($"Skipped asset {name} since it already exists!");
                continue;
            }

            if (!bundle.TryLoadAsset(name, out var asset)) {
                Entry.Log.LogError($"Failed to load asset {name} {bundle}");
                continue;
            }
            if (!AddAsset(name, asset)) {
                Entry.Log.LogError($"Failed to load asset {name} {bundle} ???");
                continue;
            }

        }

    }



}
