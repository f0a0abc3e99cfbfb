/*
 * Loads asset bundles from the StreamingAssets folder through coroutines and copies bundle files
 * into the persistent data folder. The component publishes itself through a static property in
 * Awake. LoadAsset and LoadAsset2 first fetch each dependency listed in uiDepend, caching the
 * request and its AssetBundle by name, then fetch the named bundle itself; LoadAsset3 hands
 * loading to AssetBundleLoadManage instead. Copying walks the StreamingAssets directory tree in
 * the editor, or reads entries out of the APK archive on Android, filtering by folder name in both
 * cases.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using System;


public class TestAssetBundle : MonoBehaviour
{
	/// <summary>
	/// Set in Awake; if several components wake, the last one wins.
	/// </summary>
	private static TestAssetBundle instance;
	/// <summary>
	/// Collects text from the APK routines; it starts as "Init" and only grows.
	/// </summary>
	private string msg = "Init";

	public static TestAssetBundle Instance { get { return instance; } }
	/// <summary>
	/// Keyed by dependency name; LoadAsset and LoadAsset2 test this key to skip a dependency
	/// already fetched.
	/// </summary>
	public Dictionary<string,WWW> loadedWWW = new Dictionary<string,WWW>();
	/// <summary>
	/// Holds dependency and main bundles alike; Dictionary.Add throws on a duplicate key, which is
	/// why the main bundle is checked with ContainsKey before it is added.
	/// </summary>
	public Dictionary<string,AssetBundle> loadedAB = new Dictionary<string,AssetBundle>();

	UIDepend uiDepend;
	SceneNodeMap sceneNodeMap;
	/// <summary>
	/// Maps a bundle name to its dependencies; each entry's ToString() is a dependency bundle name.
	/// </summary>
	public class UIDepend
	{
		public Dictionary<string,sub> dependDict = new Dictionary<string, sub>();
		public UIDepend(){}
		public class sub
		{
			public ArrayList list;
		}
	}

	public void LoadFile()
	{
	}

	void Awake()
	{
		instance = this;
		LoadFile();

	}

	void Start ()
	{
	}

	string GetPath(string file)
	{
		return "file://" + file;
	}

	IEnumerator Test()
	{
		yield return StartCoroutine(LoadAsset3("kukoubing1_prefab"));
		yield return null;
	}

	IEnumerator LoadAsset3(string name)
	{
		LoadResState state;
		// If the manager is still loading the bundle, waits for FinishLoadRes and queries again,
		// so state reflects the finished load.
		AssetBundleLoadManage.instance.GetLoadedAssetbundle(name,LoadResType.Type_DynamicObj,out state);
		if (state == LoadResState.State_Loading)
		{
			yield return StartCoroutine(AssetBundleLoadManage.instance.FinishLoadRes(name,LoadResType.Type_DynamicObj));
			AssetBundleLoadManage.instance.GetLoadedAssetbundle(name,LoadResType.Type_DynamicObj,out state);
		}
		if (state == LoadResState.State_Error)
		{
			yield break;
		}
	}

	IEnumerator TestYield()
	{
		Debug.Log(1);
		yield return true;
		Debug.Log(2);
		yield return false;
		Debug.Log(3);
	}

	IEnumerator LoadAsset2(string name)
	{
		// Throws KeyNotFoundException when name has no entry in dependDict.
		ArrayList dependList = uiDepend.dependDict[name].list;
		foreach(System.Object str in dependList)
		{
			if (!loadedWWW.ContainsKey(str.ToString()))
			{
				string path = Application.dataPath + "/StreamingAssets/" + str.ToString() + ".unity3d";
				WWW www = new WWW(GetPath(path));
				// Suspends the coroutine until the download completes, before assetBundle is read.
				yield return www;
				loadedWWW.Add(str.ToString(),www);
				AssetBundle ab = www.assetBundle;
				www = null;
				loadedAB.Add(str.ToString(),ab);
			}
		}
		// A bundle already loaded, for example as another bundle's dependency, is not requested
		// again.
		if (loadedAB.ContainsKey(name))
		{
			yield break;
		}
		string mainpath = Application.dataPath + "/StreamingAssets/" + name + ".unity3d";
		WWW mainwww = new WWW(GetPath(mainpath));
		yield return mainwww;
		loadedAB.Add(name,mainwww.assetBundle);
	}

	IEnumerator LoadAsset(string name)
	{
		ArrayList dependList = uiDepend.dependDict[name].list;
		foreach(System.Object str in dependList)
		{
			if (!loadedWWW.ContainsKey(str.ToString()))
			{
				string path = Application.dataPath + "/StreamingAssets/" + str.ToString() + ".unity3d";
				WWW www = new WWW(GetPath(path));
				yield return www;
				loadedWWW.Add(str.ToString(),www);
				AssetBundle ab = www.assetBundle;
				www = null;
				loadedAB.Add(str.ToString(),ab);
			}
		}
		if (loadedAB.ContainsKey(name))
		{
			yield break;
		}
		string mainpath = Application.dataPath + "/StreamingAssets/" + name + ".unity3d";
		WWW mainwww = new WWW(GetPath(mainpath));
		yield return mainwww; 
		GameObject obj = (GameObject)Instantiate(mainwww.assetBundle.mainAsset);
		Destroy(obj);
		loadedAB.Add(name,mainwww.assetBundle);
	}

	void TestBuildScene()
	{
	}


	public void CopyFilesFromStreamingAssetPath(string path)
	{
		System.IO.DirectoryInfo root = new System.IO.DirectoryInfo(path);
		System.IO.FileInfo[] files = root.GetFiles();
		System.IO.DirectoryInfo[] dirs = root.GetDirectories();  
		foreach (System.IO.FileInfo file in files)
		{
			// Files land directly in the persistent folder by bare name, so subfolders are
			// flattened and same-named files overwrite each other.
			string srcPath = System.IO.Path.Combine(GetPersistentDataPathTools.GetPersistentDataPath(), file.Name);  
			System.IO.File.Copy(file.FullName, srcPath, true);  
		}
		foreach (System.IO.DirectoryInfo dir in dirs)
		{
			// Recurses only into directories whose full path contains one of these substrings and
			// not ".meta".
			if (dir.FullName.Contains("DynamicObj") || dir.FullName.Contains("StaticObj") || dir.FullName.Contains("UI") || dir.FullName.Contains("ClientTables"))
			{
				if (!dir.FullName.Contains(".meta"))
					CopyFilesFromStreamingAssetPath(dir.FullName);
			}
		}
	}


	public void CopyFilesFromStreamingAssetPath()
	{
		// Editor and web player read StreamingAssets as a plain directory; on Android the files
		// sit inside the APK archive.
		if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXWebPlayer)
		{
			CopyFilesFromStreamingAssetPath(Application.streamingAssetsPath);
		}
		else if (Application.platform == RuntimePlatform.Android)
		{
			UnApkPack();
		}
	}

	void testApk()
	{
		ZipInputStream inputStream = new ZipInputStream(System.IO.File.OpenRead("E:\\test\\ab.apk"));
		ZipEntry theEntry;
		while ((theEntry = inputStream.GetNextEntry()) != null)
		{
			msg += theEntry.Name;
			msg += "\n";
			// With no '/', LastIndexOf returns -1 and the whole name is kept;
			// "assets/UI/a.unity3d" gives "a.unity3d".
			int lastindex = theEntry.Name.LastIndexOf("/");
			string path = theEntry.Name.Substring(lastindex + 1);
			msg += path;
			msg += "\n";
		}
		inputStream.Close();
	}

	void UnApkPack()
	{
		ZipInputStream inputStream = null;
		try{
		// On Android, Application.dataPath is the APK file itself, a zip archive.
		inputStream = new ZipInputStream(System.IO.File.OpenRead(Application.dataPath));
		ZipEntry theEntry;
		while ((theEntry = inputStream.GetNextEntry()) != null)
		{
			if (theEntry.Name.Contains("DynamicObj") || theEntry.Name.Contains("StaticObj") || theEntry.Name.Contains("UI") || theEntry.Name.Contains("ClientTables"))
			{
				// Directory entries are skipped; only file entries are written.
				if (!theEntry.Name.Contains(".meta") && theEntry.IsFile)
				{
					int lastindex = theEntry.Name.LastIndexOf("/");
					string path = theEntry.Name.Substring(lastindex + 1);
					System.IO.FileStream file = System.IO.File.Create(GetPersistentDataPathTools.GetPersistentDataPath() + "/" + path);
					int size = 2048;
					byte[] buffer = new byte[2048];
					while (true)
					{
						// Read returns the current entry's decompressed bytes and 0 at its end,
						// which ends this loop.
						size = inputStream.Read(buffer, 0, buffer.Length);
						if (size > 0)
						{
							file.Write(buffer, 0, size);
						}
						else
						{
							break;
						}
					}
					file.Close();
				}				
			}
		}}catch(Exception e)
		{
			// Records the message and rethrows; the finally block closes the archive either way.
			msg += e.Message;
			msg += "\n";
			throw;
		}
		finally
		{
			if (inputStream != null)
				inputStream.Close();
		}
	}
}
