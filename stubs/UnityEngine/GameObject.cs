// Stand-in for the Unity engine's API (UnityEngine.GameObject): components, active state, tags, layers, messages, lookup.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool selfActive = true;
        internal bool asset;   // prefab/placeholder asset: never active in the scene until instantiated
        internal bool keep;    // DontDestroyOnLoad
        internal bool building; // created inside Engine.Build: activated when the builder returns
        string objTag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asAsset)
        {
            this.name = name;
            asset = asAsset;
            if (!asAsset && Engine.building > 0) asset = building = true;
            tr = new Transform();
            tr.go = this;
            components.Add(tr);
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return tr; } }
        /// <summary>
        /// Any string is stored as the tag in this stub, whereas Unity throws when the tag is not
        /// defined in the tag manager.
        /// </summary>
        public string tag { get { return objTag; } set { objTag = value; } }
        /// <summary>
        /// Any int is kept as the layer in this stub, whereas Unity logs an error for a layer
        /// outside 0 to 31 and does not accept it.
        /// </summary>
        public int layer { get; set; }
        public bool isStatic { get; set; }
        public bool activeSelf { get { return selfActive; } }
        public bool activeInHierarchy { get { return !destroyed && selfActive && (tr.parentTr == null ? !asset : tr.parentTr.go.activeInHierarchy); } }
        internal bool activeChain { get { return selfActive && (tr.parentTr == null || tr.parentTr.go.activeChain); } }

        public void SetActive(bool value)
        {
            if (value == selfActive || destroyed) return;
            Engine.ChangeHierarchy(this, () => selfActive = value);
        }

        public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }

        public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (Component c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public Component GetComponent(string type)
        {
            foreach (Component c in components) for (Type t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return c;
            return null;
        }
        public T[] GetComponents<T>() { return Engine.Collect<T>(new[] { tr }, true).ToArray(); }
        public Component[] GetComponents(Type type) { return Engine.Collect<Component>(new[] { tr }, true).FindAll(type.IsInstanceOfType).ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            List<T> l = Engine.Collect<T>(tr.Subtree(), includeInactive);
            return l.Count > 0 ? l[0] : default(T);
        }
        public Component GetComponentInChildren(Type type) { return Engine.Collect<Component>(tr.Subtree(), false).Find(type.IsInstanceOfType); }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Engine.Collect<T>(tr.Subtree(), includeInactive).ToArray(); }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Engine.Collect<Component>(tr.Subtree(), includeInactive).FindAll(type.IsInstanceOfType).ToArray(); }

        // Unity 4 shortcut properties
        public Collider collider { get { return GetComponent<Collider>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver && activeInHierarchy)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string path = name.TrimStart('/');
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (path.IndexOf('/') < 0) { if (go.name == path) return go; continue; }
                if (go.tr.parentTr != null) continue;
                int i = path.IndexOf('/');
                if (go.name != path.Substring(0, i)) continue;
                Transform t = go.tr.Find(path.Substring(i + 1));
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects) if (go.activeInHierarchy && go.objTag == tag) return go;
            return null;
        }
    }
}
