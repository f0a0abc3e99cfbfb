/*
 * Creates one link to the game server lazily, keeps it across scenes, and makes it reachable
 * through either instance property.
 */
using UnityEngine;

/// <summary>
/// 与游戏服务器的连接
/// </summary>
public class MessageDispatcher : NetLink
{
    static MessageDispatcher _instance;

    public static MessageDispatcher instance
    {
        // AddComponent runs Awake at once on the new active object, so _instance is set before the
        // getter returns it.
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("MessageDispatcher");
                DontDestroyOnLoad(go);
                go.AddComponent<MessageDispatcher>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Same object as instance, under a capitalised name.
    /// </summary>
    public static MessageDispatcher Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }

    /// <summary>
    /// Reconnect runs as a coroutine on this object, so it stops if the object is deactivated or
    /// destroyed.
    /// </summary>
    public void ReconnectionServer()
    {
        StartCoroutine(Reconnect());
    }
}
