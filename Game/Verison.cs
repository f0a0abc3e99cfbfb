/*
 * Locates and reads versioned data files: VersionFilePath builds source paths under the project
 * data folder and downloaded-version paths under the persistent data folder, FileMap turns a
 * logical table or ini name into a stored file name and decompresses that file to text, and
 * Version holds a version number.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.GZip;
using Ionic.Zlib;

public class FileMap
{
    /// <summary>
    /// Both maps go from the name callers use to the stored file name, without the .bytes
    /// extension.
    /// </summary>
    public Dictionary<string, string> Tables = new Dictionary<string, string>();
    public Dictionary<string, string> IniFiles = new Dictionary<string, string>();

    public string GetTable(string tableName)
    {
        try
        {
            byte[] bytes = File.ReadAllBytes(Path.Combine(VersionFilePath.PersistentDataPath, Tables[tableName] + ".bytes"));
            return DeflateStream.UncompressString(bytes);
        }
        catch(System.Exception ex)
        {
            // Any failure, including an unknown name or unreadable file, is logged with the mapped
            // name and whether that file exists, and the caller gets an empty string.
            string mappedName;
            Tables.TryGetValue(tableName, out mappedName);
            Debug.LogError(VersionFilePath.PersistentDataPath + "++" + tableName + "++" + mappedName + "  " + ex);
            Debug.LogError("PathState:" + (mappedName != null && File.Exists(Path.Combine(VersionFilePath.PersistentDataPath, mappedName + ".bytes"))));
            return string.Empty;
        }
    }

    public string GetLevel(string iniName)
    {
        // Unlike GetTable, this reads from IniFilesPath and lets an unknown name or read error
        // propagate as an exception.
        byte[] bytes = File.ReadAllBytes(Path.Combine(VersionFilePath.IniFilesPath, IniFiles[iniName] + ".bytes"));
        return DeflateStream.UncompressString(bytes);
    }
}

public class Version
{
    public int major;
    public int minor;
    public int build;
    public int revision;

    public string formatstring()
    {
        // revision is not part of the output; major 1 with the rest 0 gives "1.0.0".
        return string.Format("{0}.{1}.{2}", major, minor, build);
    }
}

public static class VersionFilePath
{
    /// <summary>
    /// All these fields are computed once, when the class is first used.
    /// </summary>
    public static string TableSourcePath = Path.Combine(Application.dataPath, "Tables");
    public static string ClientTableSourcePath = Path.Combine(Application.dataPath, "StreamingAssets/ClientTables");
    public static string IniFilesSourcePath = Path.Combine(Application.dataPath, "IniFiles");
    public static string VersionSourcePath = Path.Combine(Application.dataPath, "Resources/Version");
    public static string VersionIniFilesSourcePath = Path.Combine(VersionSourcePath, "IniFiles");
    public static string VersionInfoSourcePath = Path.Combine(VersionSourcePath, "VersionInfo.txt");
    public static string PersistentDataPath = GetPersistentDataPathTools.GetPersistentDataPath();
    public static string ClientTableLoadPath = Path.Combine(GetPersistentDataPathTools.GetPersistentDataPath(), "Resources/ClientTables");

    //远程版本文件路径
    public static string VersionPath = Path.Combine(GetPersistentDataPathTools.GetPersistentDataPath(), "Version");
    public static string TablePath = Path.Combine(VersionPath, "Tables");
    public static string IniFilesPath = Path.Combine(VersionPath, "IniFiles");
    public static string VersionInfoPath = Path.Combine(VersionPath, "VersionInfo.txt");

    public static string StreamingAssetsPath = Application.streamingAssetsPath;
    public static string VersionTableSourcePath = Path.Combine(StreamingAssetsPath, "Tables");

    public static string GetFileMapSourcePath()
    {
        return Path.Combine(VersionSourcePath, "FileMap.txt");
    }

    public static string GetFileMapPath()
    {
        return Path.Combine(VersionPath, "FileMap.txt");
    }
}
