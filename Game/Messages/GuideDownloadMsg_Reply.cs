/*
 * Guide-download messages: fetching tip text, a download link and the award list for a channel,
 * reporting the download finished, and claiming the award, which returns items as one string.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Declared outside the Messages namespace, so it lives in the global namespace.
/// </summary>
public class GuideDownloadAward
{
    public int id;
    public int num;
}

namespace Messages
{
    public class GetGuideDownloadInfoMsg
    {
        public string channelname = string.Empty;

    }

    public class GetGuideDownloadInfoMsgReply
    {
        public string result;
        public string tipText;
        public string downloadUrl = string.Empty; 

        public List<GuideDownloadAward> awardList = new List<GuideDownloadAward>();

    }

    public class FinishGuideDownloadMsg
    {

    }

    public class FinishGuideDownloadMsgReply
    {
        public string result;
    }

    public class GuideDownloadAwardMsg
    {

    }

    public class GuideDownloadAwardMsgReply
    {
        public string result;
        public string items;
    }
}
