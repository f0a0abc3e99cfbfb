/*
 * NetChannel shares NetLink's static handler table with every other channel and link, so whichever
 * one registered TR's class name last gets that reply. Both construction and each SendMessage
 * register it again, and OnReply passes on the deserialized object cast to TR.
 */
using System;

/// <summary>
/// NetworkManager 的一个消息通道: SendMessage 发出请求 T, 回复 TR(按类名路由)交给 OnTRCallBack。
/// 登录服务器的通道走 LoginMessageDispatcher, 其余走 MessageDispatcher。
/// </summary>
public class NetChannel<T, TR>
{
    public Action<TR> OnTRCallBack;
    readonly bool loginServer;

    public NetChannel(bool loginServer = false)
    {
        this.loginServer = loginServer;
        NetLink.SetHandler(typeof(TR).Name, OnReply);
    }

    public void SendMessage(T msg)
    {
        //最后发出请求的通道收到这个类型的回复
        NetLink.SetHandler(typeof(TR).Name, OnReply);
        if (loginServer)
        {
            LoginMessageDispatcher.instance.SendMessage(msg);
        }
        else
        {
            MessageDispatcher.instance.SendMessage(msg);
        }
    }

    void OnReply(object reply)
    {
        if (OnTRCallBack != null)
        {
            OnTRCallBack((TR)reply);
        }
    }
}
