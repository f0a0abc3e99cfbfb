/*
 * Plain data holders for shop offers. Each sale has a stop time, a text and groups of items with a
 * price and an exchange count, and both Flag classes pair an index with a count.
 */
using System.Collections.Generic;

//限时特惠
public class FlashSale
{
    public int stopdate;            //yyyyMMddhh
    public string text;
    public List<FlashSaleGroup> grouplist = new List<FlashSaleGroup>();
}

public class FlashSaleGroup
{
    public int id;
    public int consumegold;
    public int exchangecount;
    public List<SelectGetItem> itemlist = new List<SelectGetItem>();
}

public class FlashSaleFlag
{
    public int index;
    public int count;
}

//打折商店
public class DiscountSale
{
    public int stopdate;
    public string text;
    public List<DiscountSaleGroup> grouplist = new List<DiscountSaleGroup>();
}

public class DiscountSaleGroup
{
    public int id;
    public int costgold;
    /// <summary>
    /// Stored as a float next to the integer costgold.
    /// </summary>
    public float discount;
    public int exchangecount;
    public List<SelectGetItem> itemlist = new List<SelectGetItem>();
}

public class DiscountSaleFlag
{
    public int index;
    public int count;
}

//循环签到
public class LoopSingDataT
{
    /// <summary>
    /// Reuses FlashSaleGroup as its group type, so sign-in entries carry the same price, count and
    /// item fields.
    /// </summary>
    public List<FlashSaleGroup> grouplist = new List<FlashSaleGroup>();
}

//云游商人
public class WanderShop
{
    public int id;
    public int itemid;
    public int itemnum;
    public int money;
    public int moneytype;
}

//拍卖行上架物品
public class ShealveItemInfo
{
    public string itemmongoid;
    public int excelid;
    public int num;
    public int sellmoney;
    public string sellplayermongoid;
    public string sellplayername;
    public long selltime;
}

public class ShealveItemInfoArray
{
    /// <summary>
    /// Wraps an array of listings in an object with a single infos field.
    /// </summary>
    public ShealveItemInfo[] infos;
}
