/*
 * Builds a throwaway game folder once, with a revision file, two zip bundles that share an asset,
 * a text file that is no bundle, and a valid and an invalid SoundBank. It then points BepInEx at
 * that folder and runs the plug-in's Load and the patched Setup while capturing their console
 * output. Each test checks that output, the Harmony patches or the shared registry against this
 * fixed state. Parallel runs are disabled because Capture swaps the process-wide Console.Out and
 * every test reads the same static registry.
 */
using System.IO.Compression;
using AssetShards;
using GTFlow.Core;
using GTFlow.Core.Managers;
using HarmonyLib;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GTFlow.Tests;

// The plug-in loaded once, in a game folder made here, and the game's calls made as the example makes them.
public class PluginTests {

    static readonly string Folder = Directory.CreateTempSubdirectory("gtflow").FullName;
    static readonly string LoadLog, SetupLog;

    /// <summary>
    /// A static constructor runs once for the class, so Load and Setup happen once and all tests
    /// see the same loaded state.
    /// </summary>
    static PluginTests() {
        File.WriteAllText(Path.Combine(Folder, "revision.txt"), "12345");
        string bundles = Directory.CreateDirectory(Path.Combine(Folder, "BepInEx/config/GTFlow/AssetBundles")).FullName;
        Bundle(Path.Combine(bundles, "mod"), "Assets/Mod/Crate.prefab", "Assets/Mod/Shared.mat");
        // The second bundle repeats Shared.mat, so the registry's duplicate skip is logged, as the
        // setup test expects.
        Bundle(Path.Combine(bundles, "other"), "Assets/Mod/Shared.mat");
        File.WriteAllText(Path.Combine(bundles, "notes.txt"), "no bundle");
        string banks = Directory.CreateDirectory(Path.Combine(Folder, "BepInEx/config/GTFlow/SoundBanks")).FullName;
        // Sixteen bytes starting with BKHD, which meets the stub's minimum size; the stub reads
        // the id little-endian at offset 12, which gives 42.
        File.WriteAllBytes(Path.Combine(banks, "good.bnk"), [.. "BKHD"u8, 16, 0, 0, 0, 0, 0, 0, 0, 42, 0, 0, 0]);
        File.WriteAllText(Path.Combine(banks, "bad.bnk"), "no bank");

        // This must come before Load so that ConfigPath resolves to the bundle and bank folders
        // made above.
        BepInEx.Paths.GameRootPath = Folder;
        LoadLog = Capture(new Entry().Load);
        SetupLog = Capture(AssetShardManager.Setup);
    }

    static void Bundle(string path, params string[] assets) {
        using var zip = ZipFile.Open(path, ZipArchiveMode.Create);
        foreach (var asset in assets) zip.CreateEntry(asset);
    }

    /// <summary>
    /// The finally restores the real Console.Out even when the action throws.
    /// </summary>
    static string Capture(Action action) {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try {
            action();
        } finally {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void LoadReadsTheRevisionAndPatchesTheGame() {
        Assert.Equal(12345u, Entry.GameRevision);
        Assert.Contains("Game revision 12345 does not match target revision 21989!", LoadLog);
        var patches = Harmony.GetPatchInfo(typeof(AssetShardManager).GetMethod(nameof(AssetShardManager.Setup)));
        Assert.Contains(patches.Postfixes, patch => patch.PatchMethod.Name == "SetupPostfix");
    }

    [Fact]
    public void SetupRegistersTheBundlesAssets() {
        Assert.Contains("assets/mod/crate.prefab", CustomAssetManager.AssetNames);
        // The game's lookup is keyed in upper case while the registry uses lower case, yet both
        // hold the same object.
        Assert.Same(CustomAssetManager.GetAsset("assets/mod/crate.prefab"), AssetShardManager.s_loadedAssetsLookup["ASSETS/MOD/CRATE.PREFAB"]);
        Assert.Contains("Failed to load AssetBundle notes!", SetupLog);
        Assert.Contains("Skipped asset assets/mod/shared.mat since it already exists!", SetupLog);
        Assert.Same(CustomAssetManager.GetAsset("assets/mod/shared.mat"), AssetShardManager.s_loadedAssetsLookup["ASSETS/MOD/SHARED.MAT"]);
    }

    [Fact]
    public void ResourcesLoadServesCustomAssets() {
        var crate = CustomAssetManager.GetAsset("assets/mod/crate.prefab");
        Assert.NotNull(crate);
        // The stub Resources.Load always gives null, so getting the crate back shows the call was
        // patched.
        string log = Capture(() => Assert.Same(crate, UnityEngine.Resources.Load("Assets/Mod/Crate.prefab", null)));
        Assert.Contains("Replaced Assets/Mod/Crate.prefab with custom asset", log);
        Assert.Null(UnityEngine.Resources.Load("gui/none", null));
    }

    [Fact]
    public void StartupAssetsLoadedLogsBundlesAndLoadsBanks() {
        // Invoking the event runs the handlers the plug-in combined into it.
        string log = Capture(AssetShardManager.OnStartupAssetsLoaded.Invoke);
        Assert.Contains($"Loaded AssetBundle mod[2]{Environment.NewLine}| assets/mod/crate.prefab", log);
        Assert.Contains("Failed loading AssetBundle at " + Path.Combine(Folder, "BepInEx/config/GTFlow/AssetBundles/notes.txt"), log);
        Assert.Contains("AkSoundEngine: loaded SoundBank 42", log);
        Assert.Contains("Failed to load SoundBank " + Path.Combine(Folder, "BepInEx/config/GTFlow/SoundBanks/bad.bnk"), log);
    }

    [Fact]
    public void RegistryFindsAssetsInAnyCase() {
        var crate = CustomAssetManager.GetAsset("ASSETS/Mod/Crate.prefab");
        Assert.NotNull(crate);
        // A name that differs only in case counts as a duplicate, so it is refused and the
        // existing asset stays.
        Assert.False(CustomAssetManager.AddAsset("Assets/Mod/CRATE.prefab", new UnityEngine.Object()));
        Assert.True(CustomAssetManager.TryGetAsset("assets/MOD/crate.prefab", out var found));
        Assert.Same(crate, found);
        Assert.Same(crate, CustomAssetManager.GetAsset<UnityEngine.Object>("Assets/Mod/Crate.prefab"));
        Assert.Null(CustomAssetManager.GetAsset<UnityEngine.AssetBundle>("assets/mod/crate.prefab"));
        // The given names come first, then shared.mat, the one registered name they lack.
        Assert.Equal(["extra", "assets/mod/crate.prefab", "assets/mod/shared.mat"], CustomAssetManager.AssetUnion(["extra", "assets/mod/crate.prefab"]));
    }
}
