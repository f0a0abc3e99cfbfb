/*
 * Fills one row of a cross-server ranking list from a RankInfo: a rank badge or number, the player
 * name, the camp name, battle power drawn as digit sprites, and a portrait. UpdateInfo(RankInfo)
 * switches the row to its filled state and UpdateInfo() switches it to its empty state, so a list
 * can call either one per slot. The stored RankInfo is what ShowOtherInfo later uses to request
 * that player's details, so a filled UpdateInfo must come first. Presses are passed to
 * RankAndAwardPanel for page turning.
 */
using UnityEngine;
using Messages;

public class CrossRankingInfoPrefab : MonoBehaviour
{
public GameObject haveInfo;
    public GameObject noHaveInfo;
	public UILabel indexLabel;
    public UISprite indexPic;
    public UILabel playerName;
    public UILabel rankingText;
    public GameObject rankingNumPosition;
    public UISprite[] rankingNumSprite;
    public GameObject rankingWan;
    public UILabel campText;
    public UILabel campName;
    public UITexture myIcon;

    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UILabel txtLabel4;

    private MAINRANKINGTYPE myType;
    
    private RankInfo myInfo;

    /// <summary>
    /// Sprite names for the digits 0 to 9; a digit's value indexes this array directly.
    /// </summary>
    private string[] numberSprite = new string[] {"Main_ZhanLi_0", "Main_ZhanLi_1", "Main_ZhanLi_2", "Main_ZhanLi_3", 
			"Main_ZhanLi_4", "Main_ZhanLi_5", "Main_ZhanLi_6", "Main_ZhanLi_7", "Main_ZhanLi_8", "Main_ZhanLi_9"};

    private string[] rankingName = new string[] {"Main_BNRanking_NO1", "Main_BNRanking_NO2", "Main_BNRanking_NO3", "Main_BNRanking_NO4", "Main_BNRanking_NO5"};

	private void Start()
	{
		txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80500);
		txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80224);
		txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80242) + ":";
		txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(80806) + ":";
	}

    public void UpdateInfo(RankInfo info)
    {
        // A null info leaves the row exactly as it was, including its previous filled or empty
        // state.
        if (info == null)
        {
            return;
        }
        haveInfo.gameObject.SetActive(true);
        noHaveInfo.gameObject.SetActive(false);

        myInfo = info;

        // Ranks 1 to 3 show a badge sprite from rankingName, with rank 1 using index 0. Other
        // ranks show the number as text.
        if (info.index <= 3)
        {
            indexLabel.gameObject.SetActive(false);
            indexPic.gameObject.SetActive(true);
            indexPic.spriteName = rankingName[info.index - 1];
        }
        else
        {
			indexLabel.gameObject.SetActive(true);
            indexPic.gameObject.SetActive(false);
			indexLabel.text = info.index.ToString();
        }
			playerName.text = info.rolename;
        long rankID = 0;

		rankingText.text = DataTableManager.Instance.GetTxtDataByID(80242) + ":";
		campText.text = DataTableManager.Instance.GetTxtDataByID(70552) + ":";

        // The values "undefined" and "default" both mean no camp and show the fallback text
        // instead.
        if (myInfo.armyname != "undefined" && myInfo.armyname != "default")
        {
			campName.text = myInfo.armyname;
        }
        else
            campName.text = DataTableManager.Instance.GetTxtDataByID(80074);

        rankID = myInfo.roleBattlePoint;
        Vector3 oriPosition = new Vector3(170f, 11f, 0);
        // Power above 999999 is shown in units of ten thousand, with the rankingWan marker turned
        // on. For example, 12345678 becomes 1234.
        if (rankID > 999999)
        {
            rankID = rankID / 10000;
            rankingWan.SetActive(true);
        }
        else
        {
            rankingWan.SetActive(false);
        }

        // Slot 0 holds the ones digit, slot 1 the tens, and so on. Each unused higher slot is
        // hidden and moves the number 20 to the left. For example, 1234 hides two slots and ends
        // at x 130, and zero shows a single 0 at x 70. Only six slots exist, so at most the six
        // lowest digits are drawn.
        for (int i = 0; i < 6; i++)
        {
            if (rankID > 0)
            {
                rankingNumSprite[i].gameObject.SetActive(true);
                rankingNumSprite[i].spriteName = numberSprite[rankID % 10];
                rankingNumSprite[i].MakePixelPerfect();
                rankID = rankID / 10;
            }
            else
            {
                if (i == 0)
                {
                    rankingNumSprite[i].gameObject.SetActive(true);
                    rankingNumSprite[i].spriteName = numberSprite[0];
                    rankingNumSprite[i].MakePixelPerfect();
                }
                else
                {
                    rankingNumSprite[i].gameObject.SetActive(false);
                    oriPosition.x -= 20f;
                }
            }

        }

		
		// info.sex must be an integer string, because int.Parse throws otherwise, before the digit
		// position is applied.
		ENUM_PROFESSION gender = (ENUM_PROFESSION)int.Parse(info.sex);
		myIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(info.fashion_id,gender);

        rankingNumPosition.transform.localPosition = oriPosition;
    }

    /// <summary>
    /// Switches the row to its empty placeholder and leaves the stored info untouched.
    /// </summary>
    public void UpdateInfo()
    {
        haveInfo.gameObject.SetActive(false);
        noHaveInfo.gameObject.SetActive(true);
    }

    private Color GetColorByIndex(int index)
    {
        switch (index)
        {
            case 1:
               return  FontColorManager.instance.GetItemNameColorByStar(7);
            case 2:
                return FontColorManager.instance.GetItemNameColorByStar(8);
            case 3:
                return FontColorManager.instance.GetItemNameColorByStar(6);
        }
        return FontColorManager.instance.GetItemNameColorByStar(7);
    }
	/// <summary>
	/// Pressing down asks the ranking panel to judge a page turn, and releasing lets it change
	/// page.
	/// </summary>
	private void OnPress(bool isDown)
	{
		if (!isDown)
		{
			if (RankAndAwardPanel.Instance != null)
			{
				RankAndAwardPanel.Instance.TestChangePage();
			}
		}
		else
		{
			RankAndAwardPanel.Instance.JudgePageTurnning();
		}
	}

    public void ShowOtherInfo()
    {
        RequestOtherInfoMsg send = new RequestOtherInfoMsg();
        send.otherMongoID = myInfo.rolemongodbid;
        // For entitytype 0, the request is marked with myType 0 and rolemongodbid is also parsed
        // as an integer robot id, so that id must be numeric in this case.
        if (myInfo.entitytype == 0)
        {
            send.myType = 0;
            send.mutiserverJjcRobotid = int.Parse(myInfo.rolemongodbid);

        }
        NetworkManager.Instance.requestOtherInfo.SendMessage(send);
    }
}
