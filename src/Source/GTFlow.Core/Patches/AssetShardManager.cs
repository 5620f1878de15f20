/*
 * Harmony postfix on AssetShardManager.Setup: once setup runs, each file in the AssetBundles
 * folder is loaded as a bundle. Its assets are registered with CustomAssetManager, which also
 * enters them into the game's loaded-asset lookup. A file that fails to load is logged by name and
 * skipped.
 */
using HarmonyLib;
using AssetShards;

using GTFlow.Core.Utilities;
using GTFlow.Core.Managers;

namespace GTFlow.Core.Patches;


[HarmonyPatch(typeof(AssetShardManager))]
internal static class Patch_AssetShardManager {

    [HarmonyPatch(nameof(AssetShardManager.Setup))]
    [HarmonyPostfix]
    internal static void SetupPostfix() {

        if (Directory.Exists(Paths.AssetBundles)) {

            var files = Directory.GetFiles(Paths.AssetBundles);

            foreach (var file in files) {

                if (!AssetBundleUtils.TryLoadFromFile(file, out var bundle)) {
                    Entry.Log.LogError($"Failed to load AssetBundle {Path.GetFileNameWithoutExtension(file)}!");
                    continue;
                }

                Entry.Log.LogDebug(AssetBundleUtils.ToString(bundle));
                CustomAssetManager.LoadAssetsFromBundle(bundle);
            }
        }
    }

}
