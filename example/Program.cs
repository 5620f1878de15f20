// The start: does the host's part, what BepInEx and the game do to run GTFlow, in the current folder as the game's folder.
using AssetShards;

// Load must come before Setup so that its Harmony postfix on Setup runs.
new GTFlow.Core.Entry().Load();
AssetShardManager.Setup();
AssetShardManager.OnStartupAssetsLoaded.Invoke();

foreach (var path in args) {
    var asset = UnityEngine.Resources.Load(path, null);
    System.Console.WriteLine($"{path}: {asset?.name ?? "nothing found"}");
}
