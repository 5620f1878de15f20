/*
 * Turns an exception thrown by Il2Cpp Cast<T> into a false result with a default out value.
 */
using Il2CppObject = Il2CppSystem.Object;

namespace GTFlow.Core.Utilities;


public static class Il2CppObjectUtils {
    public static bool TryCast<T>(this Il2CppObject obj, out T castedObject)
        where T : Il2CppObject
    {
        try {
            castedObject = obj.Cast<T>();
            return true;
        } catch (Exception) {
            castedObject = default;
            return false;
        }
    }

}
