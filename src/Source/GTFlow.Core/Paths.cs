/*
 * Folder and file locations used by the plugin. The static fields initialise in textual order, so
 * GTFlow must stay above the paths built from it.
 */
namespace GTFlow.Core;


public static class Paths {

    public static string GTFlow = Path.Combine(BepInEx.Paths.ConfigPath, "GTFlow");
    public static string AssetBundles = Path.Combine(GTFlow, "AssetBundles");
    public static string SoundBanks = Path.Combine(GTFlow, "SoundBanks");
    public static string GameRevision = Path.Combine(BepInEx.Paths.GameRootPath, "revision.txt");

}
