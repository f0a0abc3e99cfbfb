/*
 * Defines a boss entry that ties a campaign id to a scene id with display fields, and a scene row
 * whose three reward slots each hold an item id and two counts. The getters read one slot by index
 * 0 to 2.
 */
using UnityEngine;

public class BossComeonData : BaseData {
    public int campaignid;		//关卡ID
    public int sceneid;		//场景ID
    public int bossIcon;		//伙伴icon 资源名
    public int bossName;		//伙伴名
    public int bossquality;	//伙伴品质
}

public class BossComeonSceneData : BaseData {
    public string sceneName;		//场景资源名
    public string triggerName;		//触发器名
    public int energy;		//消耗体力
    public int miniMap;		//小地图
    public int itemID0;		//奖励道具ID0
    public int itemNum01;		//奖励道具0数量1
    public int itemNum02;		//奖励道具0数量2
    public int itemID1;		//奖励道具ID1
    public int itemNum11;		//奖励道具1数量1
    public int itemNum12;		//奖励道具1数量2
    public int itemID2;		//奖励道具ID2
    public int itemNum21;		//奖励道具2数量1
    public int itemNum22;		//奖励道具2数量2
    public int playerhaveBirthAni;		//玩家是否有出生动画
    public int playerBirthAniID;		//玩家出生动画ID

    /// <summary>
    /// The index matches the suffix, so GetItemID(1) returns itemID1. Out-of-range indices return 0
    /// here, not the -1 used by the beginning-award getters.
    /// </summary>
    public int GetItemID(int index) {
        switch (index) {
            case 0:
                return itemID0;
            case 1:
                return itemID1;
            case 2:
                return itemID2;
        }
        return 0;
    }

    public int GetItemNum1(int index) {
        switch (index) {
            case 0:
                return itemNum01;
            case 1:
                return itemNum11;
            case 2:
                return itemNum21;
        }
        return 0;
    }

    /// <summary>
    /// Reads a slot's second count: GetItemNum2(2) returns itemNum22, while GetItemNum1(2) returns
    /// itemNum21.
    /// </summary>
    public int GetItemNum2(int index) {
        switch (index) {
            case 0:
                return itemNum02;
            case 1:
                return itemNum12;
            case 2:
                return itemNum22;
        }
        return 0;
    }
}
