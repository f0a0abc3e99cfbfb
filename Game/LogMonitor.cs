/*
 * Registers for Unity log messages, keeps the latest maxLine entries, and each frame shows or
 * hides a label holding them according to showLog.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 日志监视：收集运行日志，打开时显示在屏幕的文字上（测试面板开关、清空）
/// </summary>
public class LogMonitor : MonoBehaviour
{
    public static LogMonitor instance;

    public UILabel logLabel;
    [HideInInspector]
    public bool showLog = false;
    public int maxLine = 30;

    private List<string> logs = new List<string>();

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        Application.RegisterLogCallback(HandleLog);
    }

    void HandleLog(string condition, string stackTrace, LogType type)
    {
        // Only the type and the message are kept; the stack trace is dropped. Once the count
        // passes maxLine the oldest entry is removed, so with 30 the 31st message removes the
        // first.
        logs.Add(type + ": " + condition);
        if (logs.Count > maxLine)
            logs.RemoveAt(0);
    }

    void Update()
    {
        logLabel.gameObject.SetActive(showLog);
        if (showLog)
            logLabel.text = string.Join("\n", logs.ToArray());
    }

    public void ClearLog()
    {
        logs.Clear();
    }
}
