/*
 * Queues obtained items and animates them through three slots. Each new item drops into slot 0,
 * the queue head waits in slot 1 while others follow, and a repeating PlayUpEffect (first after 1
 * s, then every 0.8 s) raises the head in slot 2 and removes it from the queue. When the queue
 * empties, the repeat is cancelled and the panel hides 0.8 s later if nothing new arrived. The
 * three ShowItemInfo slots are built from a prefab in Awake, and isShowing stops a second Show
 * from resetting a visible panel.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// 兑换物品信息
/// </summary>
public class ExchangeItemInfo
{
    /// <summary>
    /// 物品id
    /// </summary>
    public int id;

    /// <summary>
    /// 物品数量
    /// </summary>
    public int num;
}

/// <summary>
/// 兑换物品缓冲交互界面
/// </summary>
public class ExchangeItemEffectPanel : PanelCommon
{
    /// <summary>
    /// 对象实例(单例)
    /// </summary>
    public static ExchangeItemEffectPanel Instance;

    /// <summary>
    /// 道具界面对象
    /// </summary>
    public GameObject itemPanel;

    /// <summary>
    /// 下落动作组件
    /// </summary>
    public TweenPosition itemPanelTPDown;

    /// <summary>
    /// 上升动作组件
    /// </summary>
    public TweenPosition itemPanelTPUp;

    /// <summary>
    /// 渐变组件
    /// </summary>
    public TweenAlpha itemPanelTAUp;

    /// <summary>
    /// 显示道具预制资源件
    /// </summary>
    public GameObject showItemPrefab;

    /// <summary>
    /// 是否显示兑换物品提示
    /// </summary>
    [HideInInspector]
    public bool isShowing = false;

    /// <summary>
    /// 显示的道具对象
    /// </summary>
    ShowItemInfo[] items = new ShowItemInfo[3];

    /// <summary>
    /// 兑换物品列表
    /// </summary>
    List<ExchangeItemInfo> exchangeItemsUp = new List<ExchangeItemInfo>();

    /// <summary>
    /// 初始化时对显示界面进行设置
    /// </summary>
    void Awake()
    {
        // Slot indices follow this order: 0 drops down, 1 waits in the middle, 2 rises.
        CreateShowItemsToPanel(itemPanelTPDown.gameObject, 0);
        CreateShowItemsToPanel(itemPanel, 1);
        CreateShowItemsToPanel(itemPanelTPUp.gameObject, 2);

        SetPanelStat();

        exchangeItemsUp.Clear();

        // Instance is set after the slots are built; Hide then clears the queue and cancels any
        // repeat.
        Instance = this;

        Hide();
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public override void Show()
    {
        // A repeated Show while visible skips SetPanelStat, so running animations are not switched
        // off.
        if (!isShowing)
        {
            isShowing = true;
            SetPanelStat();
            base.Show();
        }
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public override void Hide()
    {
        // Hide empties the queue and stops the repeat, so no rise animation runs after hiding.
        isShowing = false;
        exchangeItemsUp.Clear();
        CancelInvoke("PlayUpEffect");
        base.Hide();
    }

    /// <summary>
    /// 创建道具显示对象到指定界面
    /// </summary>
    /// <param name="panel">指定界面</param>
    /// <param name="index">指定界面下标</param>
    public void CreateShowItemsToPanel(GameObject panel, int index)
    {
        GameObject obj = Instantiate(showItemPrefab) as GameObject;
        // If the instance or its ShowItemInfo is missing, that slot in items stays null.
        if (obj != null)
        {
            // The instance is parented under the slot's child named "Info" and placed at (0, 7).
            obj.transform.parent = panel.transform.FindChild("Info");
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = new Vector3(0, 7, 0);

            ShowItemInfo temp = obj.GetComponent<ShowItemInfo>();
            if (temp != null)
            {
                items[index] = temp;
            }
        }
    }

    /// <summary>
    /// 设置界面显示状态
    /// </summary>
    public void SetPanelStat()
    {
        itemPanelTPDown.gameObject.SetActive(false);
        itemPanel.SetActive(false);
        itemPanelTPUp.gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置兑换物品列表
    /// </summary>
    /// <param name="id">
    /// A <see cref="System.Int32"/>
    /// 物品id
    /// </param>
    /// <param name="num">
    /// A <see cref="System.Int32"/>
    /// 物品数量
    /// </param>
    public void SetItemToList(int id, int num)
    {
        ExchangeItemInfo itemInfo = new ExchangeItemInfo();
        itemInfo.id = id;
        itemInfo.num = num;

        // Appended to the end of the queue, while its drop animation plays at once in slot 0.
        exchangeItemsUp.Add(itemInfo);

        PlayDownEffect(itemInfo);

        // The repeat starts only when the queue goes from empty to one item; later items rely on
        // the repeat already running. Example: adding A gives count 1 and starts it, then adding B
        // gives count 2 and slot 1 shows A.
        if (exchangeItemsUp.Count == 1)
        {
            InvokeRepeating("PlayUpEffect", 1.0f, 0.8f);
        }
        if (exchangeItemsUp.Count >= 2)
        {
            items[1].showName = true;
            items[1].Init(exchangeItemsUp[0].id, exchangeItemsUp[0].num);
            itemPanel.SetActive(true);
        }
    }

    /// <summary>
    /// 播放下落动画
    /// </summary>
    /// <param name="info"></param>
    public void PlayDownEffect(ExchangeItemInfo info)
    {
        items[0].showName = true;
        items[0].Init(info.id, info.num);
        itemPanelTPDown.gameObject.SetActive(true);
        itemPanelTPDown.ResetToBeginning();
        itemPanelTPDown.PlayForward();

    }

    /// <summary>
    /// 播放上升动画
    /// </summary>
    public void PlayUpEffect()
    {
        // Slot 2 always shows the queue head, exchangeItemsUp[0].
        items[2].showName = true;
        items[2].Init(exchangeItemsUp[0].id, exchangeItemsUp[0].num);

        itemPanelTPUp.gameObject.SetActive(true);
        itemPanelTPUp.ResetToBeginning();
        itemPanelTPUp.PlayForward();
        // The fade starts from the middle slot's current sprite alpha.
        itemPanelTAUp.from = itemPanel.GetComponent<UISprite>().alpha;
        itemPanelTAUp.ResetToBeginning();
        itemPanelTAUp.PlayForward();
        // Trace for [A]: A rises, is removed, the count hits 0 and the end branch runs. For [A,
        // B]: A rises, slot 1 shows B and A is removed, leaving [B] for the next tick.
        if (exchangeItemsUp.Count == 1)
        {
            exchangeItemsUp.RemoveAt(0);
            itemPanel.SetActive(false);
        }
        if (exchangeItemsUp.Count <= 0)
        {
            exchangeItemsUp.Clear();
            itemPanel.SetActive(false);
            itemPanelTPDown.gameObject.SetActive(false);
            CancelInvoke("PlayUpEffect");
            // The repeat stops here; the next SetItemToList on an empty queue restarts it.
            StartCoroutine(EndEffectHidePanel());
        }
        if (exchangeItemsUp.Count > 1)
        {
            items[1].showName = true;
            items[1].Init(exchangeItemsUp[1].id, exchangeItemsUp[1].num);
            exchangeItemsUp.RemoveAt(0);
        }
    }

    /// <summary>
    /// 结束效果
    /// </summary>
    /// <returns></returns>
    IEnumerator EndEffectHidePanel()
    {
        yield return new WaitForSeconds(0.8f);
        // Hides only if the queue is still empty after the wait, so an item added during those 0.8
        // s keeps the panel up.
        if (exchangeItemsUp.Count <= 0)
        {
            itemPanelTPUp.gameObject.SetActive(false);
            Hide();
        }
    }
}
