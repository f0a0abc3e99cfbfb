// Stand-in for the Unity engine's API (UnityEngine.Object): names, destroy/instantiate, null semantics of destroyed objects.
using System;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int instanceId = ++nextId;
        string objName = "";
        internal bool destroyed;

        public virtual string name { get { return objName; } set { objName = value ?? ""; } }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
        public override int GetHashCode() { return instanceId; }

        internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            Engine.QueueDestroy(obj, Time.time + t);
        }
        public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
        public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
        /// <summary>
        /// The allowDestroyingAssets flag is ignored here, unlike Unity, which refuses to destroy
        /// an asset unless that flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Engine.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.keep = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (Object o in Engine.FindAll(type, false)) return o;
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type, false).ToArray(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Engine.FindAll(typeof(T), false).ConvertAll(o => (T)o).ToArray(); }

        public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }

        // Non-GameObject assets (materials, text assets, ...) are copied field by field.
        internal virtual Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.instanceId = ++nextId;
            return o;
        }
    }
}
