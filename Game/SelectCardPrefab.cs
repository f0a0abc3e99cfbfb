/*
 * One card slot in a selection list: shows the card's icon, its name coloured by star, its level
 * and an equipped mark, and sends the card to SiegePanel.SelectCard when clicked.
 */
using UnityEngine;

public class SelectCardPrefab : MonoBehaviour {

    public UISprite cardIcon;
    public UISprite cardIconBk;
    public GameObject selectLight;
    public UILabel cardName;
    public UILabel selectLable;
    public UILabel textLabel1;
    public GameObject selectButton;
    public GameObject haveGo;             //存在
    public GameObject equip;             //装备

    public UILabel levelLabel;             //等级

    private Card myCard;

    private UIDragScrollView dragScrollView;

    void Awake()
    {
        dragScrollView = GetComponent<UIDragScrollView>();
        selectLable.text = DataTableManager.Instance.GetTxtDataByID(80236);
        textLabel1.text = DataTableManager.Instance.GetTxtDataByID(81693);
    }

    /// <summary>
    /// The drag target is set before the null check, so even an empty slot scrolls itemView; a null
    /// card then leaves the rest of the slot unchanged.
    /// </summary>
    public void UpdateInfo(Card card, UIScrollView itemView, bool occupy)
    {
        myCard = card;
        dragScrollView.scrollView = itemView;
        if (myCard == null)
        {
            return;
        }

        //更新icon图标
        staticFun.UpdateCardPanelIcon(cardIcon, cardIconBk, card);

        // Unowned cards only hide haveGo; name, level and button keep whatever they showed before.
        if (myCard.haveCard == true)
        {
            haveGo.SetActive(true);

            if (myCard.isEquip == true)
            {
                equip.SetActive(true);
            }
            else
            {
                equip.SetActive(false);
            }

            levelLabel.text = "LV:" + card.cardLevel;
            Color cardColor = FontColorManager.instance.GetItemNameColorByStar(myCard.STAR);
            cardName.text = staticFun.GetCardLevelName(card.cardAdvLevel) + DataTableManager.Instance.GetTxtDataByID(card.name);
            cardName.color = cardColor;

            // An occupied card shows the select label instead of the button.
            if (occupy == true)
            {
                selectButton.SetActive(false);
                selectLable.enabled = true;
            }
            else
            {
                selectButton.SetActive(true);
                selectLable.enabled = false;
            }
        }
        else
        {
         
            haveGo.SetActive(false);
        }
    }

    //更新icon
    public void UpdateIcon()
    {
        if (myCard == null)
        {
            return;
        }
        staticFun.UpdateCardPanelIcon(cardIcon, cardIconBk, myCard);
    }

    /// <summary>
    /// myCard may be null when the slot was filled with no card.
    /// </summary>
    public void ClickMe()
    {
        SiegePanel.Instance.SelectCard(myCard);
    }
}
