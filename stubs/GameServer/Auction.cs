// The game-server stand-in's auction house: one shelf for all roles, kept in auction.json in the data folder.
// Selling takes the pieces from the seller's bag (tradeable items, ItemData types 50-59; VIPAward.sellItem sales a day);
// buying takes the price in silver notes from the buyer and hands the pieces over, the price going to the seller; taking
// an unsold lot off gives its pieces back. A lot is shown for 24 hours, ten a page.
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameServer
{
    const int auctionPage = 10, auctionMinPrice = 10, auctionMaxPrice = 999999;

    static string ShelfFile()
    {
        return Path.Combine(dataFolder, "auction.json");
    }

    // the lots (ShealveItemInfo, plus the seller's role id)
    static JArray Shelf()
    {
        return File.Exists(ShelfFile()) ? JArray.Parse(File.ReadAllText(ShelfFile())) : new JArray();
    }

    static void SaveShelf(JArray shelf)
    {
        File.WriteAllText(ShelfFile(), shelf.ToString());
    }

    static string Lots(System.Collections.Generic.IEnumerable<JToken> lots)
    {
        return new JObject { ["infos"] = new JArray(lots) }.ToString(Formatting.None);
    }

    static JArray TradeTypes()
    {
        return new JArray(Table("ItemData").Where(r => (int)r["itemType"] >= 50 && (int)r["itemType"] <= 59));
    }

    // a page of the lots still on show, of one item type (ITEMTYPE.NONE: all)
    static void OnRequestShelveitemMsg(Session s, Account account, JObject data, JObject reply)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        int type = (int)(data["type"] ?? 0);
        JArray items = Table("ItemData");
        var lots = Shelf().Where(l => (long)l["selltime"] + 24 * 3600 > now
            && (type == (int)ITEMTYPE.NONE || items.Any(r => (int)r["id"] == (int)l["excelid"] && (int)r["itemType"] == type)))
            .OrderByDescending(l => (long)l["selltime"]).ToList();
        if (lots.Count == 0)
        {
            reply["result"] = "noinfo";
            return;
        }
        int pages = (lots.Count + auctionPage - 1) / auctionPage;
        int page = Math.Max(1, Math.Min(pages, (int)(data["pageindex"] ?? 1)));
        reply["infos"] = Lots(lots.Skip((page - 1) * auctionPage).Take(auctionPage));
        reply["page"] = page;
        reply["total"] = lots.Count;
    }

    static void OnRequsetMeItemMsg(Session s, Account account, JObject data, JObject reply)
    {
        reply["infos"] = Lots(Shelf().Where(l => (string)l["sellerRole"] == account.roleId));
    }

    static void OnShelveitemMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        JArray bag = (JArray)(role["items"] ?? new JArray());
        JObject item = (JObject)bag.FirstOrDefault(i => (string)i["mongodbID"] == (string)data["itemmongoid"]);
        int num = (int)(data["sellnum"] ?? 0), price = (int)(data["sellmoney"] ?? 0);
        JObject vip = (JObject)Table("VIPAward").FirstOrDefault(r => (int)r["id"] == (int)(role["vipLevel"] ?? 0)) ?? new JObject();
        long done = Daily(role, "pawnshopsellitem");
        if (item == null || !TradeTypes().Any(r => (int)r["id"] == (int)item["id"]) || num < 1 || num > (int)item["curNum"]
            || price < auctionMinPrice || price > auctionMaxPrice || done >= (int)(vip["sellItem"] ?? 0))
        {
            reply["result"] = "noinfo";
            return;
        }
        item["curNum"] = (int)item["curNum"] - num;
        if ((int)item["curNum"] <= 0)
            item.Remove();
        SetDaily(role, "pawnshopsellitem", done + 1);
        JObject lot = new JObject
        {
            ["itemmongoid"] = NewId(), ["excelid"] = item["id"], ["num"] = num, ["sellmoney"] = price,
            ["sellplayermongoid"] = role["mongodbID"], ["sellplayername"] = role["name"],
            ["selltime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["sellerRole"] = account.roleId,
        };
        JArray shelf = Shelf();
        shelf.Add(lot);
        SaveShelf(shelf);
        SaveRole(account, role);
        reply["deleteitemid"] = item["mongodbID"];
        reply["num"] = num;
        reply["info"] = lot;
    }

    // an unsold lot back into the seller's bag ("nosellitem": it was sold meanwhile)
    static void OnOffShelveItemMsg(Session s, Account account, JObject data, JObject reply)
    {
        JArray shelf = Shelf();
        JToken lot = shelf.FirstOrDefault(l => (string)l["itemmongoid"] == (string)data["itemmongoid"] && (string)l["sellerRole"] == account.roleId);
        JArray given = new JArray();
        if (lot == null)
            reply["result"] = "nosellitem";
        else
        {
            JObject role = LoadRole(account.roleId);
            given.Add(AddItem(role, (int)lot["excelid"], (int)lot["num"]));
            lot.Remove();
            SaveShelf(shelf);
            SaveRole(account, role);
            reply["infos"] = Lots(shelf.Where(l => (string)l["sellerRole"] == account.roleId));
        }
        reply["items"] = new JObject { ["items"] = given }.ToString(Formatting.None);
    }

    static void OnBuyItemMsg(Session s, Account account, JObject data, JObject reply)
    {
        JObject role = LoadRole(account.roleId);
        reply["silvernote"] = role["silvernote"] ?? 0;
        JArray shelf = Shelf();
        JToken lot = shelf.FirstOrDefault(l => (string)l["itemmongoid"] == (string)data["itemmongoid"]
            && (long)l["selltime"] + 24 * 3600 > DateTimeOffset.UtcNow.ToUnixTimeSeconds());
        Account seller = lot == null ? null : RoleAccount((string)lot["sellerRole"]);
        if (lot == null || seller == null || seller == account)
        {
            reply["result"] = "noinfo";
            return;
        }
        int price = (int)lot["sellmoney"];
        if ((int)(role["silvernote"] ?? 0) < price)
        {
            reply["result"] = "nosilver";
            return;
        }
        role["silvernote"] = (int)role["silvernote"] - price;
        JObject item = AddItem(role, (int)lot["excelid"], (int)lot["num"]);
        lot.Remove();
        SaveShelf(shelf);
        SaveRole(account, role);
        reply["silvernote"] = role["silvernote"];
        _ = Push(s, "additem", item.ToString(Formatting.None));
        // the takings: the seller's silver notes, shown at once if the seller is on
        JObject sellerRole = LoadRole(seller.roleId);
        sellerRole["silvernote"] = (int)(sellerRole["silvernote"] ?? 0) + price;
        SaveRole(seller, sellerRole);
        if (GameSession(seller) is Session other)
            _ = Push(other, "additem", new JObject { ["id"] = CommonItemID.silvernote, ["curNum"] = price }.ToString(Formatting.None));
    }
}
