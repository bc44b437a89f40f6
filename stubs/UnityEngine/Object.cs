// Stand-in for the Unity engine (UnityEngine.Object): the registry of live objects, Destroy (at the
// end of the current frame, as in Unity) and DontDestroyOnLoad; a destroyed object == null.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>The live GameObjects, in creation order; components live in their GameObject.</summary>
        internal static readonly List<GameObject> Live = new List<GameObject>();

        private static readonly List<Object> PendingDestroy = new List<Object>();

        public string name { get; set; }

        internal bool IsDestroyed { get; set; }

        /// <summary>
        /// Destroys a GameObject with its components, or one component: at the end of the current
        /// frame (OnDestroy runs then), or at once outside a frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.IsDestroyed)
                return;
            if (PlayerLoop.InFrame)
                PendingDestroy.Add(obj);
            else
                obj.DestroyNow();
        }

        /// <summary>Keeps the object's GameObject across scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.KeepOnLoad = true;
        }

        internal virtual void DestroyNow()
        {
        }

        /// <summary>Runs the destroys requested during the frame, and those their OnDestroy requests.</summary>
        internal static void DestroyPending()
        {
            while (PendingDestroy.Count > 0)
            {
                var obj = PendingDestroy[0];
                PendingDestroy.RemoveAt(0);
                obj.DestroyNow();
            }
        }

        /// <summary>Destroys every live GameObject at once, or only those not kept on load.</summary>
        internal static void DestroyAll(bool keepMarked)
        {
            PendingDestroy.Clear();
            foreach (var go in Live.ToArray())
            {
                if (!keepMarked || !go.KeepOnLoad)
                    go.DestroyNow();
            }
        }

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
