// Stand-in for BepInEx, the plug-in loader (BepInEx 6, IL2CPP): only the members GTFlow calls.
using System.Reflection;
using BepInEx.Logging;

namespace BepInEx {

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute {
        /// <summary>
        /// Only Name is kept and GUID and Version are ignored, unlike BepInEx, whose attribute also
        /// exposes both.
        /// </summary>
        public BepInPlugin(string GUID, string Name, string Version) => this.Name = Name;
        public string Name { get; }
    }

    public static class Paths {
        public static string GameRootPath { get; set; } = Directory.GetCurrentDirectory();
        public static string ConfigPath => Path.Combine(GameRootPath, "BepInEx", "config");
    }
}

namespace BepInEx.IL2CPP {

    public abstract class BasePlugin {
        protected BasePlugin() => Log = new ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>().Name);
        public ManualLogSource Log { get; }
        public abstract void Load();
    }
}

namespace BepInEx.Logging {

    public class ManualLogSource {
        readonly string sourceName;
        public ManualLogSource(string sourceName) => this.sourceName = sourceName;

        public void LogDebug(object data) => Log("Debug", data);
        public void LogMessage(object data) => Log("Message", data);
        public void LogWarning(object data) => Log("Warning", data);
        public void LogError(object data) => Log("Error", data);

        void Log(string level, object data) => Console.WriteLine($"[{level,-7}:{sourceName,10}] {data}");
    }
}
