/// <summary>
/// 新用户累计登陆奖励一级结构数据
/// 对应 beginningawardgroup.bytes
/// </summary>
public class BeginningAwardGroup : BaseData {
    // 奖励类型
    public int awardType;

    // 奖励领取次数
    public int awardLimit;

    // 到达条件类型
    public int gettype;

    // 奖励0类型（根据数据表实际而定）
    public int item0;

    // 奖励0数量（根据数据表实际而定）
    public int num0;

    // 奖励1类型（根据数据表实际而定）
    public int item1;

    // 奖励1数量（根据数据表实际而定）
    public int num1;

    // 奖励2类型（根据数据表实际而定）
    public int item2;

    // 奖励2数量（根据数据表实际而定）
    public int num2;

    // 奖励3类型（根据数据表实际而定）
    public int item3;

    // 奖励3数量（根据数据表实际而定）
    public int num3;

    /// <summary>
    /// Maps index 0 to 3 onto item0 to item3, so GetItemID(2) returns item2. Any other index,
    /// including a negative one, returns -1.
    /// </summary>
    public int GetItemID(int index) {
        switch (index) {
            case 0:
                return item0;
            case 1:
                return item1;
            case 2:
                return item2;
            case 3:
                return item3;
        }
        return -1;
    }

    /// <summary>
    /// Follows the same index rule as GetItemID but reads num0 to num3. A result of -1 comes from
    /// an out-of-range index or from a stored count of -1.
    /// </summary>
    public int GetItemNum(int index) {
        switch (index) {
            case 0:
                return num0;
            case 1:
                return num1;
            case 2:
                return num2;
            case 3:
                return num3;
        }
        return -1;
    }
}

/// <summary>
/// 新用户累计登陆奖励二级结构数据
/// 对应表beginningawarddefine.bytes
/// </summary>
public class BeginningAwardData : BaseData {
    // 奖励显示名称 
    public int awardTips;

    // 奖励0类型（根据数据表实际而定）
    public int award1;

    // 奖励1类型（根据数据表实际而定）
    public int award2;

    // 奖励2类型（根据数据表实际而定）
    public int award3;

    // 奖励3类型（根据数据表实际而定）
    public int award4;

    // 奖励4类型（根据数据表实际而定）
    public int award5;

    // 奖励5类型（根据数据表实际而定）
    public int award6;

    // 奖励6类型（根据数据表实际而定）
    public int award7;

    // 奖励7类型（根据数据表实际而定）
    public int award8;

    // 奖励8类型（根据数据表实际而定）
    public int award9;

    // 奖励9类型（根据数据表实际而定）
    public int award10;

    // 奖励10类型（根据数据表实际而定）
    public int award11;

    // 奖励11类型（根据数据表实际而定）
    public int award12;

    /// <summary>
    /// The index is zero-based while the fields start at award1, so GetAward(0) returns award1 and
    /// GetAward(11) returns award12. An index of 12 or any other value returns -1. This differs
    /// from GetItemID above, where the index and the field suffix match.
    /// </summary>
    public int GetAward(int index) {
        switch (index) {
            case 0:
                return award1;
            case 1:
                return award2;
            case 2:
                return award3;
            case 3:
                return award4;
            case 4:
                return award5;
            case 5:
                return award6;
            case 6:
                return award7;
            case 7:
                return award8;
            case 8:
                return award9;
            case 9:
                return award10;
            case 10:
                return award11;
            case 11:
                return award12;
        }
        return -1;
    }
}
