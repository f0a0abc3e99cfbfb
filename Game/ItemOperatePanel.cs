/*
 * Popup of actions for one touched item: ShowFrame stores the item in a shared static field and
 * shows either the wear or the take-off button, and the button handlers act on that stored item,
 * refresh the ItemContainer and hide the popup.
 */
using UnityEngine;

public class ItemOperatePanel : PanelCommon
{
    private static ItemOperatePanel instance;
    public GameObject WearButton;
    public GameObject TackOffButton;
    public bool isEquipItem = false;
    /// <summary>
    /// Static, so every instance shares it and it keeps the last item passed to ShowFrame even
    /// after the popup hides.
    /// </summary>
    static BaseItem touchItem = new BaseItem();
    public static ItemOperatePanel Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        Hide();
    }

    void Update()
    {
    }

    public void ShowFrame(BaseItem item, bool equipPanel)
    {
        // A null item closes the popup and leaves the previously stored item in place.
        if (item == null)
        {
            Hide();
            return;
        }
        touchItem = item;
        isEquipItem = equipPanel;
        // equipPanel true offers only take off; false offers only wear.
        if (isEquipItem)
        {
            WearButton.SetActive(false);
            TackOffButton.SetActive(true);
        }
        else
        {
            WearButton.SetActive(true);
            TackOffButton.SetActive(false);
        }

        Show();
    }

    public void EquipWear()
    {
        if (touchItem == null)
        {
            return;
        }

        ItemContainer.Instance.Refresh();

        Hide();
    }

    public void EquipTackOff()
    {
        if (touchItem == null)
        {
            return;
        }

        // A slot ID of -1 from TackOffItem stops here without adding the item to the bag,
        // refreshing or hiding.
        int tempSlotID = Player.Instance.TackOffItem(touchItem);
        if (tempSlotID == -1)
            return;

        Player.Instance.AddItem(touchItem, true);

        ItemContainer.Instance.Refresh();

        Hide();
    }

    public void EquipIntensify()
    {
        Hide();
    }

    public void EquipRefine()
    {
        Hide();
    }

    public void EquipInfo()
    {
        MainMenuPanel.Instance.ShowItemInfo(touchItem);
    }
}
