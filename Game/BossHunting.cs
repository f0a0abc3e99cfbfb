/*
 * Holds one boss-hunting table row of reward settings, plus an extended copy that adds an activity
 * type and state for sorting. Each reward group is a total plus three ID/count pairs numbered 0 to
 * 2, and the army group is also offered as two parallel lists. BossHuntingDataEX copies a row
 * field by field and orders rows by state, then by the reward that matches its type.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class BossHuntingData : BaseData {
    public int bossHP;		//怪物血量
    public int levelAward;		//怪物等级奖励
    public int levelItemID;		//怪物等级奖励ID
    public int levelItemNum;	//怪物等级奖励数量
    public int pointAward;		//怪物积分奖励
    public int pointItemID;		//怪物积分ID
    public int pointItemNum;	//怪物积分数量
    public int pointRankAward;	//积分排名奖励
    public int pointRankID0;	//积分排名奖励ID0	
    public int pointRankNum0;	//积分排名奖励数量0
    public int pointRankID1;	//积分排名奖励ID1
    public int pointRankNum1;	//积分排名奖励数量1
    public int pointRankID2;	//积分排名奖励ID2
    public int pointRankNum2;	//积分排名奖励数量2
    public int levelRankAward;	//黄巾等级排名奖励
    public int levelRankID0;		//黄巾等级排名奖励ID0	
    public int levelRankNum0;	//黄巾等级排名奖励数量0
    public int levelRankID1;		//黄巾等级排名奖励ID1	
    public int levelRankNum1;	//黄巾等级排名奖励数量1
    public int levelRankID2;		//黄巾等级排名奖励ID2	
    public int levelRankNum2;	//黄巾等级排名奖励数量2
    public int armyrankAward;	//军团积分奖励
    public int armyRankID0;		//军团积分奖励ID0	
    public int armyRankNum0;	//军团积分奖励数量0
    public int armyRankID1;		//军团积分奖励ID1	
    public int armyRankNum1;	//军团积分奖励数量1
    public int armyRankID2;		//军团积分奖励ID2	
    public int armyRankNum2;	//军团积分奖励数量2

    /// <summary>
    /// 获取军团积分奖励ID列表.
    /// </summary>
    /// <returns>The army rank award identifier list.</returns>
    public List<int> GetArmyRankAwardIDList() {
        // Returns the three IDs in slot order 0, 1, 2, zeros included. Index i lines up with index
        // i of GetArmyRankAwardNumList.
        var awardidlist = new List<int>();
        awardidlist.Add(armyRankID0);
        awardidlist.Add(armyRankID1);
        awardidlist.Add(armyRankID2);
        return awardidlist;
    }

    /// <summary>
    /// 获取军团积分奖励数量列表.
    /// </summary>
    /// <returns>The army rank award number list.</returns>
    public List<int> GetArmyRankAwardNumList() {
        var awardnumlist = new List<int>();
        awardnumlist.Add(armyRankNum0);
        awardnumlist.Add(armyRankNum1);
        awardnumlist.Add(armyRankNum2);
        return awardnumlist;
    }
}

public class BossHuntingDataEX : BossHuntingData, IComparable<BossHuntingDataEX> {
    public int type;     //活动类型 1积分排名 其他为等级排名
    public int state;    //活动状态

    #region
    /// <summary>
    /// Copies each reward field from data one by one. id from BaseData is not among them, so it
    /// keeps its default of 0. A field added to BossHuntingData must also be added here to reach
    /// the copy.
    /// </summary>
    public BossHuntingDataEX(BossHuntingData data, int ty, int st) {
        bossHP = data.bossHP;
        levelAward = data.levelAward;
        levelItemID = data.levelItemID;
        levelItemNum = data.levelItemNum;
        pointAward = data.pointAward;
        pointItemID = data.pointItemID;
        pointItemNum = data.pointItemNum;
        pointRankAward = data.pointRankAward;
        pointRankID0 = data.pointRankID0;
        pointRankNum0 = data.pointRankNum0;
        pointRankID1 = data.pointRankID1;
        pointRankNum1 = data.pointRankNum1;
        pointRankID2 = data.pointRankID2;
        pointRankNum2 = data.pointRankNum2;
        levelRankAward = data.levelRankAward;
        levelRankID0 = data.levelRankID0;
        levelRankNum0 = data.levelRankNum0;
        levelRankID1 = data.levelRankID1;
        levelRankNum1 = data.levelRankNum1;
        levelRankID2 = data.levelRankID2;
        levelRankNum2 = data.levelRankNum2;
        armyrankAward = data.armyrankAward;
        armyRankID0 = data.armyRankID0;
        armyRankNum0 = data.armyRankNum0;
        armyRankID1 = data.armyRankID1;
        armyRankNum1 = data.armyRankNum1;
        armyRankID2 = data.armyRankID2;
        armyRankNum2 = data.armyRankNum2;

        type = ty;
        state = st;
    }
    #endregion

    #region 排序
    /// <summary>
    /// Sorts ascending by state. Equal states compare by pointAward when this object's type is 1
    /// and by levelAward otherwise; only this object's type is checked. For example, states 0 and 2
    /// put the 0 first, and two type-1 rows with equal state and pointAward 5 and 3 put the 3
    /// first.
    /// </summary>
    public int CompareTo(BossHuntingDataEX dataex) {
        if (this.state > dataex.state)
            return 1;
        else if (this.state < dataex.state)
            return -1;
        else return type == 1 ? this.pointAward.CompareTo(dataex.pointAward) : this.levelAward.CompareTo(dataex.levelAward);
    }
    #endregion
}
