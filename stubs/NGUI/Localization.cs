// Stand-in for the NGUI UI plugin: Localization, key -> text from the "Localization" text asset (CSV: KEY,Text,...);
// a key with no entry is returned as it is.
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
	static Dictionary<string, string> mDictionary;

	public static string Get(string key)
	{
		if (mDictionary == null) Load();
		string val;
		return key != null && mDictionary.TryGetValue(key, out val) ? val : key;
	}

	static void Load()
	{
		mDictionary = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Localization") as TextAsset;
		if (asset == null) return;
		foreach (string line in asset.text.Split('\n'))
		{
			string[] cells = line.TrimEnd('\r').Split(',');
			if (cells.Length > 1 && cells[0] != "KEY") mDictionary[cells[0]] = cells[1];
		}
	}
}
