// Stand-in for the script layer (LSManager, LSIOSObject) that ran the logic of some panels outside C#.
// No script engine is here: it keeps the panels it is given and whether each is shown.
using System.Collections.Generic;
using UnityEngine;

public class LSManager : MonoBehaviour
{
}

public class LSIOSObject
{
	public static LSIOSObject Inst = new LSIOSObject();

	public Dictionary<string, GameObject[]> panels = new Dictionary<string, GameObject[]>();
	public Dictionary<string, bool> shown = new Dictionary<string, bool>();

	public void PanelAwake(string lsName, string objName, GameObject[] objs)
	{
		panels[lsName + "/" + objName] = objs;
	}

	public void PanelStart(string lsName, string objName)
	{
	}

	public void PanelShow(string lsName, string objName)
	{
		shown[lsName + "/" + objName] = true;
	}

	public void PanelHide(string lsName, string objName)
	{
		shown[lsName + "/" + objName] = false;
	}
}
