/*
 * Shows one card's details: icon, star-coloured name, nation badge, and an attribute, gift or
 * partner view through CardAttrShow. Show(Card) displays an owned card through UpdateInfo and sets
 * oldPanel to CARD. Show(CardData) displays a template through UpdateData, which builds a
 * temporary Card for attrShow, and sets oldPanel to CardAppreciatePanel. Both set MainMenuPanel's
 * panelType to CARDINFO. selectButton tracks the pressed tab, so each tab switch releases the old
 * button before pressing the new one.
 */
using UnityEngine;

public class CardInfoPanel : PanelCommon
{
    public UITexture cardIcon;
    public UILabel cardName;
    public CardAttrShow attrShow;
    public GameObject attrButton;
    public GameObject giftButton;
    public GameObject patrnerButton;
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public UILabel txtLabel5;
    public UISprite country;

    private static CardInfoPanel instance;
    public static CardInfoPanel Instance
    {
        get
        {
            return instance;
        }
    }
    /// <summary>
    /// Set by both Show overloads before their null check, so it changes even when nothing is
    /// shown.
    /// </summary>
    public PANELTYPE oldPanel = PANELTYPE.CARD;

    /// <summary>
    /// The tab button currently drawn pressed; SelectButton and UnSelectButton act on whichever
    /// button this field holds.
    /// </summary>
    private GameObject selectButton;
    private Card selectCard;
    private CardData selectCardData;

    private void Awake()
    {
        instance = this;
        // The attribute tab starts pressed before the panel is first hidden.
        selectButton = attrButton;
        SelectButton();
        Hide();
    }

    private void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80561);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80562);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80549);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80560);
        txtLabel5.text = DataTableManager.Instance.GetTxtDataByID(80560);
    }
    //隐藏
    public override void Hide()
    {
        // Only selectCard is cleared; selectCardData keeps the last template.
        this.selectCard = null;
        if (CardPatrnerPanel.Instance != null)
        {
            CardPatrnerPanel.Instance.Hide();
        }
        base.Hide();
    }

    //有参数显示
    public void Show(Card item)
    {
        oldPanel = PANELTYPE.CARD;
        if (item == null)
            return;
        if(MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.CARDINFO;
        }
        base.Show();
        // selectCardData is left unchanged, but UpdateInfo and ShowSynopsis read selectCard first.
        this.selectCard = item;
        UpdateInfo();
    }

    public void Show(CardData item)
    {
        oldPanel = PANELTYPE.CardAppreciatePanel;
        if (item == null)
            return;
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.CARDINFO;
        }
        base.Show();
        this.selectCardData = item;
        UpdateData();
    }

    //更新物品信息
    public void UpdateInfo()
    {
        if (selectCard == null)
            return;
        IconData icon = DataTableManager.Instance.GetIconDataByID(selectCard.icon);
        StartCoroutine(IconManage.instance.SetIcon(icon.texture, cardIcon));
        cardName.color = FontColorManager.instance.GetItemNameColorByStar(selectCard.STAR);
        if (selectCard.cardAdvLevel > 0)
        {
            cardName.text = staticFun.GetCardLevelName(selectCard.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(selectCard.name) + "+" + selectCard.cardAdvLevel;
        }else{
			cardName.text = staticFun.GetCardLevelName(selectCard.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(selectCard.name);
        }
        // Nations 0 to 3 each choose a badge sprite; any other value leaves the previous badge in
        // place.
        switch (selectCard.nation)
        {
            case 0:
                country.spriteName = "UI_Card_CountryWei";
                break;
            case 1:
                country.spriteName = "UI_Card_CountryShu";
                break;
            case 2:
                country.spriteName = "UI_Card_CountryWu";
                break;
            case 3:
                country.spriteName = "UI_Card_CountryQun";
                break;
            default:
                break;
        }
        if (attrShow)
        {
            attrShow.Refresh(selectCard);
        }
    }

    public void UpdateData()
    {
        if (selectCardData == null)
            return;
        if (selectCard != null)
        {
            // Clearing selectCard makes UpdateInfo return early and makes ShowSynopsis read the
            // template's description.
            this.selectCard = null;
        }
        IconData icon = DataTableManager.Instance.GetIconDataByID(selectCardData.icon);
        StartCoroutine(IconManage.instance.SetIcon(icon.texture, cardIcon));
        cardName.color = FontColorManager.instance.GetItemNameColorByStar(selectCardData.star);
        cardName.text = DataTableManager.Instance.GetTxtDataByID(selectCardData.name);
        switch (selectCardData.nation)
        {
            case 0:
                country.spriteName = "UI_Card_CountryWei";
                break;
            case 1:
                country.spriteName = "UI_Card_CountryShu";
                break;
            case 2:
                country.spriteName = "UI_Card_CountryWu";
                break;
            case 3:
                country.spriteName = "UI_Card_CountryQun";
                break;
            default:
                break;
        }
        if (attrShow)
        {
            // A template has no save data, so a new Card is initialised from an ItemSaveInfo that
            // carries only the template id.
            ItemSaveInfo info = new ItemSaveInfo();
            info.id = selectCardData.id;
            Card card = new Card();
            card.Init(info);
            attrShow.Refresh(card);
        }
    }

    /// <summary>
    /// Moves the three tab buttons to their parent's origin and leaves the attribute tab pressed
    /// and shown.
    /// </summary>
    public void InitPanelInfo()
    {
        attrButton.transform.localPosition = Vector3.zero;
        giftButton.transform.localPosition = Vector3.zero;
        patrnerButton.transform.localPosition = Vector3.zero;
        selectButton = attrButton;
        UnSelectButton();
        selectButton = attrButton;
        SelectButton();
        attrShow.ShowAttr ();
    }

    //选中按钮(隐藏)
    private void SelectButton()
    {
        UIButton click = selectButton.GetComponent<UIButton>();
        click.SetState(UIButtonColor.State.Pressed, true);
    }

    //取消选中按钮(显示)
    private void UnSelectButton()
    {
        UIButton click = selectButton.GetComponent<UIButton>();
        click.SetState(UIButtonColor.State.Normal, true);
    }

    /// <summary>
    /// Does nothing when this tab is already pressed; otherwise it releases the old button, presses
    /// this one and switches attrShow's view, as the other two Select methods also do.
    /// </summary>
    public void SelectAttr()
    {
        if (selectButton != attrButton)
        {
            UnSelectButton();
            selectButton = attrButton;
            SelectButton();
            attrShow.ShowAttr();
        }
    }

    public void SelectGift()
    {
        if (selectButton != giftButton)
        {
            UnSelectButton();
            selectButton = giftButton;
            SelectButton();
            attrShow.ShowGift();
        }
    }

    public void SelectPatrner()
    {
        if (selectButton != patrnerButton)
        {
            UnSelectButton();
            selectButton = patrnerButton;
            SelectButton();
            attrShow.ShowPatrner();
        }
    }

    public void ShowSynopsis()
    {
        // Uses the owned card's description when there is one; with neither a card nor a template
        // set, it returns without opening a panel.
        int description = -1;
        if(selectCard == null)
        {
            if (selectCardData != null)
                description = selectCardData.description;
            else
                return;
        }else{
            description = selectCard.description;
        }
        ShowPanel.Inst.ShowCardSynopsisPanel(DataTableManager.Instance.GetTxtDataByID(description));
    }

    public void ReturnCardPanel()
    {
        // This panel hides only when a CardPanel exists to return to.
        if (CardPanel.Instance != null)
        {
            CardPanel.Instance.Show(false);
            this.Hide();
        }
    }

    public void ReturnCardAppreciatePanel()
    {
        if (CardAppreciatePanel.Instance != null)
        {
            CardAppreciatePanel.Instance.Show();
            this.Hide();
        }
    }

    public void OpenAdvLevelUpPanel()
    {
        ShowPanel.Inst.ShowCardAdvLevelUpPanel(selectCard);
    }

    public void UnChoosePatrner()
    {
        if (attrShow != null)
        {
            attrShow.UnChoosePatrner();
        }
    }

    /// <summary>
    /// Works like InitPanelInfo but ends with the partner tab pressed and the partner view shown.
    /// </summary>
    public void InitCardInfoPanel()
    {
        attrButton.transform.localPosition = Vector3.zero;
        giftButton.transform.localPosition = Vector3.zero;
        patrnerButton.transform.localPosition = Vector3.zero;
        selectButton = attrButton;
        UnSelectButton();
        selectButton = patrnerButton;
        UnSelectButton();
        selectButton = patrnerButton;
        SelectButton();
        attrShow.ShowPatrner();
    }
}
