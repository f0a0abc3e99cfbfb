/*
 * Static file-system helpers for existence checks, writing a whole file and reading one back as
 * text. Every CreateFile overload ends in the overload that takes a directory, a name and bytes.
 * Text content is first encoded with Encoding.Default, and a single path is split with
 * Path.GetDirectoryName and Path.GetFileName. That final overload creates the directory if needed,
 * deletes any existing target, writes a ".tmp" sibling and then moves it into place.
 */
using System.IO;

public class FileOperation
{
    /// <summary>
    /// 判断文件路径是否存在
    /// </summary>
    public static bool FileIsExists(string filePath)
    {
        if (File.Exists(filePath))
            return true;
        else
            return false;
    }
    /// <summary>
    /// 目录是否存在
    /// </summary>
    public static bool DirectoryIsExists(string targetDir)
    {
        if (Directory.Exists(targetDir))
            return true;
        else
            return false;
    }
    /// <summary>
    /// 创建文件
    /// </summary>
    public static void CreateFile(string filePath, string content)
    {
        CreateFile(Path.GetDirectoryName(filePath), Path.GetFileName(filePath), content);
    }
    /// <summary>
    /// 创建文件
    /// </summary>
    public static void CreateFile(string dirPath, string fileName, string content)
    {
        // Encoding.Default is the platform's default encoding, so the same string can produce
        // different bytes on different machines or runtimes.
        CreateFile(dirPath, fileName, System.Text.Encoding.Default.GetBytes(content));
    }
    /// <summary>
    /// 创建文件
    /// </summary>
    public static void CreateFile(string filePath, byte[] content)
    {
        CreateFile(Path.GetDirectoryName(filePath), Path.GetFileName(filePath), content);
    }
    /// <summary>
    /// 创建文件
    /// </summary>
    public static void CreateFile(string dirPath, string fileName, byte[] content)
    {
        //如果文件已存在，先删除
        if (!System.IO.Directory.Exists(dirPath))
            System.IO.Directory.CreateDirectory(dirPath);
        // The old file must be gone before the move below, because File.Move throws when the
        // destination already exists.
        if (File.Exists(Path.Combine(dirPath, fileName)))
            File.Delete(Path.Combine(dirPath, fileName));

        // Bytes go to "<name>.tmp" first; FileMode.Create truncates a leftover temp file, and
        // FileShare.None keeps other handles from opening it while it is written.
        string tmpFilePath = Path.Combine(dirPath, fileName + ".tmp");
        System.IO.FileStream outer = System.IO.File.Open(tmpFilePath, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.None);
        outer.Write(content, 0, content.Length);
        outer.Flush();
        outer.Close();
        // The temp file only takes the real name after its content is flushed and closed.
        File.Move(tmpFilePath, Path.Combine(dirPath, fileName));
    }

	//打开文件并只读方式
	public static string OpenReadFile(string filePath)
	{
		// FileShare.Read lets other readers keep the file open; StreamReader decodes as UTF-8
		// unless a byte-order mark says otherwise.
		System.IO.FileStream FsR = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
		StreamReader SR = new StreamReader(FsR);
		string text =  SR.ReadToEnd();
		FsR.Close ();
		SR.Close();
		return text;
	}
}
