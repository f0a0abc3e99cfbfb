//虚拟物品：钱、元宝、积分等以负数 ID(ENUM_FAKE_ITEM) 表示，显示时换成物品表中的 ID
public class FakeItem
{
    /// <summary>
    /// Returns the enum's underlying value unchanged, because fake IDs and ENUM_FAKE_ITEM values
    /// are the same numbers.
    /// </summary>
    public static int GetFakeItemByFakeType(ENUM_FAKE_ITEM type)
    {
        return (int)type;
    }

    /// <summary>
    /// citysiegepoint maps to siegeItem. Every award type not listed, including ordinary items,
    /// falls to ENUM_FAKE_ITEM.item, so callers must take real item IDs from elsewhere.
    /// </summary>
    public static int GetFackItemByAwarkType(ENUM_EXCEL_AWARD_TYPE type)
    {
        switch (type)
        {
        case ENUM_EXCEL_AWARD_TYPE.money: return (int)ENUM_FAKE_ITEM.money;
        case ENUM_EXCEL_AWARD_TYPE.gold: return (int)ENUM_FAKE_ITEM.gold;
        case ENUM_EXCEL_AWARD_TYPE.jjcpoint: return (int)ENUM_FAKE_ITEM.jjcpoint;
        case ENUM_EXCEL_AWARD_TYPE.citysiegepoint: return (int)ENUM_FAKE_ITEM.siegeItem;
        case ENUM_EXCEL_AWARD_TYPE.bountymoney: return (int)ENUM_FAKE_ITEM.bountymoney;
        default: return (int)ENUM_FAKE_ITEM.item;
        }
    }

    /// <summary>
    /// Converts a fake ID to the item-table ID used for display, for example jjcpoint to
    /// CommonItemID.jjcMoney (30071). Any ID matching no case, including ordinary item IDs and
    /// ENUM_FAKE_ITEM.item itself, is returned as it is. bountyItem maps to the wanted-token value
    /// from ENUM_ITEMEXCELTYPE instead of a CommonItemID constant.
    /// </summary>
    public static int GetTrueItemID(int id)
    {
        switch ((ENUM_FAKE_ITEM)id)
        {
        case ENUM_FAKE_ITEM.money: return CommonItemID.money;
        case ENUM_FAKE_ITEM.gold: return CommonItemID.gold;
        case ENUM_FAKE_ITEM.jjcpoint: return CommonItemID.jjcMoney;
        case ENUM_FAKE_ITEM.bountymoney: return CommonItemID.bountyMoney;
        case ENUM_FAKE_ITEM.silvernote: return CommonItemID.silvernote;
        case ENUM_FAKE_ITEM.bountyItem: return (int)ENUM_ITEMEXCELTYPE.ENUM_ITEMEXCELTYPE_WANTEDTOKEN;
        case ENUM_FAKE_ITEM.siegeItem: return CommonItemID.CitySiegePoint;
        case ENUM_FAKE_ITEM.luckydrawPoint: return CommonItemID.luckydrawPoint;
        case ENUM_FAKE_ITEM.lkkitousenPoint: return CommonItemID.lkkitousenPoint;
        case ENUM_FAKE_ITEM.armyPoint: return CommonItemID.armyPoint;
        case ENUM_FAKE_ITEM.groupPruchaseCoupon: return CommonItemID.groupPruchaseCoupon;
        default: return id;
        }
    }
}
