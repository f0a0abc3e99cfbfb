/*
 * Keeps private-chat history for each friend role ID, with a count of unread incoming lines. It
 * also handles the server replies for friend-list updates, sparring requests and buying extra
 * sparring. Start registers these handlers on NetworkManager, so NetworkManager.Instance must
 * already exist. A successful sparring reply stores the friend's deserialized save, sets the PK
 * scene and siege state, and then switches the logic mode to FriendPK.
 */
using UnityEngine;
using System.Collections.Generic;

//好友私聊、好友切磋
public class FriendManager : MonoBehaviour {

    public static FriendManager instance;

    //好友私聊记录(按角色ID)
    Dictionary<string, List<FriendTalkInfo>> friendTalks = new Dictionary<string, List<FriendTalkInfo>>();
    /// <summary>
    /// Counts incoming talk lines. AddMyTalk undoes the increment made by AddFriendTalk, so only
    /// lines from others are counted.
    /// </summary>
    int newTalkNum = 0;

    [HideInInspector]
    public string FriendPKRoleID;      //切磋的好友
    [HideInInspector]
    public PlayerSaveInfo pkFriendInfo;
    [HideInInspector]
    public bool FriendPKResult = false;
    [HideInInspector]
    public int PKGetPoint;
    [HideInInspector]
    public int PKGetGold;
    [HideInInspector]
    public int PKGetStone;
    [HideInInspector]
    public int PKGetHolidayItemID;
    [HideInInspector]
    public int PKGetHolidayItemNum;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        NetworkManager.Instance.requestFriendPK.OnTRCallBack = OnRequestFriendPKReply;
        NetworkManager.Instance.buyFriendPK.OnTRCallBack = OnBuyFriendPKReply;
        NetworkManager.Instance.updateFriendList.OnTRCallBack = OnUpdateFriendListReply;
    }

    /// <summary>
    /// On success the player's whole friend list is replaced, and the panel is refreshed only if it
    /// is open. A failed reply changes nothing and shows no notice.
    /// </summary>
    void OnUpdateFriendListReply(Messages.UpdateFriendListMsgReply reply)
    {
        if (reply.result != "ok")
        {
            return;
        }
        Player.Instance.FriendList = reply.friendList;
        if (FriendPanel.instance != null && FriendPanel.instance.IsShow())
        {
            FriendPanel.instance.UpdateFriendList();
        }
    }

    public void AddFriendTalk(string userID, string roleID, FriendTalkInfo talk)
    {
        List<FriendTalkInfo> talks;
        // A talk list is created the first time a role ID appears. The userID argument is not
        // stored.
        if (!friendTalks.TryGetValue(roleID, out talks))
        {
            talks = new List<FriendTalkInfo>();
            friendTalks[roleID] = talks;
        }
        talks.Add(talk);
        newTalkNum++;
        if (FriendPanel.instance != null && FriendPanel.instance.IsShow())
        {
            FriendPanel.instance.UpdateTalk();
        }
    }

    // 自己发出的话(不算新消息)
    public void AddMyTalk(string roleID, FriendTalkInfo talk)
    {
        // Passes a null userID, which AddFriendTalk does not use.
        AddFriendTalk(null, roleID, talk);
        newTalkNum--;
    }

    public List<FriendTalkInfo> GetFriendTalks(string roleID)
    {
        List<FriendTalkInfo> talks;
        // An unknown role ID gets a fresh empty list that is not stored, so adding to it leaves
        // the history unchanged.
        return friendTalks.TryGetValue(roleID, out talks) ? talks : new List<FriendTalkInfo>();
    }

    public bool HaveNewFriendTalk()
    {
        return newTalkNum > 0;
    }

    void OnRequestFriendPKReply(Messages.RequestFriendPKMsgReply reply)
    {
        // 当天次数已用完: 记下次数, 好友界面转为购买
        if (reply.result == "notimes" && FriendPanel.instance != null && FriendPanel.instance.IsShow())
        {
            Player.Instance.FriendPKCount = reply.friendpknum;
            if (FriendPKRequestPanel.instance != null)
            {
                FriendPKRequestPanel.instance.Hide();
            }
            // FriendPK is given the updated count. Once the count reaches the limit, it opens the
            // purchase confirmation instead of a new request.
            FriendPanel.instance.FriendPK();
            return;
        }
        // A "notimes" reply also arrives here when the friend panel is closed, and it is then
        // shown as a notice.
        if (reply.result != "ok")
        {
            NoticePanel.Instance.ShowNotice(reply.result);
            return;
        }
        Player.Instance.FriendPKCount = reply.friendpknum;
        // friendroleinfo is a JSON string holding the friend's PlayerSaveInfo.
        pkFriendInfo = JsonFx.Json.JsonReader.Deserialize<PlayerSaveInfo>(reply.friendroleinfo);
        PKSceneManager.instance.SceneType = PKSceneType.Friend;
        // Siege state is set only when a SiegeManager exists, but the logic change below happens
        // either way.
        if (SiegeManager.instance != null)
        {
            SiegeManager.instance.siegeType = SiegeType.friendpk;
            SiegeManager.instance.isRobot = false;
            SiegeManager.instance.beattackPlayer = pkFriendInfo;
        }
        LogicManage.Instance.ChangeLogic(LOGICMODE.FriendPK);
    }

    void OnBuyFriendPKReply(Messages.BuyFriendPKMsgReply reply)
    {
        if (reply.result != "ok")
        {
            NoticePanel.Instance.ShowNotice(reply.result);
            return;
        }
        // The bought count raises both the sparring limit and the next purchase price computed in
        // FriendPanel.FriendPK.
        Player.Instance.BuyFriendPK = reply.buyPkCount;
        Player.Instance.SetGold(reply.newGold);
    }
}
