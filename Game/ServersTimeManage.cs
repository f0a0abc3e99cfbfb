/*
 * Tracks server time by storing the gap between a server timestamp and the local UTC clock, then
 * adding that gap to the current clock whenever the time is asked for.
 */
using UnityEngine;
using System;

//服务器时间: 服务器推送"servertime"(1970年起的秒数)后按本机流逝的时间推算
public class ServersTimeManage : MonoBehaviour {

    public static ServersTimeManage Instance;

    [HideInInspector]
    public int OpenServerDay;      //开服天数

    private DateTime startTime = new DateTime(1970, 1, 1);
    private long offsetSeconds = 0; //服务器时间 - 本机时间

    void Awake()
    {
        Instance = this;
    }

    public void UpdateServersTime(long time, int openServerDay)
    {
        // Example: the server sends 1000 while the local clock reads 990, so the offset is 10.
        // Five local seconds later, GetCurServersTime gives epoch second 1005.
        offsetSeconds = time - DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        OpenServerDay = openServerDay;
    }

    public DateTime GetCurServersTime()
    {
        // Before any update the offset is 0, so this returns the local UTC clock.
        return startTime.AddSeconds(DateTimeOffset.UtcNow.ToUnixTimeSeconds() + offsetSeconds);
    }
}
