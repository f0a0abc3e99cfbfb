/*
 * Plain reward and mail data holders with public fields. Awards and the Temp classes only wrap an
 * array of their element type, and Email is the one type with behaviour, a comparison used for
 * sorting.
 */
using System.Collections.Generic;

//奖励物品
public class Award
{
    public int id;
    public int num;
}

//结算面板显示的奖励，itemType: 0 物品 1 钱 3 竞技场积分 ...
public class AwardItem
{
    public int id;
    public int num;
    public int itemType;
}

public class Awards
{
    public Award[] awards;
}

//可选择领取的物品
public class SelectGetItem
{
    public int item;
    public int num;
}

public class LKKGetAwardItem
{
    public int itemID;
    public int itemNum;
}

//服务器下发的奖励：type 为 "money"、"gold"、"item" 等，value 为数量或物品 json
public class OpenEmailGetItem
{
    public string type;
    public string value;
}

public class TempOpenEmailGetItem
{
    public OpenEmailGetItem[] getitems;
}

public class EmailAccessory
{
    public string type;
    public int id;
    public int num;
}

// EmailPanel sorts the list: the newest mail first
public class Email : System.IComparable<Email>
{
    public string emailid;
    public string type;
    public string content;
    public long createtime;
    public EmailAccessory[] accessorys;

    /// <summary>
    /// Compares other against this, reversing the usual order, so a larger createtime sorts first:
    /// mails created at 200 and 100 sort as 200, then 100.
    /// </summary>
    public int CompareTo(Email other)
    {
        return other.createtime.CompareTo(createtime);
    }
}

public class TempEmail
{
    public Email[] emails;
}

public class DailyAwardInfo
{
    public int id;
    public int getcount;
}

public class FirstPayInfo
{
    public int id;
}

//福利面板按钮显示信息
public class PanelInfo
{
    public string activeName;
    public string activeIcon;
    public string picCon;
}
