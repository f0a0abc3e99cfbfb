// Typed commands standing in for touch: click, type, list, wait, pause, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Commands
{
    /// <summary>Game seconds the caller should run before the next command (set by "wait").</summary>
    public float Wait;
    public bool Quit;

    static readonly HashSet<string> messages = new HashSet<string>
    {
        "Awake", "Start", "Update", "LateUpdate", "FixedUpdate", "OnEnable", "OnDisable", "OnDestroy", "OnClick", "OnPress",
        "OnDrag", "OnSubmit", "OnSelect", "OnHover", "OnDrop", "OnTooltip", "OnScroll", "OnKey", "OnGUI", "OnApplicationPause",
        "OnApplicationQuit", "OnApplicationFocus", "OnTriggerEnter", "OnTriggerExit", "OnTriggerStay", "OnCollisionEnter",
        "OnValidate", "Reset", "GetType", "ToString", "GetHashCode", "StopAllCoroutines", "CancelInvoke",
    };

    public string Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#"))
            return "";
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp);
        string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        switch (cmd)
        {
            case "click": return Click(arg);
            case "type":
                {
                    // no text: the input is emptied
                    GameObject whole = Find(arg);
                    if (whole != null)
                        return TypeInto(whole, "");
                }
                // the target may hold spaces ("UI Root/..."): the longest prefix that names an object, the rest is the text
                for (int s = arg.LastIndexOf(' '); s > 0; s = arg.LastIndexOf(' ', s - 1))
                {
                    GameObject go = Find(arg.Substring(0, s));
                    if (go != null)
                        return TypeInto(go, arg.Substring(s + 1));
                }
                return "no object: " + arg;
            case "list": return List();
            case "wait":
                {
                    float t;
                    if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out t))
                        return "wait <seconds>";
                    Wait = t;
                    return "";
                }
            case "pause":
                {
                    // the player leaves the game for that long (the store, a download page) and comes back to it
                    float t;
                    if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out t))
                        return "pause <seconds>";
                    Engine.Pause(true);
                    System.Threading.Thread.Sleep((int)(t * 1000));
                    Engine.Pause(false);
                    return "";
                }
            case "quit": Quit = true; return "";
            default: return "commands: click <name or path>[#n][.Method] | type <name or path>[#n] [text] | list | wait <seconds> | pause <seconds> | quit";
        }
    }

    string Click(string target)
    {
        GameObject go = Find(target);
        if (go != null)
        {
            UICamera.Click(go);
            return "clicked " + Shown(go, target);
        }
        // "<object>.<Method>" or "<object>/<Method>": a button wired to a method of the object's script
        int dot = Math.Max(target.LastIndexOf('.'), target.LastIndexOf('/'));
        if (dot > 0)
        {
            go = Find(target.Substring(0, dot)) ?? Singleton(target.Substring(0, dot));
            string method = target.Substring(dot + 1);
            if (go != null)
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    // a method with no parameters, or whose parameters all have defaults (as a button wired in the inspector)
                    MethodInfo m = Array.Find(mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance),
                        x => x.Name == method && Array.TrueForAll(x.GetParameters(), p => p.HasDefaultValue));
                    if (m == null)
                        continue;
                    try
                    {
                        if (m.Invoke(mb, Array.ConvertAll(m.GetParameters(), p => p.DefaultValue)) is IEnumerator e)
                            mb.StartCoroutine(e);
                    }
                    catch (TargetInvocationException ex)
                    {
                        // as from a button: the script's exception is logged (and counted) and the game goes on
                        Engine.Exceptions.Add(ex.InnerException);
                        Debug.LogException(ex.InnerException);
                    }
                    return "called " + Shown(go, target) + "." + method;
                }
        }
        return "no object: " + target;
    }

    // the object's path, with its "#n" when the target named one of several
    static string Shown(GameObject go, string target)
    {
        return target.Contains("#") ? Named(go, ByPath()) : Path(go);
    }

    // a script's object that its static Inst/Instance/instance makes on first use (ShowPanel)
    static GameObject Singleton(string typeName)
    {
        Type type = typeof(Startgame).Assembly.GetType(typeName);
        if (type == null || !typeof(MonoBehaviour).IsAssignableFrom(type))
            return null;
        foreach (string name in new[] { "Inst", "Instance", "instance" })
            if (type.GetProperty(name, BindingFlags.Public | BindingFlags.Static) is PropertyInfo p && p.GetValue(null) is MonoBehaviour mb)
                return mb.gameObject;
        return null;
    }

    static string TypeInto(GameObject go, string text)
    {
        UIInput input = go.GetComponentInChildren<UIInput>();
        if (input != null)
        {
            input.value = text;
            return "typed into " + Path(input.gameObject);
        }
        UILabel label = go.GetComponentInChildren<UILabel>();
        if (label != null)
        {
            label.text = text;
            return "set " + Path(label.gameObject);
        }
        return "no input at " + Path(go);
    }

    // the active panels, each with its labels, inputs, buttons and the methods its buttons can call
    static string List()
    {
        StringBuilder sb = new StringBuilder("scene " + Application.loadedLevelName + "\n");
        Dictionary<string, List<GameObject>> byPath = ByPath();
        foreach (GameObject panel in Panels())
        {
            sb.Append("[" + Path(panel) + "]" + Nth(panel, byPath));
            foreach (MonoBehaviour mb in panel.GetComponents<MonoBehaviour>())
                if (IsPanelScript(mb))
                    sb.Append(" " + mb.GetType().Name + ": " + string.Join(", ", Actions(mb)));
            sb.Append("\n");
            foreach (MonoBehaviour mb in panel.GetComponentsInChildren<MonoBehaviour>())
            {
                if (OwnerPanel(mb.gameObject) != panel)
                    continue;
                string path = Path(mb.gameObject), nth = Nth(mb.gameObject, byPath);
                if (mb is UILabel l && !string.IsNullOrEmpty(l.text))
                    sb.Append("  label " + path + " = " + l.text.Replace("\n", "\\n") + nth + "\n");
                else if (mb is UIInput i)
                    sb.Append("  input " + path + " = " + i.value + nth + "\n");
                else if (mb is UIButton || mb is UIToggle || (mb is UIEventListener ev && ev.onClick != null))
                    sb.Append("  button " + path + nth + "\n");
            }
        }
        return sb.ToString().TrimEnd();
    }

    static List<GameObject> Panels()
    {
        List<GameObject> list = new List<GameObject>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            if (IsPanel(t.gameObject))
                list.Add(t.gameObject);
        list.Sort((a, b) => string.CompareOrdinal(Path(a), Path(b)));
        return list;
    }

    static bool IsPanel(GameObject go)
    {
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            if (IsPanelScript(mb) || mb is UIPanel)
                return true;
        return false;
    }

    static bool IsPanelScript(MonoBehaviour mb)
    {
        return mb is PanelCommon || mb is Startgame || (mb.GetType().Name.EndsWith("Panel") && !(mb is UIPanel));
    }

    static GameObject OwnerPanel(GameObject go)
    {
        for (Transform t = go.transform; t != null; t = t.parent)
            if (IsPanel(t.gameObject))
                return t.gameObject;
        return null;
    }

    static List<string> Actions(MonoBehaviour mb)
    {
        List<string> names = new List<string>();
        for (System.Type t = mb.GetType(); t != null && t.Assembly == typeof(Startgame).Assembly; t = t.BaseType)
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                if (Array.TrueForAll(m.GetParameters(), p => p.HasDefaultValue) && !m.IsSpecialName && !messages.Contains(m.Name) && !names.Contains(m.Name)
                    && (m.ReturnType == typeof(void) || m.ReturnType == typeof(IEnumerator)))
                    names.Add(m.Name);
        return names;
    }

    /// <summary>An active object by path from a root ("UI Root/LoginPanel"), by name, or by the end of its path;
    /// "cell#2" names the second of several such objects, in the order of the hierarchy.</summary>
    public static GameObject Find(string target)
    {
        if (string.IsNullOrEmpty(target))
            return null;
        int hash = target.LastIndexOf('#');
        int n;
        if (hash > 0 && int.TryParse(target.Substring(hash + 1), out n) && n > 0)
        {
            List<GameObject> all = FindAll(target.Substring(0, hash));
            return n <= all.Count ? all[n - 1] : null;
        }
        GameObject go = GameObject.Find(target);
        if (go != null)
            return go;
        GameObject best = null;
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            string p = Path(t.gameObject);
            if ((p == target || p.EndsWith("/" + target)) && (best == null || p.Length < Path(best).Length))
                best = t.gameObject;
        }
        return best;
    }

    // the active objects of that path (the whole path, else its end), in the order of the hierarchy
    static List<GameObject> FindAll(string target)
    {
        List<GameObject> exact = new List<GameObject>(), ends = new List<GameObject>();
        foreach (KeyValuePair<string, List<GameObject>> kv in ByPath())
            if (kv.Key == target)
                exact.AddRange(kv.Value);
            else if (kv.Key.EndsWith("/" + target))
                ends.AddRange(kv.Value);
        return exact.Count > 0 ? exact : ends;
    }

    // every active object by its path; those sharing a path in the order of the hierarchy (roots as made, then sibling indices)
    static Dictionary<string, List<GameObject>> ByPath()
    {
        Dictionary<string, List<GameObject>> map = new Dictionary<string, List<GameObject>>();
        Dictionary<Transform, int> roots = new Dictionary<Transform, int>();
        Dictionary<GameObject, string> order = new Dictionary<GameObject, string>();
        foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
        {
            if (!roots.ContainsKey(t.root))
                roots[t.root] = roots.Count;
            string key = "";
            for (Transform c = t; c.parent != null; c = c.parent)
            {
                int i = 0;
                while (c.parent.GetChild(i) != c)
                    i++;
                key = i.ToString("D5") + "/" + key;
            }
            order[t.gameObject] = roots[t.root].ToString("D6") + "/" + key;
            string p = Path(t.gameObject);
            List<GameObject> list;
            if (!map.TryGetValue(p, out list))
                map[p] = list = new List<GameObject>();
            list.Add(t.gameObject);
        }
        foreach (List<GameObject> list in map.Values)
            if (list.Count > 1)
                list.Sort((a, b) => string.CompareOrdinal(order[a], order[b]));
        return map;
    }

    // the path, with "#n" when several active objects share it
    static string Named(GameObject go, Dictionary<string, List<GameObject>> byPath)
    {
        return Path(go) + Nth(go, byPath).Replace(" (", "").Replace(")", "");
    }

    // " (#n)" at the end of a listed line when several active objects share its path: `path#n` names that one
    static string Nth(GameObject go, Dictionary<string, List<GameObject>> byPath)
    {
        List<GameObject> all;
        return byPath.TryGetValue(Path(go), out all) && all.Count > 1 ? " (#" + (all.IndexOf(go) + 1) + ")" : "";
    }

    public static string Path(GameObject go)
    {
        string p = go.name.Replace("(Clone)", "");
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            p = t.gameObject.name.Replace("(Clone)", "") + "/" + p;
        return p;
    }
}
