/*
 * Wraps File.ReadAllText so that a read error comes back as false plus the caught exception
 * instead of propagating.
 */
namespace GTFlow.Utilities;


public static class FileUtils {
    public static bool TryReadAllText(string path, out string text, out Exception exception) {
        try {
            text = File.ReadAllText(path);
            exception = null;
            return true;
        } catch (Exception e) {
            exception = e;
            text = default;
            return false;
        }
    }
}
