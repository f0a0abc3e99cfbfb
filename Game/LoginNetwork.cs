/*
 * A single channel that sends LoginMsg and receives LoginMsgReply. Its reply handler passes any
 * result other than ok to SetErrorInfo when one is set.
 */
using System;
using Messages;

/// <summary>
/// 登录请求(测试界面 TestNet 用), 登录失败时把结果交给 SetErrorInfo
/// </summary>
public class LoginNetwork : NetChannel<LoginMsg, LoginMsgReply>
{
    public static LoginNetwork Instance = new LoginNetwork();
    public Action<string> SetErrorInfo;

    /// <summary>
    /// The constructor is private, so Instance is the only object of this class.
    /// </summary>
    LoginNetwork() : base(true)
    {
        OnTRCallBack = reply =>
        {
            if (reply.result != "ok" && SetErrorInfo != null)
            {
                SetErrorInfo(reply.result);
            }
        };
    }
}
