/*
 * Handlers live in one static table keyed by class name and are shared by every link and channel,
 * so they survive reconnects. Writes are chained on one task so that they leave in order. The
 * receive loop only raises a flag when the live socket drops, and Update turns that flag into
 * OnDisconnect. Reconnect reuses the stored url, and Update then flushes the messages that were
 * queued meanwhile.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// 与一台服务器的 WebSocket 连接。每条消息一个文本帧: {"type":"消息类名","data":{字段}}。
/// 收到的消息由接收线程放进队列, 在 Update 里按类名交给注册的处理函数(不在接收线程里调用)。
/// 未连接时发送的消息先排队, 连上后发出。
/// </summary>
public class NetLink : MonoBehaviour
{
    //回复/推送类名 -> 处理函数, 所有连接共用
    static readonly Dictionary<string, Action<object>> handlers = new Dictionary<string, Action<object>>();
    /// <summary>
    /// Maps a simple class name to its type. MessageTypes builds it on the first Dispatch.
    /// </summary>
    static Dictionary<string, Type> messageTypes;

    /// <summary>
    /// Set when a connect attempt finishes, whether it worked or failed. Reconnect waits on it.
    /// </summary>
    public bool IsDone;
    public Exception Exception;
    public Action OnDisconnect;
    /// <summary>
    /// Only read inside Connect, so it affects the next connection, not the current one.
    /// </summary>
    public bool SendHeartMsg;

    protected string url;
    ClientWebSocket socket;
    Task sending = Task.CompletedTask;
    bool lostConnection;
    readonly ConcurrentQueue<string> received = new ConcurrentQueue<string>();
    readonly List<string> msgQueue = new List<string>();

    public bool Connected
    {
        get { return socket != null && socket.State == WebSocketState.Open; }
    }

    public void Connect(string url)
    {
        // A connect to the same url that is still in progress is left alone. Once it has finished,
        // even the same url closes the socket and connects again.
        if (socket != null && !IsDone && url == this.url)
        {
            return;
        }
        Close();
        this.url = url;
        IsDone = false;
        Exception = null;
        ClientWebSocket ws = new ClientWebSocket();
        if (SendHeartMsg)
        {
            ws.Options.KeepAliveInterval = TimeSpan.FromSeconds(10);
            ws.Options.KeepAliveTimeout = TimeSpan.FromSeconds(10);
        }
        socket = ws;
        // This continuation runs off the main thread. Receive begins its loop before IsDone is
        // set, so on success a waiter never sees IsDone before receiving has started.
        ws.ConnectAsync(new Uri(url), CancellationToken.None).ContinueWith(t =>
        {
            if (t.Exception != null)
            {
                Exception = t.Exception.InnerException;
            }
            else
            {
                Receive(ws);
            }
            IsDone = true;
        });
    }

    public void SendMessage<T>(T msg)
    {
        JObject frame = new JObject();
        // Takes the runtime type, not T, so a message passed as object still goes out under its
        // real class name.
        frame["type"] = msg.GetType().Name;
        frame["data"] = JObject.FromObject(msg);
        if (Connected)
        {
            Write(frame.ToString(Newtonsoft.Json.Formatting.None));
        }
        else
        {
            msgQueue.Add(frame.ToString(Newtonsoft.Json.Formatting.None));
        }
        // Every send except on ChatNetwork notifies the panel, and Dispatch balances this with
        // OnReplyMsg for frames whose type ends in "Reply".
        if (!(this is ChatNetwork) && WaitMsgPanel.instance)
        {
            WaitMsgPanel.instance.OnSendMsg();
        }
    }

    public void RegisterHandler<T>(Action<T> handler)
    {
        // This uses the same key as NetChannel, so it replaces a channel's handler for that name,
        // and the reverse also holds.
        SetHandler(typeof(T).Name, m => handler((T)m));
    }

    internal static void SetHandler(string typeName, Action<object> handler)
    {
        handlers[typeName] = handler;
    }

    public void CleanMsgQueue()
    {
        // Drops both the unsent requests and the received frames that have not been dispatched
        // yet.
        msgQueue.Clear();
        string msg;
        while (received.TryDequeue(out msg)) { }
    }

    /// <summary>
    /// 重连上次的地址, 连上后发出排队的消息
    /// </summary>
    protected IEnumerator Reconnect()
    {
        Connect(url);
        while (!IsDone)
        {
            yield return null;
        }
        if (WaitMsgPanel.instance)
        {
            if (Connected)
            {
                WaitMsgPanel.instance.OnReplyMsg();
            }
            else
            {
                WaitMsgPanel.instance.connectError();
            }
        }
    }

    void Write(string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        ClientWebSocket ws = socket;
        // Each send is chained after the previous one and waited on, so at most one SendAsync is
        // in flight and frames keep their call order. A faulted send does not stop later
        // continuations. Capturing ws keeps pending writes on the socket they were meant for.
        sending = sending.ContinueWith(t => ws.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).Wait());
    }

    async void Receive(ClientWebSocket ws)
    {
        // A message bigger than this buffer takes several reads (20000 bytes needs at least
        // three), and they are gathered in frame until EndOfMessage.
        byte[] buffer = new byte[8192];
        System.IO.MemoryStream frame = new System.IO.MemoryStream();
        try
        {
            while (ws.State == WebSocketState.Open)
            {
                WebSocketReceiveResult result = await ws.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    break;
                }
                frame.Write(buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    received.Enqueue(Encoding.UTF8.GetString(frame.ToArray()));
                    frame.SetLength(0);
                }
            }
        }
        catch (Exception e)
        {
            Exception = e;
        }
        // Close clears socket before aborting it, so a loop that Close ended finds ws != socket
        // and reports nothing.
        if (ws == socket)
        {
            lostConnection = true;
        }
    }

    void Close()
    {
        ClientWebSocket ws = socket;
        socket = null;
        if (ws != null)
        {
            ws.Abort();
            ws.Dispose();
        }
    }

    protected virtual void Update()
    {
        // Queued frames go out only after the socket is Open, in the order they were queued.
        if (Connected && msgQueue.Count > 0)
        {
            foreach (string text in msgQueue)
            {
                Write(text);
            }
            msgQueue.Clear();
        }
        string msg;
        while (received.TryDequeue(out msg))
        {
            Dispatch(msg);
        }
        // This is checked after received has been drained, so frames that arrived before the drop
        // are dispatched before OnDisconnect runs.
        if (lostConnection)
        {
            lostConnection = false;
            Debug.Log(GetType().Name + " disconnected: " + url);
            if (OnDisconnect != null)
            {
                OnDisconnect();
            }
        }
    }

    void Dispatch(string text)
    {
        JObject frame = JObject.Parse(text);
        string typeName = (string)frame["type"];
        // This runs before the handler lookup, so a Reply frame clears the wait panel even when
        // nothing handles it.
        if (typeName.EndsWith("Reply") && WaitMsgPanel.instance)
        {
            WaitMsgPanel.instance.OnReplyMsg();
        }
        Action<object> handler;
        Type type;
        // The frame needs both a registered handler and a known type; if either is missing, it is
        // logged and dropped.
        if (!handlers.TryGetValue(typeName, out handler) || !MessageTypes().TryGetValue(typeName, out type))
        {
            Debug.Log("no handler for " + typeName);
            return;
        }
        handler(frame["data"].ToObject(type));
    }

    static Dictionary<string, Type> MessageTypes()
    {
        if (messageTypes == null)
        {
            messageTypes = new Dictionary<string, Type>();
            Type[] types = typeof(NetLink).Assembly.GetTypes();
            // The global namespace is scanned first and then Messages, so a Messages class
            // replaces a global class of the same name. Nested types are skipped.
            foreach (string ns in new string[] { null, "Messages" })
            {
                foreach (Type t in types)
                {
                    if (t.Namespace == ns && !t.IsNested)
                    {
                        messageTypes[t.Name] = t;
                    }
                }
            }
        }
        return messageTypes;
    }

    protected virtual void OnDestroy()
    {
        Close();
    }
}
