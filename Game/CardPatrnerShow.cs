/*
 * Shows one partner suit entry inside the card detail view. InitPatrnerInfo stores the slot index,
 * suit and level, then draws the icon, name and current level. It also shows the level bonus text,
 * or, when the entry is inactive, the level-1 bonus as a preview. A tap goes through CardInfoPanel
 * to CardAttrShow.ChoosePatrner, which calls back into OnSelectPrefab and UnSelectPrefab to manage
 * the highlight.
 */
using UnityEngine;

public class CardPatrnerShow : MonoBehaviour
{
    public UITexture cardIcon;
    public UILabel patrnerName;

    public GameObject unActive;

    public UILabel patrnerLevel;
    public UILabel patrnerLevelMax;
    
    public UILabel describe;

    public GameObject lightBk;

    private int myIndex;
    private SuitData mySuitData;
    private int myLevel;
    public void InitPatrnerInfo(int index, SuitData suitData, int level)
    {
        // The fields are stored before the null check, so the click and select handlers still have
        // the index and level if drawing is skipped.
        myIndex = index;
        mySuitData = suitData;
        myLevel = level;

        if (mySuitData == null || DataTableManager.Instance == null)
        {
            return;
        }

        CardData tempCardData = DataTableManager.Instance.GetCardDataByID(mySuitData.cardid);
        if (tempCardData != null)
        {
            IconData iconData = DataTableManager.Instance.GetIconDataByID(tempCardData.icon);
            
            if(iconData != null)
                StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconData.texture, cardIcon));
        }

        patrnerName.text = "["+DataTableManager.Instance.GetTxtDataByID(mySuitData.name)+"]";
   

        if (myLevel > 0)
        {
            cardIcon.color = Color.white;

            unActive.SetActive(false);
            patrnerLevel.gameObject.SetActive(true);

            patrnerLevel.text = myLevel.ToString();
            // The level cap shown is advLevelMax + 1. For example, advLevelMax 4 shows "/5". It
            // stays blank when card data is missing.
            patrnerLevelMax.text = tempCardData != null ? "/"+(tempCardData.advLevelMax+1) : string.Empty;

            AdvAttrData advAttrData = DataTableManager.Instance.GetAdvAttrDataTable(mySuitData.GetAttrID(myLevel));
            if (advAttrData != null)
            {
                describe.text = DataTableManager.Instance.GetTxtDataByID(advAttrData.describe);
            }
            else
            {
                describe.text = string.Empty;
            }
        }
        else
        {
            cardIcon.color = Color.black;

            unActive.SetActive(true);
            patrnerLevel.gameObject.SetActive(false);

            // An inactive partner previews the bonus it would grant at level 1.
            AdvAttrData advAttrData = DataTableManager.Instance.GetAdvAttrDataTable(mySuitData.GetAttrID(1));
            if (advAttrData != null)
            {
                describe.text = DataTableManager.Instance.GetTxtDataByID(advAttrData.describe);
            }
            else
            {
                describe.text = string.Empty;
            }
        }
    }

    public void OnSelectPrefab()
    {
        lightBk.SetActive(true);

        // Highlights the entry and opens the detail panel with the stored suit and level.
        ShowPanel.Inst.ShowCardPatrnerPanel(mySuitData, myLevel);

    }

    public void UnSelectPrefab()
    {
        lightBk.SetActive(false);
    }

    public void ClickMe()
    {
        if (CardInfoPanel.Instance != null)
        {
            CardInfoPanel.Instance.attrShow.ChoosePatrner(myIndex);
        }
    }

}
