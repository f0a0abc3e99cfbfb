/*
 * Returns Unity's persistent data directory as it is.
 */
using UnityEngine;

/// <summary>
/// 持久化数据目录（解包和下载的文件都放在这里）
/// </summary>
public class GetPersistentDataPathTools
{
    public static string GetPersistentDataPath()
    {
        return Application.persistentDataPath;
    }
}
