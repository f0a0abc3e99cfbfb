/*
 * Per-VIP-level record: the experience needed, a long list of int limits and allowances for daily
 * counts, purchases and shops, and three item fields.
 */
using JsonFx.Json;

public class VIPAward : BaseData
{
    public int needExp;
    public int criticalRate;
    public int criticalRateDouble;
    public int energyMax;
    public int energyTime;
    public int moneyTree;
    public int dailyJjcChallenge;
    public int sellItem;
    public int wandershop;
    public int cityIncome;
    public int thousandKillTime;
    public int dailyBountyCountLimit;
    public int dailyTokenLimit;
    public int dailyBuySiegeLimit;
    public int dailyMaxHelpFriend;
    public int dailyMaxBuyHelpFriend;

    public int buytransportationfoodplunder;
    public int buytransportationfoodrevenge;
    public int buyscenecount;
    public int dailycampaigncount;
    public int dailybuycampaigncount;
    public int dailyJjcbuy;
    public int dailyHonorCopy;
    public int buyFriendPk;
    public int buybosshunting;
    public int buyArmyWarCount;
    public int buyMultiserverKof;
    public int buyLkkBossNum;
    public int warcontributionshop;
    public int vipPrivilegeText;
    public int money;
    public int num0;
    public int num1;
    public int num2;
    public int buyMultiserverjjc;
    public int buyrefreshMultiserverVieCount;

    /// <summary>
    /// The item fields start at -1 while every other field starts at 0, so an entry that never sets
    /// them holds -1 instead of a real-looking id 0.
    /// </summary>
    public int item0 = -1;
    public int item1 = -1;
    public int item2 = -1;
}
