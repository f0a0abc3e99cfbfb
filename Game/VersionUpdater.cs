/*
 * Keeps local data files in step with a version server. CheckVersion first reports any download
 * error left from the last attempt. It then compares the packed, local and server version info and
 * sets Type. FirstUpdate leads to LoadLocal unpacking the packed files, and NeedUpdateFromServer
 * leads to DownLoadUpdateFromServer. That download uses the server file map, file info and
 * download list that CheckVersion filled, so it must run after that check. Both coroutines report
 * progress through the slider callbacks and write the new file map and version info only after
 * every file is in place. ExportVersion builds in the editor the directory that serves as the
 * update server.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;
using System.Security.Cryptography;
using Ionic.Zlib;

/// <summary>
/// 版本更新：本地版本与版本服务器比较，首次进入解包随包文件，从更新服务器下载改动的文件
/// 服务器目录：VersionInfo.txt、FileMap.txt、UpdateFileInfo.txt（文件名 → 大小、md5）和各 文件名.bytes
/// </summary>
public class VersionUpdater
{
    public enum UpdateType
    {
        None,
        Error,
        FirstUpdate,
        NeedUpdateFromServer,
        NeedUpdateFromStore,
    }

    private static VersionUpdater instance;
    public static VersionUpdater Instance
    {
        get
        {
            if (instance == null)
                instance = new VersionUpdater();
            return instance;
        }
    }

    /// <summary>
    /// Result of the latest CheckVersion; Error sets it on any failure.
    /// </summary>
    public UpdateType Type = UpdateType.None;
    public FileMap FileMap;
    public VersionInfo LocalVersionInfo;
    public VersionInfo serverVersionInfo;
    /// <summary>
    /// False while UnpackLocal runs and true once it has written and reread the version files.
    /// </summary>
    public bool IsFinish = false;
    /// <summary>
    /// Step count for the progress callbacks; each processed file adds one step.
    /// </summary>
    public int MaxProgress = 1;
    /// <summary>
    /// Sum of the listed sizes of the files CheckVersion found stale, before any download starts.
    /// </summary>
    public long NeedDownTotleSize = 0;

    /// <summary>
    /// Called without a null check during unpacking and downloading, so they must be set first.
    /// </summary>
    public Action<int> AddSliderProgress;
    public Action<int> SetSliderProgress;
    public Action<int> OnError;

    private FileMap serverFileMap;
    private List<string> needDownFiles = new List<string>();
    //下载失败后，Startgame 重新检测版本时报出错误
    private int downloadError;
    private Dictionary<string, UpdateFileInfo> serverFileInfos;

    public static string GetVersionInfoPath()
    {
        return VersionFilePath.VersionInfoPath;
    }

    /// <summary>
    /// 读入已解包的本地版本信息和文件表
    /// </summary>
    public void Init_Login(LogicManage logic)
    {
        ReadLocalVersion();
    }

    void ReadLocalVersion()
    {
        if (File.Exists(VersionFilePath.VersionInfoPath) && File.Exists(VersionFilePath.GetFileMapPath()))
        {
            LocalVersionInfo = JsonReader.Deserialize<VersionInfo>(File.ReadAllText(VersionFilePath.VersionInfoPath));
            FileMap = JsonReader.Deserialize<FileMap>(File.ReadAllText(VersionFilePath.GetFileMapPath()));
        }
    }

    public IEnumerator CheckVersion(Startgame startgame, UILabel info)
    {
        info.text = "正在檢測版本";
        // A failed download ends here on the next check, and the code is cleared so the check
        // after that runs normally.
        if (downloadError != 0)
        {
            Error(downloadError);
            downloadError = 0;
            yield break;
        }
        ReadLocalVersion();
        VersionInfo packVersion = JsonReader.Deserialize<VersionInfo>(PackText("VersionInfo"));
        // A missing local version, or a packed version newer by Compare, sends the caller to
        // unpack the packed files.
        if (LocalVersionInfo == null || Compare(packVersion.version, LocalVersionInfo.version) > 0)
        {
            Type = UpdateType.FirstUpdate;
            yield break;
        }

        WWW www = new WWW(LocalVersionInfo.versionServer + "/VersionInfo.txt");
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("CheckVersion: " + www.error);
            Error((int)NetError.NO_VERSION_SERVER);
            yield break;
        }
        try
        {
            serverVersionInfo = JsonReader.Deserialize<VersionInfo>(www.text);
        }
        catch (Exception e)
        {
            Debug.LogError("CheckVersion: " + e.Message);
            Error((int)NetError.UPDATE_VERSION_CATCH);
            yield break;
        }

        //大版本或小版本变了要下载新包
        Version local = LocalVersionInfo.version, server = serverVersionInfo.version;
        // Only a major or minor increase needs a new package; e.g. local 1.2.5 against server
        // 1.3.0 goes to the store, while 1.2.6 falls through to the file check.
        if (server.major > local.major || (server.major == local.major && server.minor > local.minor))
        {
            Type = UpdateType.NeedUpdateFromStore;
            startgame.ReceiveReferer(PlayerPrefs.GetString("referer", string.Empty));
            yield break;
        }

        // Equal file-map hashes mean no data file changed, so no file is compared.
        if (serverVersionInfo.fileMapMD5 == LocalVersionInfo.fileMapMD5)
        {
            Type = UpdateType.None;
            yield break;
        }

        WWW mapWWW = new WWW(serverVersionInfo.updateFileServer + "/FileMap.txt");
        yield return mapWWW;
        WWW infoWWW = new WWW(serverVersionInfo.updateFileServer + "/UpdateFileInfo.txt");
        yield return infoWWW;
        if (!string.IsNullOrEmpty(mapWWW.error) || !string.IsNullOrEmpty(infoWWW.error))
        {
            Error((int)NetError.NO_VERSION_SERVER);
            yield break;
        }
        try
        {
            serverFileMap = JsonReader.Deserialize<FileMap>(mapWWW.text);
            serverFileInfos = JsonReader.Deserialize<Dictionary<string, UpdateFileInfo>>(infoWWW.text);
        }
        catch (Exception e)
        {
            Debug.LogError("CheckVersion: " + e.Message);
            Error((int)NetError.UPDATE_MD5_CATCH);
            yield break;
        }

        //本地没有或md5不同的文件要下载
        needDownFiles.Clear();
        NeedDownTotleSize = 0;
        // Unpacked and downloaded tables share the path built by GetFileSavePath, so a file
        // already present with a matching hash is skipped.
        foreach (string file in serverFileInfos.Keys)
        {
            string path = GetFileSavePath(file);
            if (!File.Exists(path) || FileToMD5.GetMd5_16(path) != serverFileInfos[file].md5)
            {
                needDownFiles.Add(file);
                NeedDownTotleSize += serverFileInfos[file].size;
            }
        }
        Type = UpdateType.NeedUpdateFromServer;
    }

    public IEnumerator DownLoadUpdateFromServer(Startgame startgame)
    {
        // At least 1, even when nothing needs downloading.
        MaxProgress = Math.Max(needDownFiles.Count, 1);
        SetSliderProgress(0);
        foreach (string file in needDownFiles)
        {
            WWW www = new WWW(serverVersionInfo.updateFileServer + "/" + file + ".bytes");
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("DownLoad " + file + ": " + www.error);
                downloadError = (int)NetError.UPDATE_FILE_ERROR;
                yield break;
            }
            byte[] bytes = www.bytes;
            // A hash mismatch stops before writing the bad file; files already saved stay, and the
            // old map and version stay too.
            if (Md5(bytes) != serverFileInfos[file].md5)
            {
                downloadError = (int)NetError.DOWNLOAD_MD5_ERROR;
                yield break;
            }
            FileOperation.CreateFile(GetFileSavePath(file), bytes);
            AddSliderProgress(1);
        }

        //文件都下好后才换版本信息
        FileOperation.CreateFile(VersionFilePath.GetFileMapPath(), JsonWriter.Serialize(serverFileMap));
        FileOperation.CreateFile(VersionFilePath.VersionInfoPath, JsonWriter.Serialize(serverVersionInfo));
        needDownFiles.Clear();
    }

    /// <summary>
    /// 首次进入：把随包的数据表压缩后放到持久目录，拷贝客户端表、版本信息和文件表
    /// </summary>
    public void LoadLocal(Startgame startgame)
    {
        // Runs the unpacking on the caller's MonoBehaviour because this class is not one; the
        // caller can poll IsFinish.
        IsFinish = false;
        startgame.StartCoroutine(UnpackLocal());
    }

    IEnumerator UnpackLocal()
    {
        string mapText = PackText("FileMap");
        FileMap map = JsonReader.Deserialize<FileMap>(mapText);
        // The client table folder is optional; when it is missing, that step adds no files and no
        // progress.
        string[] clientFiles = Directory.Exists(VersionFilePath.ClientTableSourcePath) ? Directory.GetFiles(VersionFilePath.ClientTableSourcePath) : new string[0];
        string[] rootFiles = Directory.GetFiles(VersionFilePath.StreamingAssetsPath, "*.txt");
        // Covers all four loops below, so the bar reaches MaxProgress when the last file is
        // copied.
        MaxProgress = Math.Max(map.Tables.Count + map.IniFiles.Count + clientFiles.Length + rootFiles.Length, 1);
        SetSliderProgress(0);

        foreach (KeyValuePair<string, string> table in map.Tables)
        {
            string json = File.ReadAllText(Path.Combine(VersionFilePath.TableSourcePath, table.Key + ".json"));
            // Tables are compressed and saved under the file-map value, the same name and folder
            // GetFileSavePath uses for a downloaded table.
            FileOperation.CreateFile(Path.Combine(VersionFilePath.PersistentDataPath, table.Value + ".bytes"), DeflateStream.CompressString(json));
            AddSliderProgress(1);
            // Only the table loop yields, one frame per table; the other three loops finish within
            // a single frame.
            yield return null;
        }
        foreach (KeyValuePair<string, string> ini in map.IniFiles)
        {
            string text = File.ReadAllText(Path.Combine(VersionFilePath.IniFilesSourcePath, ini.Key + ".txt"));
            FileOperation.CreateFile(Path.Combine(VersionFilePath.IniFilesPath, ini.Value + ".bytes"), DeflateStream.CompressString(text));
            AddSliderProgress(1);
        }
        foreach (string file in clientFiles)
        {
            FileOperation.CreateFile(Path.Combine(VersionFilePath.ClientTableLoadPath, Path.GetFileName(file)), File.ReadAllBytes(file));
            AddSliderProgress(1);
        }
        foreach (string file in rootFiles)
        {
            FileOperation.CreateFile(Path.Combine(VersionFilePath.PersistentDataPath, Path.GetFileName(file)), File.ReadAllBytes(file));
            AddSliderProgress(1);
        }

        // The file map and version are written last and then reread, so LocalVersionInfo and
        // FileMap match the packed files.
        FileOperation.CreateFile(VersionFilePath.GetFileMapPath(), mapText);
        FileOperation.CreateFile(VersionFilePath.VersionInfoPath, PackText("VersionInfo"));
        ReadLocalVersion();
        IsFinish = true;
    }

    /// <summary>
    /// 编辑器导出版本：数据表按md5命名压缩到 StreamingAssets/Tables，写出文件表、UpdateFileInfo 和版本信息，
    /// 该目录即更新服务器的内容；newVersion 时 build 号加一
    /// </summary>
    public static void ExportVersion(bool newVersion)
    {
        FileMap map = new FileMap();
        Dictionary<string, UpdateFileInfo> infos = new Dictionary<string, UpdateFileInfo>();
        foreach (string path in Directory.GetFiles(VersionFilePath.TableSourcePath, "*.json"))
        {
            byte[] bytes = DeflateStream.CompressString(File.ReadAllText(path));
            string md5 = Md5(bytes);
            // Each table is saved under the hash of its compressed bytes; the map keeps the table
            // name as key, and equal contents share one entry in infos.
            map.Tables[Path.GetFileNameWithoutExtension(path)] = md5;
            infos[md5] = new UpdateFileInfo() { size = bytes.Length, md5 = md5 };
            FileOperation.CreateFile(Path.Combine(VersionFilePath.VersionTableSourcePath, md5 + ".bytes"), bytes);
        }
        string mapJson = JsonWriter.Serialize(map);
        VersionInfo version = JsonReader.Deserialize<VersionInfo>(File.ReadAllText(VersionFilePath.VersionInfoSourcePath));
        // Any table change alters the map JSON and therefore this hash, which is what makes
        // clients fetch the file lists.
        version.fileMapMD5 = FileToMD5.GetMd5FromString(mapJson);
        if (newVersion)
            version.version.build++;
        string versionJson = JsonWriter.Serialize(version);

        FileOperation.CreateFile(VersionFilePath.GetFileMapSourcePath(), mapJson);
        FileOperation.CreateFile(VersionFilePath.VersionInfoSourcePath, versionJson);
        FileOperation.CreateFile(Path.Combine(VersionFilePath.VersionTableSourcePath, "FileMap.txt"), mapJson);
        FileOperation.CreateFile(Path.Combine(VersionFilePath.VersionTableSourcePath, "VersionInfo.txt"), versionJson);
        FileOperation.CreateFile(Path.Combine(VersionFilePath.VersionTableSourcePath, "UpdateFileInfo.txt"), JsonWriter.Serialize(infos));
    }

    //随包的 Resources/Version 下的文本
    static string PackText(string name)
    {
        // The named asset must exist under Resources/Version; otherwise the cast yields null and
        // reading text throws.
        return (Resources.Load("Version/" + name) as TextAsset).text;
    }

    //数据表在持久目录根下，配置文件在 Version/IniFiles 下
    string GetFileSavePath(string file)
    {
        // Reads serverFileMap, so it works only after CheckVersion has loaded the server file map.
        if (serverFileMap.IniFiles.ContainsValue(file))
            return Path.Combine(VersionFilePath.IniFilesPath, file + ".bytes");
        return Path.Combine(VersionFilePath.PersistentDataPath, file + ".bytes");
    }

    static string Md5(byte[] bytes)
    {
        // Gives the digest as uppercase hex with the dashes removed, 32 characters in all.
        return BitConverter.ToString(MD5.HashData(bytes)).Replace("-", "");
    }

    /// <summary>
    /// OnError is invoked without a null check, so it must be assigned before any check or
    /// download.
    /// </summary>
    void Error(int code)
    {
        Type = UpdateType.Error;
        OnError(code);
    }

    static int Compare(Version a, Version b)
    {
        if (a.major != b.major) return a.major.CompareTo(b.major);
        if (a.minor != b.minor) return a.minor.CompareTo(b.minor);
        if (a.build != b.build) return a.build.CompareTo(b.build);
        return a.revision.CompareTo(b.revision);
    }
}
