/*
 * Fills one quick-arena result row: a numbered title, a win or loss text, and that fight's
 * rewards. UpdateInfo applies each award to Player.Instance. It records how much each amount
 * changed through AddOneItem into itemInfo, which then goes to itemStorage for display. The tween
 * methods animate the row using the index stored by UpdateInfo.
 */
using UnityEngine;
using System.Collections.Generic;

public class QuickArenaCell : MonoBehaviour
{
    public UILabel title;
    public UILabel challengeResult;
    public ItemStorage itemStorage;
    public TweenPosition myTweenP;
    public TweenScale myTweenS;
    private int myIndex;

    List<ItemSaveInfo> itemInfo = new List<ItemSaveInfo>();

      /// <summary>
      /// Ten texts loaded in Awake and indexed by a single digit. Titles are composed from an
      /// index's tens and units.
      /// </summary>
      string[] chineseNum = new string [10];
	
	void Awake()
	{
        chineseNum[0] = DataTableManager.Instance.GetTxtDataByID(81405);
        chineseNum[1] = DataTableManager.Instance.GetTxtDataByID(81041);
        chineseNum[2] = DataTableManager.Instance.GetTxtDataByID(81042);
        chineseNum[3] = DataTableManager.Instance.GetTxtDataByID(81043);
        chineseNum[4] = DataTableManager.Instance.GetTxtDataByID(81044);
        chineseNum[5] = DataTableManager.Instance.GetTxtDataByID(81045);
        chineseNum[6] = DataTableManager.Instance.GetTxtDataByID(81046);
        chineseNum[7] = DataTableManager.Instance.GetTxtDataByID(81047);
        chineseNum[8] = DataTableManager.Instance.GetTxtDataByID(81048);
        chineseNum[9] = DataTableManager.Instance.GetTxtDataByID(81049);
	}

    public void UpdateInfo(int index, QuickJJcResult jJcresult)
    {
        // Below 10, the title is a table format string filled with that digit's text. From 10 up,
        // it is the tens entry, a literal and the units entry; for example, 23 uses entries 2 and
        // 3. The index must stay below 100.
        if (index < 10)
        {
            title.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81407), chineseNum[index]);
        }
        else
        {
            title.text = "第" + chineseNum[index / 10] + "十" + chineseNum[index % 10] + "场";

        }
        myIndex = index;
        // Only the exact string "win" counts as a win. The bracketed hex codes are NGUI colour
        // tags, each closed by [-].
        if (jJcresult.result == "win")
        {
            challengeResult.text = "[01EB0D]" + DataTableManager.Instance.GetTxtDataByID(80710) + "[-]";
        }
        else
        {
            challengeResult.text = "[FF0000FF]" + DataTableManager.Instance.GetTxtDataByID(81406) + "[-]";
        }
        List<OpenEmailGetItem> award = new List<OpenEmailGetItem>();
        award = jJcresult.award;
        for (int i = 0; i < award.Count; i++)
        {
            if (award[i] != null)
            {
                // For money, jjcpoint and gold, the value is the player's new total, not the
                // amount won. The total is stored and the difference recorded: MONEY 1000 with
                // value "1200" records 200. int.Parse throws on non-numeric text.
                if (award[i].type == "money")
                {
                    int newMoney = int.Parse(award[i].value);
                    int oldmoney = Player.Instance.MONEY;
                    Player.Instance.SetMoney(newMoney);
                    AddOneItem(CommonItemID.money, newMoney - oldmoney);
                }
                else if (award[i].type == "jjcpoint")
                {
                    int new_jjcpoint = int.Parse(award[i].value);
                    int old_jjcopint = Player.Instance.JjcPoint;
                    Player.Instance.JjcPoint = new_jjcpoint;
                    AddOneItem(CommonItemID.jjcMoney, new_jjcpoint - old_jjcopint);
                }
                else if (award[i].type == "gold")
                {
                    int newGold = int.Parse(award[i].value);
                    int oldgold = Player.Instance.GOLD;
                    Player.Instance.SetGold(newGold);
                    AddOneItem(CommonItemID.gold, newGold - oldgold);
                }
                else if (award[i].type == "item")
                {
                    // The value is a JSON item list. The count is read before and after AddItem,
                    // so the recorded number is what AddItem actually changed.
                    Messages.TempItemInfos itemInfos = new Messages.TempItemInfos();
                    itemInfos = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(award[i].value);
                    foreach (ItemSaveInfo item in itemInfos.items)
                    {
                        int numOld = Player.Instance.GetItemNumByExcelID(item.id);
                        Player.Instance.AddItem(item);
                        int numNew = Player.Instance.GetItemNumByExcelID(item.id);
                        AddOneItem(item.id, numNew - numOld);
                    }
                }
            }
        }
        // Holiday items are skipped only when the field is the literal text "null". Unlike the
        // awards above, only positive changes are recorded.
        if (jJcresult.holidaitems != "null")
        {
            Messages.TempItemInfos holidayitems = new Messages.TempItemInfos();
            holidayitems = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(jJcresult.holidaitems);
            foreach (ItemSaveInfo item in holidayitems.items)
            {
                int numOld = Player.Instance.GetItemNumByExcelID(item.id);
                Player.Instance.AddItem(item);
                int numNew = Player.Instance.GetItemNumByExcelID(item.id);
                int addnum = numNew - numOld;
                if (addnum > 0)
                {
                    AddOneItem(item.id, addnum);
                }
            }
        }

        // itemInfo is never cleared in this class, so a second UpdateInfo on the same cell also
        // shows earlier entries.
        itemStorage.QuickPassRefresh(itemInfo);
    }
    public void AddOneItem(int itemID, int itemNum)
    {
        // curNum is overwritten with the change, not the owned count. When CreateItem returns
        // null, the entry is only logged and left out.
        BaseItem item = Player.Instance.CreateItem(itemID);
        if (item != null)
        {
            item.itemSaveInfo.curNum = itemNum;
            itemInfo.Add(item.itemSaveInfo);
        }
        else
        {
            Debug.LogWarning("Craet award item error." + itemID);
        }
    }

    public void PlayMyTweenPosition()
    {
        float myPosition = 0;
        // Rows are 280 units tall and the index is 1-based. Index 1 slides from -280 to 0, and
        // index 3 from -840 to -560, each moving up one row.
        myPosition = -280 * (myIndex - 1);
        myTweenP.from = new Vector3(0, myPosition - 280, 0);
        myTweenP.to = new Vector3(0, myPosition, 0);
        myTweenP.ResetToBeginning();
        myTweenP.PlayForward();
    }

    public void PlayMyTweenScale()
    {
        // Rewinding first lets the scale tween replay on every call.
        myTweenS.ResetToBeginning();
        myTweenS.PlayForward();
    }
}
