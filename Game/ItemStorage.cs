/*
 * Builds a grid of item slots and fills them from a list of items, for use as a bag, an equipment
 * bar or a reward display. ItemStorage creates ItemSlot objects on demand and gives each one a
 * reference back to itself. ShowItems writes the items in order and clears the slots beyond them.
 * Each slot's click reads the storage's flags to decide whether to react and which panel to open
 * for the item's type. An optional refresh callback runs after every slot update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//物品格子
public class ItemSlot : MonoBehaviour
{
    public int slot;
    public BaseItem baseItem;
    public UISprite background;
    public UISprite flag;
    public ShowItemInfo itemInfo;
    internal ItemStorage storage;

    /// <summary>
    /// The item is stored even when no itemInfo display is attached. The display is initialised
    /// only for a non-null item and is hidden when the item is null.
    /// </summary>
    public void SetItem(BaseItem item)
    {
        baseItem = item;
        if (itemInfo == null)
        {
            return;
        }
        if (item != null)
        {
            itemInfo.Init(item);
        }
        itemInfo.gameObject.SetActive(item != null);
    }

    //点击格子: 装备栏里的装备显示详情(可替换/卸下), 背包里的物品按类型显示各自的信息窗口
    void OnClick()
    {
        // Clicks do nothing on an empty slot, on a slot with no storage, or when the storage has
        // haveClickevent off.
        if (baseItem == null || storage == null || !storage.haveClickevent)
        {
            return;
        }
        // Branches are tested in order, so a type that falls in more than one range opens only the
        // first matching panel. A type that matches none does nothing.
        if (baseItem.TYPE >= ITEMTYPE.WEAPON && baseItem.TYPE <= ITEMTYPE.TALISMAN)
        {
            // isShowIntensify chooses between the detail view and the bag view of the equipment
            // panel.
            if (storage.isShowIntensify)
            {
                EquipInfoPanel.Instance.Show((Item)baseItem);
            }
            else
            {
                EquipInfoPanel.Instance.ShowInBagPanel((Item)baseItem);
            }
        }
        else if (baseItem.TYPE == ITEMTYPE.EQUIPSCRAP || baseItem.TYPE == ITEMTYPE.CARDSCRAP)
        {
            ScrapPanel.Instance.ShowItem((Item)baseItem);
        }
        else if (baseItem.TYPE >= ITEMTYPE.STUFFITEMBEGIN && baseItem.TYPE <= ITEMTYPE.STUFFITEMEND)
        {
            MaterialPanel.Instance.ShowItem((Item)baseItem);
        }
        //经验书(SpecialUseItem 类型 0)在普通道具窗口里使用, 其余可用道具和交易道具在消耗窗口里
        else if (baseItem.TYPE == ITEMTYPE.NORMAL && (DataTableManager.Instance.GetSpecialUseItemByID(baseItem.ID) == null || DataTableManager.Instance.GetSpecialUseItemByID(baseItem.ID).type == 0))
        {
            NormalPanel.Instance.ShowItem((Item)baseItem);
        }
        else if ((baseItem.TYPE >= ITEMTYPE.SPECIALITEMBEGIN && baseItem.TYPE <= ITEMTYPE.SPECIALITEMEND) || (baseItem.TYPE >= ITEMTYPE.DEAL_BEGIN && baseItem.TYPE <= ITEMTYPE.DEAL_END))
        {
            ConsumePanel.Instance.ShowItem((Item)baseItem);
        }
    }
}

//格子容器：背包、装备栏、结算奖励共用
public class ItemStorage : MonoBehaviour
{
    public GameObject slotPrefab;
    public UIGrid grid;
    public int slotNum = 11;
    public bool haveClickevent = true;
    public bool isShowIntensify;
    public List<GameObject> ItemGOs = new List<GameObject>();

    List<ItemSlot> slotList = new List<ItemSlot>();
    Action<ItemSlot> onRefresh;

    //每次建一个格子，建够 slotNum 个返回 true
    public bool InitItem()
    {
        // Only one slot is added per call, so a caller must repeat the call until it returns true.
        // With slotNum 11 that takes 11 calls.
        if (slotList.Count < slotNum)
        {
            AddSlot();
        }
        return slotList.Count >= slotNum;
    }

    ItemSlot AddSlot()
    {
        // Slots go under the grid when there is one, so Reposition can lay them out, and under
        // this object otherwise. Without a prefab, a bare GameObject gets an ItemSlot with no
        // display.
        GameObject parent = grid != null ? grid.gameObject : gameObject;
        GameObject go;
        if (slotPrefab != null)
        {
            go = NGUITools.AddChild(parent, slotPrefab);
        }
        else
        {
            go = new GameObject("Slot" + slotList.Count);
            go.transform.parent = parent.transform;
        }
        ItemSlot slot = go.GetComponent<ItemSlot>();
        if (slot == null)
        {
            slot = go.AddComponent<ItemSlot>();
        }
        // The slot number equals the slot's index in slotList, which is the index Replace looks it
        // up by.
        slot.slot = slotList.Count;
        slot.storage = this;
        slotList.Add(slot);
        ItemGOs.Add(go);
        return slot;
    }

    public List<ItemSlot> GetSlotList()
    {
        return slotList;
    }

    public void SetOnRefreshCallBack(Action<ItemSlot> callBack)
    {
        onRefresh = callBack;
    }

    /// <summary>
    /// Grows the slot list up to the index first. Replace(14, x) with 11 slots adds slots 11 to 14
    /// before setting slot 14. Returns the item it was given.
    /// </summary>
    public BaseItem Replace(int index, BaseItem item)
    {
        while (slotList.Count <= index)
        {
            AddSlot();
        }
        ItemSlot slot = slotList[index];
        slot.SetItem(item);
        if (onRefresh != null)
        {
            onRefresh(slot);
        }
        return item;
    }

    void ShowItems(List<BaseItem> items)
    {
        // Loops to the larger of the two counts. With 3 items and 11 slots, slots 0 to 2 get items
        // and slots 3 to 10 are cleared. With 15 items, 4 new slots are created.
        for (int i = 0; i < items.Count || i < slotList.Count; i++)
        {
            if (i < items.Count)
            {
                Replace(i, items[i]);
            }
            else
            {
                Replace(i, null);
            }
        }
        if (grid != null)
        {
            grid.Reposition();
        }
    }

    public void BagRefresh(ENUM_BAGTYPE type)
    {
        ShowItems(Player.Instance.GetBag(type));
    }

    public bool BagFull()
    {
        // An empty storage is never full. Otherwise every slot must hold an item.
        return slotList.Count > 0 && slotList.TrueForAll(s => s.baseItem != null);
    }

    public void QuickPassRefresh(List<ItemSaveInfo> infos)
    {
        List<BaseItem> items = new List<BaseItem>();
        foreach (ItemSaveInfo info in infos)
        {
            // A fresh item is made from each saved id, and only the count is copied over. Ids for
            // which CreateItem returns null are dropped, so the items after them move forward.
            BaseItem item = Player.Instance.CreateItem(info.id);
            if (item != null)
            {
                item.itemSaveInfo.curNum = info.curNum;
                items.Add(item);
            }
        }
        ShowItems(items);
    }

    //战斗胜利：重新显示格子里的物品
    public void VictoryRefresh()
    {
        // Collecting only the occupied slots, in order, packs the items to the front and clears
        // the trailing slots.
        List<BaseItem> items = new List<BaseItem>();
        foreach (ItemSlot slot in slotList)
        {
            if (slot.baseItem != null)
            {
                items.Add(slot.baseItem);
            }
        }
        ShowItems(items);
    }
}
