/*
 * Fills a battle-result panel with a win or lose state and a grid of reward icons, then returns
 * the game to the capital when the panel is hidden. Each Update method first chooses which of the
 * two result layouts is active. It then turns the rewards into AwardItem records, which
 * AddPrefabToAwardGrid instantiates into uiItemGrid; the attack variant builds its entries
 * straight into attackAward instead. Item rewards are added to the player's inventory while they
 * are displayed, and the count shown is the change in the inventory. Hide does not close the panel
 * itself but waits one second and switches the logic mode, so Awake calls base.Hide to close it at
 * startup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SiegeResultPanel : PanelCommon
{
    /// <summary>
    /// Set in Awake to the most recently awakened instance; nothing in this class clears it.
    /// </summary>
    public static SiegeResultPanel instance;

    public GameObject siegeResult;
    public GameObject siegeAttackResult;

    public GameObject winObj;
    public GameObject loseObj;
    public UILabel tip;

    public GameObject attackWin;
    public GameObject attackLose;
    public UIGrid attackAward;
    public GameObject showItemPrefab;
    public UIGrid uiItemGrid;

    /// <summary>
    /// Receives every entry created by AddPrefabToAwardGrid; entries are only ever added to it
    /// here.
    /// </summary>
    List<GameObject> awardItems = new List<GameObject>();

    void Awake()
    {
        instance = this;
        // base.Hide is used instead of Hide because the override starts the coroutine that
        // switches to the capital, which must not run when the panel first loads.
        base.Hide();
    }

    public override void Show()
    {
        // Closes the battle panel, when one exists, before this panel is shown.
        if (SiegeBattlePanel.Instance != null)
        {
            SiegeBattlePanel.Instance.Hide();
        }
        base.Show();
    }

    /// <summary>
    /// Shows a siege or PVP result. On a win, money and jjcPoint are shown when non-zero, itemInfos
    /// entries are handled by their type, and holidayItem is a JSON item list. On a loss, only
    /// jjcPoint is shown.
    /// </summary>
    public void UpdateInfo(bool win, int money, int jjcPoint, TempOpenEmailGetItem itemInfos,bool isPVP=false,string holidayItem="")
    {
        // Each PVP result uses up one count of the daily "pvp" limit, which is read and written
        // back through Player; this happens on both wins and losses.
        if (isPVP)
        {
            long pvpTime = Player.Instance.GetdailyLimitTimes("pvp");
            Player.Instance.SetdailyLimitTimes("pvp", pvpTime + 1);
        }

        // Shows the plain result layout and hides the attack layout; UpdataAttackInfo does the
        // opposite.
        siegeResult.SetActive(true);
        siegeAttackResult.SetActive(false);

        if (win)
        {
            winObj.SetActive(true);
            loseObj.SetActive(false);

            if (money != 0)
            {
                AwardItem money_Item = new AwardItem();
                money_Item.itemType = 1;
                money_Item.num = money;
                AddPrefabToAwardGrid(money_Item);
            }

            if (jjcPoint != 0)
            {
                AwardItem jjc_Item = new AwardItem();
                jjc_Item.itemType = 3;
                jjc_Item.num = jjcPoint;
                AddPrefabToAwardGrid(jjc_Item);
            }

            // Entries are skipped when the container, its array or an element is null, and a type
            // not listed below adds nothing.
            if (itemInfos != null)
            {
                if (itemInfos.getitems != null)
                {
                    for (int i = 0; i < itemInfos.getitems.Length; i++)
                    {
                        if (itemInfos.getitems[i] != null)
                        {
                            // The amount shown is the parsed value minus the player's current
                            // MONEY: for example, a value of "1500" with MONEY at 1000 shows 500.
                            // The balance itself is not changed here, and int.Parse throws if the
                            // value is not a whole number.
                            if (itemInfos.getitems[i].type == "money")
                            {
                                int oldMoney = int.Parse(itemInfos.getitems[i].value);
                                int curMoney = Player.Instance.MONEY;

                                AwardItem money_Item = new AwardItem();
                                money_Item.itemType = 1;
                                money_Item.num = oldMoney - curMoney;
                                AddPrefabToAwardGrid(money_Item);
                            }
                            else if (itemInfos.getitems[i].type == "jjcpoint")
                            {
                                // In this method, jjcpoint, citysiegepoint and silvernote entries
                                // produce no award entry.
                                continue;
                            }

                            else if (itemInfos.getitems[i].type == "item")
                            {
                                Messages.TempItemInfos item = new Messages.TempItemInfos();

                                // value holds a JSON object whose items list is deserialized; each
                                // item is granted to the player before it is shown.
                                item = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(itemInfos.getitems[i].value);

                                foreach (ItemSaveInfo fitem in item.items)
                                {
                                    // The count shown is the inventory count after AddItem minus
                                    // the count before: for example, 3 before and 5 after shows 2.
                                    // Calling this method twice with the same data grants the
                                    // items twice.
                                    int oldNum = Player.Instance.GetItemNumByExcelID(fitem.id);
                                    Player.Instance.AddItem(fitem);
                                    int curNum = Player.Instance.GetItemNumByExcelID(fitem.id);
                                    int id = fitem.id;

                                    AwardItem item1 = new AwardItem();
                                    item1.itemType = 0;
                                    item1.id = id;
                                    item1.num = curNum - oldNum;
                                    AddPrefabToAwardGrid(item1);
                                }
                            }
                            else if (itemInfos.getitems[i].type == "citysiegepoint")
                            {
                                continue;
                            }
                            else if (itemInfos.getitems[i].type == "gold")
                            {
                                // Uses the same derivation as money, but against GOLD, and is
                                // shown with itemType 2.
                                int oldMoney = int.Parse(itemInfos.getitems[i].value);
                                int curMoney = Player.Instance.GOLD;

                                AwardItem money_Item = new AwardItem();
                                money_Item.itemType = 2;
                                money_Item.num = oldMoney - curMoney;
                                AddPrefabToAwardGrid(money_Item);
                            }
                            else if (itemInfos.getitems[i].type == "silvernote")
                            {
                                continue;
                            }
                        }
                    }
                }
            }

            // Holiday items are skipped when the string is null or empty; otherwise they are
            // granted and shown like "item" entries.
            if (holidayItem != string.Empty && holidayItem != null)
            {
                Messages.TempItemInfos item = new Messages.TempItemInfos();

                item = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(holidayItem);

                foreach (ItemSaveInfo fitem in item.items)
                {
                    int oldNum = Player.Instance.GetItemNumByExcelID(fitem.id);
                    Player.Instance.AddItem(fitem);
                    int curNum = Player.Instance.GetItemNumByExcelID(fitem.id);
                    int id = fitem.id;

                    AwardItem item1 = new AwardItem();
                    item1.itemType = 0;
                    item1.id = id;
                    item1.num = curNum - oldNum;
                    AddPrefabToAwardGrid(item1);
                }
            }
            // Lays out the grid once, after all win entries have been added.
            uiItemGrid.Reposition();
            tip.text = DataTableManager.Instance.GetTxtDataByID(110);
        }
        else
        {
            winObj.SetActive(false);
            loseObj.SetActive(true);
            if (jjcPoint != 0)
            {
                AwardItem jjc_Item = new AwardItem();
                jjc_Item.itemType = 3;
                jjc_Item.num = jjcPoint;
                AddPrefabToAwardGrid(jjc_Item);
                // On a loss, the grid is repositioned only when the jjcPoint entry was added.
                uiItemGrid.Reposition();
            }
            tip.text = DataTableManager.Instance.GetTxtDataByID(111);
        }
    }

    /// <summary>
    /// Shows a grain-grab result. Unlike UpdateInfo, money and foodNum are shown on both wins and
    /// losses, and itemInfos entries are processed whatever the outcome.
    /// </summary>
    public void UpdateGrabGrainInfo(bool win, int money, int foodNum, List<OpenEmailGetItem> itemInfos)
    {
        siegeResult.SetActive(true);
        siegeAttackResult.SetActive(false);

        if (win)
        {
            winObj.SetActive(true);
            loseObj.SetActive(false);
            tip.text = DataTableManager.Instance.GetTxtDataByID(110);
        }
        else
        {
            winObj.SetActive(false);
            loseObj.SetActive(true);
            tip.text = DataTableManager.Instance.GetTxtDataByID(111);
        }

        if (money != 0)
        {
            AwardItem money_Item = new AwardItem();
            money_Item.itemType = 1;
            money_Item.num = money;
            AddPrefabToAwardGrid(money_Item);
        }

        if (foodNum != 0)
        {
            AwardItem foodaward = new AwardItem();
            foodaward.itemType = 4;
            foodaward.num = foodNum;
            AddPrefabToAwardGrid(foodaward);
        }

        if (itemInfos != null)
        {
            for (int i = 0; i < itemInfos.Count; i++)
            {
                if (itemInfos[i] != null)
                {
                    if (itemInfos[i].type == "money")
                    {
                        int oldMoney = int.Parse(itemInfos[i].value);
                        int curMoney = Player.Instance.MONEY;

                        AwardItem money_Item = new AwardItem();
                        money_Item.itemType = 1;
                        money_Item.num = oldMoney - curMoney;
                        AddPrefabToAwardGrid(money_Item);
                    }
                    else if (itemInfos[i].type == "item")
                    {
                        Messages.TempItemInfos item = new Messages.TempItemInfos();

                        item = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(itemInfos[i].value);

                        foreach (ItemSaveInfo fitem in item.items)
                        {
                            int oldNum = Player.Instance.GetItemNumByExcelID(fitem.id);
                            Player.Instance.AddItem(fitem);
                            int curNum = Player.Instance.GetItemNumByExcelID(fitem.id);
                            int id = fitem.id;

                            AwardItem item1 = new AwardItem();
                            item1.itemType = 0;
                            item1.id = id;
                            item1.num = curNum - oldNum;
                            AddPrefabToAwardGrid(item1);
                        }
                    }
                    else if (itemInfos[i].type == "gold")
                    {
                        int oldMoney = int.Parse(itemInfos[i].value);
                        int curMoney = Player.Instance.GOLD;

                        AwardItem money_Item = new AwardItem();
                        money_Item.itemType = 2;
                        money_Item.num = oldMoney - curMoney;
                        AddPrefabToAwardGrid(money_Item);
                    }
                    else if (itemInfos[i].type == "jjcpoint")
                    {
                        // Unlike money and gold, this entry also writes the parsed value into
                        // Player.JjcPoint: a value of "120" with JjcPoint at 100 shows 20 and
                        // leaves JjcPoint at 120.
                        int oldMoney = int.Parse(itemInfos[i].value);
                        int curMoney = Player.Instance.JjcPoint;
                        Player.Instance.JjcPoint = oldMoney;
                        AwardItem money_Item = new AwardItem();
                        money_Item.itemType = 3;
                        money_Item.num =oldMoney-curMoney;
                        AddPrefabToAwardGrid(money_Item);
                    }
                }
            }
        }
        // Repositions the grid once after all entries, whether or not any were added.
        uiItemGrid.Reposition();
    }

    /// <summary>
    /// Shows a hunting result, always as a win. iteminfo has its type read without a null check, so
    /// it must not be null.
    /// </summary>
    public void UpdateHuntingResultInfo(int guanYin, int renown, OpenEmailGetItem iteminfo)
    {
        siegeResult.SetActive(true);
        siegeAttackResult.SetActive(false);

        winObj.SetActive(true);
        loseObj.SetActive(false);
        tip.text = DataTableManager.Instance.GetTxtDataByID(110);

        // For example, guanYin 300 with BountyMoney 250 shows 50; a zero or negative difference
        // shows nothing.
        int moneyChange = guanYin - Player.Instance.BountyMoney;
        if (moneyChange > 0)
        {
            AwardItem money_Item = new AwardItem();
            money_Item.itemType = 5;
            money_Item.num = moneyChange;
            AddPrefabToAwardGrid(money_Item);
        }

        if (renown > 0)
        {
            AwardItem renownItem = new AwardItem();
            renownItem.itemType = 6;
            renownItem.num = renown;
            AddPrefabToAwardGrid(renownItem);
        }

        int moneyItemChange = 0;
        int id = -1;
        AwardItem item = new AwardItem();
        // For money, gold and item rewards, only a positive difference is displayed; a type not
        // listed here shows nothing.
        if (iteminfo.type == "money")
        {
            int oldMoney = int.Parse(iteminfo.value);
            int curMoney = Player.Instance.MONEY;

            moneyItemChange = oldMoney - curMoney;

            if (moneyItemChange > 0)
            {
                item.itemType = 1;
                item.id = CommonItemID.money; //方孔钱物品id
                item.num = moneyItemChange;
                AddPrefabToAwardGrid(item);
            }
        }
        else if (iteminfo.type == "gold")
        {
            int oldMoney = int.Parse(iteminfo.value);
            int curMoney = Player.Instance.GOLD;
         
            moneyItemChange = oldMoney - curMoney;
            if (moneyItemChange > 0)
            {
                item.itemType = 2;
                item.id = CommonItemID.gold; //金条物品id
                item.num = moneyItemChange;
                AddPrefabToAwardGrid(item);
            }
        }
        else if (iteminfo.type == "item")
        {
            Messages.TempItemInfos iteminfos = new Messages.TempItemInfos();

            iteminfos = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(iteminfo.value);

            foreach (ItemSaveInfo fitem in iteminfos.items)
            {
                int oldNum = Player.Instance.GetItemNumByExcelID(fitem.id);
                Player.Instance.AddItem(fitem);
                int curNum = Player.Instance.GetItemNumByExcelID(fitem.id);

                // moneyItemChange is reused here to hold the inventory difference for each item.
                moneyItemChange = curNum - oldNum;
                if (moneyItemChange > 0)
                {
                    id = fitem.id;
                }

                // An entry is shown only when the item count rose and the item's id is positive.
                // id is then reset to -1, so the next item is shown only if its own count rose.
                if (id > 0)
                {
                    item = new AwardItem();
                    item.itemType = 0;
                    item.id = id;
                    item.num = moneyItemChange;
                    AddPrefabToAwardGrid(item);
                    id = -1;
                }
            }
        }
    }

    /// <summary>
    /// Shows the attack-result layout in attackAward. On a win, gold and money entries appear when
    /// positive, and only the first element of items is shown, using its curNum as the count.
    /// Nothing is granted to the player here, and a loss builds no entries.
    /// </summary>
    public void UpdataAttackInfo(bool win, int gold = 0, int money = 0, List<BaseItem> items = null)
    {
        siegeResult.SetActive(false);
        siegeAttackResult.SetActive(true);

        if (win)
        {
            attackWin.SetActive(true);
            attackLose.SetActive(false);

            if (gold > 0)
            {
                GameObject item = Instantiate(showItemPrefab) as GameObject;
                // An entry is parented into the grid only when the instantiated prefab has a
                // ShowItemInfo component.
                if (item != null)
                {
                    ShowItemInfo info = item.GetComponent<ShowItemInfo>();
                    if (info != null)
                    {
                        attackAward.AddChild(item.transform);
                        info.Init(CommonItemID.gold, gold);
                        item.transform.localScale = Vector3.one;
                    }
                }
            }
            if (money > 0)
            {
                GameObject item = Instantiate(showItemPrefab) as GameObject;
                if (item != null)
                {
                    ShowItemInfo info = item.GetComponent<ShowItemInfo>();
                    if (info != null)
                    {
                        attackAward.AddChild(item.transform);
                        info.Init(CommonItemID.money, money);
                        item.transform.localScale = Vector3.one;
                    }
                }
            }

            if (items != null && items.Count > 0)
            {
                GameObject item = Instantiate(showItemPrefab) as GameObject;
                if (item != null)
                {
                    ShowItemInfo info = item.GetComponent<ShowItemInfo>();
                    if (info != null)
                    {
                        attackAward.AddChild(item.transform);
                        info.Init(items[0].itemSaveInfo.id, items[0].itemSaveInfo.curNum);
                        item.transform.localScale = Vector3.one;
                    }
                }
            }
        }
        else
        {
            attackWin.SetActive(false);
            attackLose.SetActive(true);
        }
    }

    /// <summary>
    /// Does not call base.Hide; it starts GoCapital, so this method itself never deactivates the
    /// panel.
    /// </summary>
    public override void Hide()
    {
        StartCoroutine(GoCapital());
    }

    IEnumerator GoCapital()
    {
        // WaitForSeconds counts one second of scaled time before the switch to the capital mode.
        yield return new WaitForSeconds(1.0f);
        LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
    }

    /// <summary>
    /// Turns an AwardItem into a ShowItemInfo entry in uiItemGrid, and ignores null items. itemType
    /// selects the id passed to Init: 0 uses item.id, 1 to 6 map to fixed CommonItemID currency
    /// ids, and any other value falls back to item.id.
    /// </summary>
    void AddPrefabToAwardGrid(AwardItem item)
    {
        if (item == null)
        {
            return;
        }

        GameObject go = Instantiate(showItemPrefab) as GameObject;
        if (go != null)
        {
            awardItems.Add(go);
            ShowItemInfo info = go.GetComponent<ShowItemInfo>();
            // Item names are hidden on every result entry.
            info.showName = false;
            if (item.itemType == 0)
            {
                info.Init(item.id, item.num);
            }
            else if (item.itemType == 1)
            {
                info.Init(CommonItemID.money, item.num);
            }
            else if (item.itemType == 2)
            {
                info.Init(CommonItemID.gold, item.num);
            }
            else if (item.itemType == 3)
            {
                info.Init(CommonItemID.jjcMoney, item.num);
            }
            else if (item.itemType == 4)
            {
                info.Init(CommonItemID.grassFoodNum, item.num);
            }
            else if (item.itemType == 5)
            {
                info.Init(CommonItemID.bountyMoney, item.num);
            }
            else if (item.itemType == 6)
            {
                info.Init(CommonItemID.renown, item.num);
            }
            else
            {
                info.Init(item.id, item.num);
            }

            uiItemGrid.AddChild(go.transform);
            // Resets the scale to one after the entry is parented into the grid.
            go.transform.localScale = Vector3.one;
        }
    }
}
