/*
 * Builds a payment-report GET request and sends it from a Unity coroutine. SendPayInfoTo9377
 * gathers the user name, a seconds-since-1970 timestamp, the device identifier, an MD5 sign, the
 * local pay time and a local IPv4 address, then appends them as query parameters to the fixed base
 * URL. It hands the finished URL to SendInfo, which waits on a WWW request and logs either its
 * error or its response text. Start sends one such report with fixed sample values as soon as the
 * component starts.
 */
using UnityEngine;
using System.Net.NetworkInformation;
using System.Collections;

public class IOSPayInfo : MonoBehaviour
{
    //回调对象
    private IosStoreKitCallBack callBack;

    private static string url9377 = "http://s.9377.com/api/tj.php?";

    // Use this for initialization
    void Start()
    {
        Test();
    }

    private void Test(){
        string orderID = "ddddddddD";
        string payMoney = "6";
        string gameCoin = "60";
        SendPayInfoTo9377(orderID, payMoney, gameCoin);
    }

    /// <summary>
    /// 发送充值MD5验证信息
    /// gameID:游戏唯一cp标识
    /// imei:使用设备标识
    /// referer:使用推广分享者的id
    /// timestamp:使用1970年到当前的绝对时间
    /// </summary>
    /// <param name="orderID">订单ID.</param>
    /// <param name="payMoney">支付金额.</param>
    /// <param name="gameCoin">游戏币数量.</param>
    public void SendPayInfoTo9377(string orderID,string payMoney,string gameCoin)
    {
        string DO = "do=payment&";
        string userName = GetUserName();
        // The timestamp is computed once, so the signed string and the time= parameter carry the
        // same value.
        string timestamp = GetTimestamp();
        string imei = SystemInfo.deviceUniqueIdentifier;
        string gameID = "YOUR_GAME_ID";
        string referer = string.Empty;
        // Referer is empty here, so it adds nothing to the signed string.
        string sign = GetSign(gameID, imei, referer, timestamp);
       
        // "%20" is the URL-encoded space between the date and time parts.
        string payTime = System.DateTime.Now.ToString("yyyy-MM-dd") + "%20" + System.DateTime.Now.ToString("HH:mm:ss");//2012-04-18%2018:40:52
        string ordeID = orderID;
        string payWay = "ios";
        string paayMoney = payMoney;
        string gameCoin1 = gameCoin;
        string server = "1";
        string payIP = GetIP();

        // Values are appended as they are, without URL escaping, so each one must already be
        // URL-safe.
        System.Text.StringBuilder stringBulider = new System.Text.StringBuilder();
        stringBulider.Append(url9377);
        stringBulider.Append(DO);
        stringBulider.Append("username=" + userName + "&");
        stringBulider.Append("time=" + timestamp + "&");
        stringBulider.Append("sign=" + sign + "&");
        stringBulider.Append("device_imei=" + imei + "&");
        stringBulider.Append("referer=" + referer + "&");
        stringBulider.Append("pay_time=" + payTime + "&");
        stringBulider.Append("order_id=" + ordeID + "&");
        stringBulider.Append("pay_way=" + payWay + "&");
        stringBulider.Append("pay_money=" + paayMoney + "&");
        stringBulider.Append("game_coin=" + gameCoin1 + "&");
        stringBulider.Append("game=" + gameID + "&");
        stringBulider.Append("server=" + server + "&");
        stringBulider.Append("pay_ip=" + payIP);
        
        // Running the request as a coroutine lets it span frames without blocking the game loop.
        StartCoroutine(SendInfo(stringBulider.ToString()));
    }

    private IEnumerator SendInfo(string url)
    {
        Debug.LogInit("IOSPay Success:" + url);
		WWW getData = new WWW(url);
		// Execution resumes here once the download has finished or failed.
		yield return getData;		

        // A non-null error marks a failed request. Otherwise the response body is logged.
        if (getData.error != null)
        {
            Debug.Log(getData.error);
        }
        else
        {
            Debug.Log(getData.text);
        }
    }

    /// <summary>
    /// 获取到时间戳.
    /// </summary>
    /// <returns>The timestamp.</returns>
    private string GetTimestamp()
    {
        return GetDelayMillisecond(System.DateTime.Now).ToString();
    }

    /// <summary>
    /// 将参数合成字符串并MD5加密后.
    /// </summary>
    /// <returns>The sign.</returns>
    /// <param name="gameID">游戏ID.</param>
    /// <param name="imei">唯一的设备号.</param>
    /// <param name="referer">使用推广分享者的id.</param>
    /// <param name="timestamp">时间戳.</param>
    private string GetSign(string gameID,string imei,string referer,string timestamp)
    {
        string key = "YOUR_SIGN_KEY";
        // The parts are joined with no separators, so their order decides the hash.
        string str = key + gameID + imei + referer + timestamp;
        // The hash is lowercased before it is logged and returned.
        string pwd = FileToMD5.GetMd5FromString(str).ToLower();
        Debug.LogInit("GetSign:" + gameID + imei + referer + timestamp + "  md5:" + pwd);
        return pwd;
    }

    private string GetUserName()
    {
        // Unity's object check is false when no player exists, and the name then falls back to
        // "default".
        if (Player.Instance)
            return Player.Instance.userName;
        return "default";
    }

    private string GetIP()
    {
        string strIp = string.Empty;
        NetworkInterface[] fNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
        // Each IPv4 address found overwrites the previous one, so the last one wins. The result
        // stays empty if none is found.
        foreach (NetworkInterface adapter in fNetworkInterfaces)
        {
            if (adapter.Supports(NetworkInterfaceComponent.IPv4))
            {
                UnicastIPAddressInformationCollection uniCast = adapter.GetIPProperties().UnicastAddresses;
                if (uniCast.Count > 0)
                {
                    foreach (UnicastIPAddressInformation uni in uniCast)
                    {
                        //得到IPv4的地址。 AddressFamily.InterNetwork指的是IPv4
                        if (uni.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        {
                            strIp = uni.Address + string.Empty;
                        }
                    }
                }
            }
        }
        return strIp;
    }

    /// <summary>
    /// 计算从1970年到现在的绝对秒数
    /// </summary>
    /// <returns>The delay millisecond.</returns>
    /// <param name="time">Time.</param>
    private long GetDelayMillisecond(System.DateTime time)
    {
        System.DateTime setTime = new System.DateTime(1970, 1, 1, 0, 0, 0);
        // A time before 1970 gives negative ticks, which this constructor rejects with an
        // exception.
        System.DateTime now = new System.DateTime(time.Ticks - setTime.Ticks);
        // Ticks divided by 10000 give milliseconds, and then by 1000 give whole seconds. For
        // example, 900,000,000 ticks give 90,000 ms, which is 90 seconds.
        long ss = now.Ticks / 10000 / 1000;
        return ss;
    }
}
