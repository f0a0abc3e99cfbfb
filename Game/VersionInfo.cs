/*
 * Data classes for version information: server addresses, the current version, per-referer client
 * download links, and a file's size and MD5.
 */
using System.Collections.Generic;

public class RefererDownLoadUrl
{
    public string referer;
    public string url;
}

public class VersionInfo
{
    public string fileMapMD5 = string.Empty;
    public string versionServer = "http://192.168.0.66/Resources";
    public string updateFileServer = "http://192.168.0.66/Resources";
    public string gameServer = "wss://192.168.0.48:8080/gameTest";
    public string loginServer;
    public string chatServer;
    /// <summary>
    /// Defaults to version 1.0.0 until overwritten.
    /// </summary>
    public Version version = new Version() { major = 1 };

    public List<RefererDownLoadUrl> downloadurllist;     //当前IP需求的下载地址
    public string downloadnewclienturl;                  //更新完成后下载新包的路径

    //渠道的下载地址；没有渠道或列表里没有它时用新包的路径
    public string GetDownloadUrl(string referer)
    {
        // An empty referer skips the search; with duplicates, the first entry whose referer
        // matches is used.
        RefererDownLoadUrl entry = referer == string.Empty ? null : downloadurllist.Find(x => x.referer == referer);
        return entry != null ? entry.url : downloadnewclienturl;
    }
}

public class UpdateFileInfo
{
    public long size;
    public string md5;
}
