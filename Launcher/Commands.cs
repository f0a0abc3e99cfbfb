// Typed commands standing in for touch: click, type, list, wait, quit.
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
            case "quit": Quit = true; return "";
            default: return "commands: click <name or path>[.Method] | type <name or path> <text> | list | wait <seconds> | quit";
        }
    }

    string Click(string target)
    {
        GameObject go = Find(target);
        if (go != null)
        {
            UICamera.Click(go);
            return "clicked " + Path(go);
        }
        // "<object>.<Method>" or "<object>/<Method>": a button wired to a method of the object's script
        int dot = Math.Max(target.LastIndexOf('.'), target.LastIndexOf('/'));
        if (dot > 0)
        {
            go = Find(target.Substring(0, dot));
            string method = target.Substring(dot + 1);
            if (go != null)
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
                    if (m == null)
                        continue;
                    try
                    {
                        if (m.Invoke(mb, null) is IEnumerator e)
                            mb.StartCoroutine(e);
                    }
                    catch (TargetInvocationException ex)
                    {
                        // as from a button: the script's exception is logged (and counted) and the game goes on
                        Engine.Exceptions.Add(ex.InnerException);
                        Debug.LogException(ex.InnerException);
                    }
                    return "called " + Path(go) + "." + method;
                }
        }
        return "no object: " + target;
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
        foreach (GameObject panel in Panels())
        {
            sb.Append("[" + Path(panel) + "]");
            foreach (MonoBehaviour mb in panel.GetComponents<MonoBehaviour>())
                if (IsPanelScript(mb))
                    sb.Append(" " + mb.GetType().Name + ": " + string.Join(", ", Actions(mb)));
            sb.Append("\n");
            foreach (MonoBehaviour mb in panel.GetComponentsInChildren<MonoBehaviour>())
            {
                if (OwnerPanel(mb.gameObject) != panel)
                    continue;
                string path = Path(mb.gameObject);
                if (mb is UILabel l && !string.IsNullOrEmpty(l.text))
                    sb.Append("  label " + path + " = " + l.text.Replace("\n", "\\n") + "\n");
                else if (mb is UIInput i)
                    sb.Append("  input " + path + " = " + i.value + "\n");
                else if (mb is UIButton || mb is UIToggle || (mb is UIEventListener ev && ev.onClick != null))
                    sb.Append("  button " + path + "\n");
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
                if (m.GetParameters().Length == 0 && !m.IsSpecialName && !messages.Contains(m.Name) && !names.Contains(m.Name)
                    && (m.ReturnType == typeof(void) || m.ReturnType == typeof(IEnumerator)))
                    names.Add(m.Name);
        return names;
    }

    /// <summary>An active object by path from a root ("UI Root/LoginPanel"), by name, or by the end of its path.</summary>
    public static GameObject Find(string target)
    {
        if (string.IsNullOrEmpty(target))
            return null;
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

    public static string Path(GameObject go)
    {
        string p = go.name.Replace("(Clone)", "");
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            p = t.gameObject.name.Replace("(Clone)", "") + "/" + p;
        return p;
    }
}
