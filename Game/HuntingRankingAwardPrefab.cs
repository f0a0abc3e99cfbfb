/*
 * Shows one ranking reward row for a BossHuntingData entry: a rank label, four reward counts and
 * two reward icons. The label covers the ranks from one past the previous entry's pointRankAward
 * up to this entry's.
 */
using UnityEngine;

public class HuntingRankingAwardPrefab : MonoBehaviour
{
    public UILabel indexLabel;
    public UILabel renownAward1Num;
    public UILabel renownAward2Num;
    public UILabel killAward1Num;
    public UILabel killAward2Num;
    public UISprite renownAward1Sprite;
    public UISprite killAward2Sprite;
    private int myIndex;
    private int starIndex;

    public void UpdateInfo(int index, BossHuntingData data)
    {
        myIndex = index;
        starIndex = data.pointRankAward;
        // With the previous entry's pointRankAward 3 and this entry's 10, starIndex becomes 4 and
        // the label shows 4-10; for index 1, or when no previous entry exists, starIndex equals
        // pointRankAward and a single rank is shown.
        if(myIndex > 1)
        {
            BossHuntingData tempdata = DataTableManager.Instance.GetBossHuntedDataByID(myIndex-1);
            if(tempdata!=null)
            {
                starIndex = tempdata.pointRankAward +1;

            }
        }
        if(starIndex == data.pointRankAward)
        {
            indexLabel.text = DataTableManager.Instance.GetTxtDataByID(80413) + data.pointRankAward.ToString() + DataTableManager.Instance.GetTxtDataByID(80089);

        }
        else
        {
            indexLabel.text = DataTableManager.Instance.GetTxtDataByID(80413) + starIndex.ToString() + "-" + data.pointRankAward.ToString() + DataTableManager.Instance.GetTxtDataByID(80089);

        }
        renownAward1Num.text = "x" + data.pointRankNum0.ToString();
        renownAward2Num.text = "x" + data.pointRankNum1.ToString();
        killAward1Num.text = "x" + data.levelRankNum0.ToString();
        killAward2Num.text = "x" + data.levelRankNum1.ToString();

        // Only renownAward1Sprite and killAward2Sprite get icons, taken from pointRankID1 and
        // levelRankID1; the loading coroutines run on StaticInstance.Instance rather than on this
        // component.
        ItemData renownItem = DataTableManager.Instance.GetItemDataByID(data.pointRankID1);
        IconData renownIcon = DataTableManager.Instance.GetIconDataByID(renownItem.icon);
        ItemData killItem = DataTableManager.Instance.GetItemDataByID(data.levelRankID1);
        IconData killIcon = DataTableManager.Instance.GetIconDataByID(killItem.icon);
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(renownIcon.atlas, renownAward1Sprite, renownIcon.name));
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(killIcon.atlas, killAward2Sprite, killIcon.name));
    }

}
