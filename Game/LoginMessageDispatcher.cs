/*
 * Provides one login server link that is created lazily and persists across scenes.
 */
using UnityEngine;

/// <summary>
/// 与登录服务器的连接(注册、登录、服务器列表)
/// </summary>
public class LoginMessageDispatcher : NetLink
{
    static LoginMessageDispatcher _instance;

    public static LoginMessageDispatcher instance
    {
        // When no instance exists, the getter builds the object. AddComponent runs Awake at once
        // on the new active object, which sets _instance before it is returned.
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("LoginMessageDispatcher");
                DontDestroyOnLoad(go);
                go.AddComponent<LoginMessageDispatcher>();
            }
            return _instance;
        }
    }

    void Awake()
    {
        // A later copy does not replace the first instance.
        if (_instance == null)
        {
            _instance = this;
        }
    }

    public void ReconnectionLoginServer()
    {
        StartCoroutine(Reconnect());
    }
}
