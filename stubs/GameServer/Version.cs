// The version server's folder on the server stand-in: the update files that VersionUpdater.CheckVersion reads. The
// server's tables (<versionFolder>/../../Tables) are published as the client unpacks them (deflated, one
// <table>.bytes each), listed in FileMap.txt and, with their size and md5, in UpdateFileInfo.txt; VersionInfo.txt is
// the folder's own with the md5 of that list as fileMapMD5, so a client whose tables differ downloads the changed ones
// (a new install checks its unpacked tables once and takes the list).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Ionic.Zlib;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    static Dictionary<string, byte[]> published;
    static readonly object publishing = new object();

    // a new version folder starts as the release beside it (<versionFolder>/../Version) with this server's port
    static void MakeVersionFolder(int port)
    {
        string release = Path.Combine(versionFolder, "..", "Version");
        if (File.Exists(Path.Combine(versionFolder, "VersionInfo.txt")) || !File.Exists(Path.Combine(release, "VersionInfo.txt")))
        {
            return;
        }
        Directory.CreateDirectory(versionFolder);
        string info = File.ReadAllText(Path.Combine(release, "VersionInfo.txt"));
        File.WriteAllText(Path.Combine(versionFolder, "VersionInfo.txt"), Regex.Replace(info, @"127\.0\.0\.1:\d+", "127.0.0.1:" + port));
        string serverTables = Path.Combine(release, "ServerTables");
        if (Directory.Exists(serverTables))
        {
            Directory.CreateDirectory(Path.Combine(versionFolder, "ServerTables"));
            foreach (string file in Directory.GetFiles(serverTables))
            {
                File.Copy(file, Path.Combine(versionFolder, "ServerTables", Path.GetFileName(file)));
            }
        }
    }

    // the update files of a /version/ request, or null for the folder's other files; a version check (VersionInfo.txt)
    // publishes the tables as they are now. A folder that holds an exported version (VersionUpdater.ExportVersion's
    // files, with its UpdateFileInfo.txt) is served as it is.
    static byte[] UpdateFile(string name)
    {
        if (File.Exists(Path.Combine(versionFolder, "UpdateFileInfo.txt")))
        {
            return null;
        }
        lock (publishing)
        {
            if (name == "VersionInfo.txt" || published == null)
            {
                published = Publish();
            }
            if (name == "VersionInfo.txt" && !File.Exists(Path.Combine(versionFolder, name)))
            {
                return null;
            }
            byte[] bytes;
            return published.TryGetValue(name, out bytes) ? bytes : null;
        }
    }

    static Dictionary<string, byte[]> Publish()
    {
        Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
        JObject map = new JObject { ["Tables"] = new JObject(), ["IniFiles"] = new JObject() };
        JObject infos = new JObject();
        string tables = Path.Combine(versionFolder, "..", "..", "Tables");
        foreach (string path in (Directory.Exists(tables) ? Directory.GetFiles(tables, "*.json") : new string[0]).OrderBy(p => p, StringComparer.Ordinal))
        {
            string table = Path.GetFileNameWithoutExtension(path);
            byte[] bytes = DeflateStream.CompressString(File.ReadAllText(path));
            files[table + ".bytes"] = bytes;
            map["Tables"][table] = table;
            infos[table] = new JObject { ["size"] = bytes.Length, ["md5"] = Md5(bytes) };
        }
        string infoText = infos.ToString(Formatting.None);
        files["FileMap.txt"] = Encoding.UTF8.GetBytes(map.ToString(Formatting.None));
        files["UpdateFileInfo.txt"] = Encoding.UTF8.GetBytes(infoText);
        string versionInfo = Path.Combine(versionFolder, "VersionInfo.txt");
        if (File.Exists(versionInfo))
        {
            JObject version = JObject.Parse(File.ReadAllText(versionInfo));
            version["fileMapMD5"] = Md5(Encoding.UTF8.GetBytes(infoText));
            files["VersionInfo.txt"] = Encoding.UTF8.GetBytes(version.ToString());
        }
        return files;
    }

    static string Md5(byte[] bytes)
    {
        return Convert.ToHexString(MD5.HashData(bytes));
    }
}
