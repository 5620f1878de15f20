/*
 * Prefix on Resources.Load(string, Type) that answers from CustomAssetManager when it holds the
 * requested path, so registered assets replace the game's own.
 */
using HarmonyLib;
using UnityEngine;

using Object = UnityEngine.Object;
using GTFlow.Core.Managers;

namespace GTFlow.Core.Patches;


[HarmonyPatch(typeof(Resources))]
internal static class Patch_Resources {

    [HarmonyPatch(nameof(Resources.Load), 
        new Type[] { typeof(string), typeof(Il2CppSystem.Type) })]
    [HarmonyPrefix]
    internal static bool LoadPrefix(ref Object __result, string path, Type systemTypeInstance) {
        // The lookup ignores case and the requested type is not checked. Returning false makes
        // Harmony skip the original Load and hand back __result.
        if (!CustomAssetManager.TryGetAsset(path, out var asset))
            return true;

        Entry.Log.LogMessage($"Replaced {path} with custom asset");
        __result = asset;
        return false;
    }
}
