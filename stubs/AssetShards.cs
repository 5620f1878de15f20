// Stand-in for the game's AssetShards (GTFO's asset-shard manager): its setup, its startup event and its asset lookup.
using System.Runtime.CompilerServices;

namespace AssetShards;

public class AssetShardManager {
    public static Il2CppSystem.Action OnStartupAssetsLoaded;
    public static Dictionary<string, UnityEngine.Object> s_loadedAssetsLookup = new();

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void Setup() { }
}
