// Stand-in for the Unity engine (UnityEngine.Object): what project code calls of it, nothing more.
namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static void Destroy(Object obj)
        {
            // SHELL: filled by the engine stand-in work.
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // SHELL: filled by the engine stand-in work.
        }

        internal virtual bool IsDestroyed => false;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.IsDestroyed;
            bool bNull = ReferenceEquals(b, null) || b.IsDestroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => obj != null;

        public override bool Equals(object other) => other is Object o && this == o;

        public override int GetHashCode() => base.GetHashCode();
    }
}
