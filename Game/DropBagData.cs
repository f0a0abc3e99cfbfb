/// <summary>
/// Drop bag row with ten slots, numbered 0 to 9. Each slot combines a typeN field with itemidN,
/// minnumN, maxnumN and weightN, and only the shared digit ties them together. The type fields
/// start at the int default of 0, while every item, count and weight field starts at -1. A slot
/// whose fields are never assigned therefore holds type 0 and -1 in its other four fields. The
/// class has no logic, so any reader has to walk the slots by digit.
/// </summary>
public class DropBagData : BaseData
{
    public int type0; //类型，1-固定物品，2-随机物品，3-金钱，4-经验，5-生命，6-体力
    public int type1; //类型，1-固定物品，2-随机物品，3-金钱，4-经验，5-生命，6-体力
    public int type2; //类型，1-固定物品，2-随机物品，3-金钱，4-经验，5-生命，6-体力
    public int type3; //类型，1-固定物品，2-随机物品，3-金钱，4-经验，5-生命，6-体力
    public int type4; //类型，1-固定物品，2-随机物品，3-金钱，4-经验，5-生命，6-体力
    public int type5; //类型，1-固定物品，2-随机物品，3-金钱，4-经验，5-生命，6-体力
    public int type6; //类型，1-固定物品，2-随机物品，3-金钱，4-经验，5-生命，6-体力
    public int type7; //类型，1-固定物品，2-随机物品，3-金钱，4-经验，5-生命，6-体力
    public int type8; //类型，1-固定物品，2-随机物品，3-金钱，4-经验，5-生命，6-体力
    public int type9; //类型，1-固定物品，2-随机物品，3-金钱，4-经验，5-生命，6-体力

    /// <summary>
    /// Slot 0's item, min, max and weight; slots 1 to 9 below repeat this four-field layout in the
    /// same order.
    /// </summary>
    public int itemid0 = -1;
    public int minnum0 = -1;
    public int maxnum0 = -1;
    public int weight0 = -1;

    public int itemid1 = -1;
    public int minnum1 = -1;
    public int maxnum1 = -1;
    public int weight1 = -1;

    public int itemid2 = -1;
    public int minnum2 = -1;
    public int maxnum2 = -1;
    public int weight2 = -1;

    public int itemid3 = -1;
    public int minnum3 = -1;
    public int maxnum3 = -1;
    public int weight3 = -1;

    public int itemid4 = -1;
    public int minnum4 = -1;
    public int maxnum4 = -1;
    public int weight4 = -1;

    public int itemid5 = -1;
    public int minnum5 = -1;
    public int maxnum5 = -1;
    public int weight5 = -1;

    public int itemid6 = -1;
    public int minnum6 = -1;
    public int maxnum6 = -1;
    public int weight6 = -1;

    public int itemid7 = -1;
    public int minnum7 = -1;
    public int maxnum7 = -1;
    public int weight7 = -1;

    public int itemid8 = -1;
    public int minnum8 = -1;
    public int maxnum8 = -1;
    public int weight8 = -1;

    public int itemid9 = -1;
    public int minnum9 = -1;
    public int maxnum9 = -1;
    public int weight9 = -1;
}
