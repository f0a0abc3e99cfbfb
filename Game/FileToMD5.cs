/*
 * Computes MD5 digests of files or strings as 32 uppercase hex characters, and derives new file
 * names from those digests. Each hash method turns the 16-byte digest into hex with
 * BitConverter.ToString and strips its hyphens. ConvertFileNameToMD5 hashes a file's contents and
 * keeps its directory and extension. ConvertFileNameInList applies that to many paths and maps
 * each input path to its new name.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Collections.Generic;
/// <summary>
///  一个可以获取文件MD5值的类
/// </summary>
public class FileToMD5
{
    /// <summary>
    /// 获得文件的MD5
    /// </summary>
    public static string GetMd5_16(string filePath)
    {
        FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] retVal = md5.ComputeHash(fs);
        // BitConverter.ToString gives pairs such as "0A-1B-…"; removing the hyphens leaves 32 hex
        // characters.
        string result = BitConverter.ToString(retVal);
        result = result.Replace("-", "");
        fs.Close();
        return result;
    }
    /// <summary>
    /// 获得字符串的md5
    /// </summary>
    public static string GetMd5FromString(string data)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        // The string is encoded with Encoding.Default before hashing, so the same text can hash
        // differently under another default encoding.
        byte[] retVal = md5.ComputeHash(System.Text.Encoding.Default.GetBytes(data));
        string result = BitConverter.ToString(retVal);
        result = result.Replace("-", "");
        return result;
    }
    /// <summary>
    /// 将资源文件的文件名转换为md5 （不支持带路径名和扩展格式的文件）
    /// </summary>
    public static string ConvertFileNameToMD5(string path)
    {
        string ext = Path.GetExtension(path);
        string dir = Path.GetDirectoryName(path);
        // The hash comes from the file's bytes, not its name, so two files with identical content
        // get the same new name.
        string md5 = GetMd5_16(path);
        // For "ui/icon.png" this gives "ui/<32 hex>.png"; a bare "icon.png" has an empty directory
        // and yields "/<32 hex>.png".
        return dir + "/" + md5 + ext;
    }
    /// <summary>
    /// 计算目录下各文件对应的md5文件名
    /// </summary>
    public static void AutoRenameFilesInDir(string path)
    {
        // Directory.GetFiles with no search option lists only files directly inside path, not
        // those in subdirectories.
        foreach (string filePath in Directory.GetFiles(path))
        {
            string newName = ConvertFileNameToMD5(filePath);
        }
    }

    /// <summary>
    ///  转换列表中的国张图片路径为对应的MD5
    /// </summary>
    public static Dictionary<string, string> ConvertFileNameInList(IEnumerable<string> files)
    {
        Dictionary<string, string> fileNameDic = new Dictionary<string, string>();
        foreach (var p in files)
        {
            string newName = ConvertFileNameToMD5(p);
            // The indexer overwrites rather than throws, so a repeated path simply keeps one
            // entry.
            fileNameDic[p] = newName;
        }
        return fileNameDic;
    }
}
