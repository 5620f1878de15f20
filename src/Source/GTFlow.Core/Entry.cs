/*
 * Plugin entry point that BepInEx loads. Load stores the logger, reads the game revision and warns
 * when it differs from the targeted one, applies the Harmony patches in this assembly, then
 * subscribes to the game's startup-assets event. When that event fires, the AssetBundles folder's
 * files are loaded as bundles and the SoundBanks folder's .bnk files go to the sound engine. A
 * folder that does not exist is skipped without a message.
 */
using System.Reflection;

using HarmonyLib;

using BepInEx.IL2CPP;
using BepInEx;
using BepInEx.Logging;

using GTFlow.Core.Utilities;

namespace GTFlow.Core;

[BepInPlugin(GUID, MODNAME, VERSION)]
public class Entry : BasePlugin {

    #region Metadata
    public const string MODNAME = "GTFlow";
    public const string AUTHOR = "braratro";
    public const string GUID = "com.braratro.GTFlow";
    public const string VERSION = "0.0.1";
    #endregion
    #region Constants
    public static ManualLogSource Log { get; private set; }
    
    public static uint GameRevision { get; private set; }
    #endregion

    public override void Load() {

        // Set first, because the patches and utilities all log through the static Entry.Log.
        Log = base.Log;
        GameRevision = GetGameRevision();

        // A missing or unparseable revision file yields 0, which also triggers this warning.
        if (GameRevision != 21989u) {
            Log.LogWarning($"Game revision {GameRevision} does not match target revision {21989u}! Things may break!");
        }

        Harmony harmony = new Harmony(GUID);
        harmony.PatchAll(Assembly.GetExecutingAssembly());
        AssetShards.AssetShardManager.OnStartupAssetsLoaded += new Action(OnStartupAssetsLoaded);
    }

    void OnStartupAssetsLoaded() {

        Log.LogDebug("Startup assets loaded!");

        const string foundFolder = "Found {0} Folder!";

        if (Directory.Exists(Paths.AssetBundles)) {
            Log.LogDebug(string.Format(foundFolder, "AssetBundles"));
            var files = Directory.GetFiles(Paths.AssetBundles);
            foreach (var file in files) {
                // Bundles loaded here are only logged, not registered with CustomAssetManager.
                if (AssetBundleUtils.TryLoadFromFile(file, out var bundle)) {
                    Log.LogDebug($"Loaded {AssetBundleUtils.ToString(bundle)}");
                } else {
                    Log.LogError($"Failed loading AssetBundle at {file}");
                }
            }
        }
        if (Directory.Exists(Paths.SoundBanks)) {
            Log.LogDebug(string.Format(foundFolder, "SoundBanks"));
            SoundBankUtils.LoadBanksInDir(Paths.SoundBanks);
        }

    }

    private static uint GetGameRevision() {
        if (!File.Exists(Paths.GameRevision)) return 0;
        string revision = File.ReadAllText(Paths.GameRevision);
        if (!uint.TryParse(revision, out var rev)) return 0;
        return rev;
    }
}
