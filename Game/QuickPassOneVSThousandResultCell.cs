/*
 * Fills and animates one row of a OneVSThousand quick-pass result list: the fight number, money
 * gained and points gained. UpdateInfo shows timesInfo, hides allGetInfo and stores position for
 * the slide tween.
 */
using UnityEngine;

public class QuickPassOneVSThousandResultCell : MonoBehaviour
{
    public GameObject timesInfo;
    public UILabel title;
    public UILabel addMoney;
    public UILabel addPoint;

    public GameObject allGetInfo;
    public UILabel txtLabel3;
    public UILabel txtLabel4;
    public TweenPosition myTweenP;
    public TweenScale myTweenS;
    private int myPosition;

    /// <summary>
    /// Ten texts indexed by digit, loaded in Awake, used to compose titles.
    /// </summary>
    string[] chineseNum = new string[10];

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

    void Start()
    {
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80717) + ":";
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80718) + ":";
    }

    public void UpdateInfo(int index, int money, int point, int position)
    {
        myPosition = position;
        timesInfo.SetActive(true);
        allGetInfo.SetActive(false);
        // Below 10, the title is a format string with one digit's text. Otherwise it is the tens
        // entry, a literal and the units entry, so the index must stay below 100.
        if (index < 10)
        {
            title.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81407), chineseNum[index]);
        }
        else
        {
            title.text = "第" + chineseNum[index / 10] + "十" + chineseNum[index % 10] + "场";

        }
        addMoney.text = money.ToString();
        addPoint.text = point.ToString();
    }
    public void PlayMyTweenPosition()
    {
        // Rows are 186 units tall and the position is 1-based. Position 2 slides from -372 to
        // -186, moving up one row. The stored position, not the index, drives this.
        float posY = -186 * (myPosition - 1);
        myTweenP.from = new Vector3(0, posY - 186, 0);
        myTweenP.to = new Vector3(0, posY, 0);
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
