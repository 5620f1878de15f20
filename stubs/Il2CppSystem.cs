// Stand-in for Unhollower's runtime, the game's IL2CPP types seen from C# (Il2CppSystem and UnhollowerBaseLib): only the members GTFlow calls.
namespace Il2CppSystem {

    public class Object {
        /// <summary>
        /// Cast here is a plain managed type check, unlike Unhollower's, which checks the IL2CPP
        /// class of the native object.
        /// </summary>
        public T Cast<T>() where T : Object
            => this as T ?? throw new InvalidCastException($"{GetType()} is not a {typeof(T)}");
    }

    public class Type : Object { }

    public class Action : Object {
        readonly System.Action action;
        Action(System.Action action) => this.action = action;

        public static implicit operator Action(System.Action action) => new(action);
        public static Action operator +(Action first, Action second)
            => first is null ? second : second is null ? first : new(first.action + second.action);

        public void Invoke() => action();
    }
}

namespace UnhollowerBaseLib {

    public class Il2CppStringArray {
        readonly string[] items;
        public Il2CppStringArray(string[] items) => this.items = items;

        public int Count => items.Length;
        public string this[int index] => items[index];
        public static implicit operator string[](Il2CppStringArray array) => array.items;
    }
}
