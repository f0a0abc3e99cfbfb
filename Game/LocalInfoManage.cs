/*
 * Keeps four local switches in memory. They are read from PlayerPrefs on Awake and written back
 * only when SaveLocalInfo is called, and the instance persists across scenes.
 */
using UnityEngine;

/// <summary>
/// 本机设置（音效、音乐、聊天、省电），保存在 PlayerPrefs
/// </summary>
public class LocalInfoManage : MonoBehaviour
{
    public class LocalInfo
    {
        public bool SoundEffect;
        public bool SoundBack;
        public bool Talk;
        public bool PowerSaving;
    }

    public static LocalInfoManage Instance;

    public LocalInfo localInfo;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        localInfo = new LocalInfo();
        // Values are stored as 1 or 0. When a key is missing, sound, music and chat default to on
        // and power saving defaults to off.
        localInfo.SoundEffect = PlayerPrefs.GetInt("SoundEffect", 1) == 1;
        localInfo.SoundBack = PlayerPrefs.GetInt("SoundBack", 1) == 1;
        localInfo.Talk = PlayerPrefs.GetInt("Talk", 1) == 1;
        localInfo.PowerSaving = PlayerPrefs.GetInt("PowerSaving", 0) == 1;
    }

    public void SaveLocalInfo()
    {
        PlayerPrefs.SetInt("SoundEffect", localInfo.SoundEffect ? 1 : 0);
        PlayerPrefs.SetInt("SoundBack", localInfo.SoundBack ? 1 : 0);
        PlayerPrefs.SetInt("Talk", localInfo.Talk ? 1 : 0);
        PlayerPrefs.SetInt("PowerSaving", localInfo.PowerSaving ? 1 : 0);
        // PlayerPrefs.Save writes to disk right away instead of waiting for the application to
        // quit.
        PlayerPrefs.Save();
    }
}
