/*
 * A single shared channel for RegUserMsg requests and RegUserMsgReply replies. The private
 * constructor passes true to its base.
 */
using Messages;

/// <summary>
/// 注册账号的请求, 走登录服务器
/// </summary>
public class RegisterNetwork : NetChannel<RegUserMsg, RegUserMsgReply>
{
    public static RegisterNetwork Instance = new RegisterNetwork();

    RegisterNetwork() : base(true)
    {
    }
}
