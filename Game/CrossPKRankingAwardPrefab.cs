/*
 * Fills one reward row for a rank range: the label shows either a single rank or a from-to range,
 * and each reward slot whose item id in the data is not -1 shows that item with its count.
 */
using UnityEngine;
using Messages;

public class CrossPKRankingAwardPrefab : MonoBehaviour {

    public UILabel indexLabel;
    public ShowItemInfo[] item;
    int itemID;

    public void UpdateInfo(int index, int starRank, int endRank, MultiServerKofData data)
    {
        // Every slot is hidden first, so slots left over from a range with more rewards stay
        // hidden.
        for (int i = 0; i < item.Length; i++)
        {
            item[i].gameObject.SetActive(false);
        }
        if (starRank == endRank)
        {
            indexLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80992), starRank);
        }
        else
        {
            indexLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80998), starRank, endRank);
        }
        
        for (int i = 0; i < item.Length; i++)
        {
            if (data.GetItemID(i) != -1)
            {
                itemID = data.GetItemID(i);
                // Id 100 marks a title reward: the count field holds a title record id, and the
                // slot shows that title's item with a count of 1.
                if (itemID != 100)
                {
                    item[i].Init(itemID, data.GetItemNum(i));
                }
                else if (itemID == 100)
                {
                    TitleAttrData tData = DataTableManager.Instance.GetTitleAttrDataID(data.GetItemNum(i));
                    if (tData != null)
                    {
                        item[i].Init(tData.titleItemID, 1);
                    }
                }
                item[i].gameObject.SetActive(true);
            }
        }
    }
}
