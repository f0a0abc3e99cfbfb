/*
 * BuyGoldAwardDate links a type and a start and end date to an award group, and each
 * BuyGoldAwardInfo row gives one indexed entry of a group: its cost, four item-and-count pairs and
 * a text value.
 */
using UnityEngine;

public class BuyGoldAwardDate : BaseData
{
    public int type;
    public int startdate;
    public int enddate;
    public int awardgroup;
}

public class BuyGoldAwardInfo : BaseData
{
    public int awardgroup;
    public int index;
    public int costnum;
    public int item0;
    public int num0;
    public int item1;
    public int num1;
    public int item2;
    public int num2;
    public int item3;
    public int num3;
    public int txt;
}
