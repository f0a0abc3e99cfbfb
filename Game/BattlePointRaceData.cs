using UnityEngine;

/// <summary>
/// 战力赛跑活动数据
/// </summary>
public class BattlePointRaceData : BaseData {
    /// <summary>
    /// 排名 从0开始.
    /// </summary>
    public int rank;

    /// <summary>
    /// 名次对应道具1.
    /// </summary>
    public int rankItemID1;

    /// <summary>
    /// 名次对应数量1.
    /// </summary>
    public int rankItemNum1;

    /// <summary>
    /// 名次对应道具2.
    /// </summary>
    public int rankItemID2;

    /// <summary>
    /// 名次对应数量2.
    /// </summary>
    public int rankItemNum2;

    /// <summary>
    /// 名次对应道具3.
    /// </summary>
    public int rankItemID3;

    /// <summary>
    /// 名次对应数量3.
    /// </summary>
    public int rankItemNum3;

    public int GetItemID(int id) {

        switch (id) {
            case 0:
                return rankItemID1;
            case 1:
                return rankItemID2;
            case 2:
                return rankItemID3;
            default:
                return rankItemID1;
        }
    }

    public int getItemNum(int id) {

        switch (id) {
            case 0:
                return rankItemNum1;
            case 1:
                return rankItemNum2;
            case 2:
                return rankItemNum3;
            default:
                return rankItemNum1;
        }
    }
}
