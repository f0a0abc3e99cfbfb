/*
 * Fills one ranking row, either with a player's details or as a placeholder for a rank that has no
 * entry. UpdateInfo shows the portrait, the rank label coloured by rank, the name, points, server
 * name, the kill count and battle power as digit sprites, and the VIP icon. It also keeps the
 * player's ID and rank for ShowOtherInfo, which sends a request for that player's details.
 * SetNotInfo switches to the placeholder child and hides the VIP icon. Releasing a press on the
 * row asks the bounty ranking panel to change page when that panel exists.
 */
using UnityEngine;
using Messages;

public class CrossPKRankingInfoPrefab : MonoBehaviour {

    public GameObject haveInfo;
    public GameObject nothaveInfo;
    public UISprite myIcon;
    public UILabel indexLabel;
    public UILabel playerName;
    public UILabel pointLabel;
    public GameObject killNumPosition;
    public UISprite[] killNum;
    public GameObject[] killNumBK;
    public UILabel severName;
    public GameObject battlePointNumPosition;
    public UISprite[] battlePointNum;
    public GameObject battlePointWan;
    public UISprite vipLevel;

    /// <summary>
    /// Kept from the last UpdateInfo or SetNotInfo so that ShowOtherInfo can send them; SetNotInfo
    /// updates only the rank and leaves myMongoID as it was.
    /// </summary>
    int myIndex;
    string myMongoID;
    string myName;
    int myVipLevel;

    string[] numberSprite = new string[10] {
        "Main_ZhanLi_0",
        "Main_ZhanLi_1",
        "Main_ZhanLi_2",
        "Main_ZhanLi_3",
        "Main_ZhanLi_4",
        "Main_ZhanLi_5",
        "Main_ZhanLi_6",
        "Main_ZhanLi_7",
        "Main_ZhanLi_8",
        "Main_ZhanLi_9" };

    /// <summary>
    /// Kill-count digit sprites, a set separate from numberSprite but indexed the same way, by
    /// digit value.
    /// </summary>
    string[] killSprite = new string[10] {
        "UI_Main_BanJiaXianGou_0",
        "UI_Main_BanJiaXianGou_1",
        "UI_Main_BanJiaXianGou_2",
        "UI_Main_BanJiaXianGou_3",
        "UI_Main_BanJiaXianGou_4",
        "UI_Main_BanJiaXianGou_5",
        "UI_Main_BanJiaXianGou_6",
        "UI_Main_BanJiaXianGou_7",
        "UI_Main_BanJiaXianGou_8",
        "UI_Main_BanJiaXianGou_9" }; 

    public void UpdateInfo(RANKINGTYPE type, int rank, string mongoID, string name, int curVipLevel, int point, long battlePoint, int killPoint, string sName = "", ENUM_PROFESSION pro = ENUM_PROFESSION.Pro_Pro0, int fashionID = 40000)
    {
        haveInfo.SetActive(true);
        nothaveInfo.SetActive(false);

        myIcon.GetComponent<PlayerIconSetting>().SetNeedShowIcon(fashionID, pro);
        myIndex = rank;
        myMongoID = mongoID;
        myName = name;
        myVipLevel = curVipLevel;
        indexLabel.text = DataTableManager.Instance.GetTxtDataByID(80413) + myIndex.ToString();
        // GetColorByIndex picks the label colour from the rank, so the top five ranks stand out.
        indexLabel.color = GetColorByIndex(rank);
        playerName.text = myName;
        pointLabel.text = point.ToString();
        severName.text = sName;
        int handlePoint = 0;
        long bPoint = 0;
        Vector3 bpPositon = new Vector3(98, 1, 0);
        {
            handlePoint = point;
            bPoint = battlePoint;
            killNumPosition.SetActive(true);
            int[] kPoint = new int[3];
            kPoint[0] = (killPoint) % 10;
            kPoint[1] = (killPoint / 10) % 10;
            kPoint[2] = (killPoint / 100);
            // Picks one of three backgrounds by how many digits the kill count has: 7 uses the
            // first, 42 the second, and 100 or more the third.
            if (killPoint >= 100)
            {
                killNumBK[0].SetActive(false);
                killNumBK[1].SetActive(false);
                killNumBK[2].SetActive(true);
            }
            else if (killPoint >= 10)
            {
                killNumBK[0].SetActive(false);
                killNumBK[1].SetActive(true);
                killNumBK[2].SetActive(false);
            }
            else
            {
                killNumBK[0].SetActive(true);
                killNumBK[1].SetActive(false);
                killNumBK[2].SetActive(false);
            }
            // Kill digits fill at most three slots, ones place in slot 0; a count of 0 shows a
            // single 0. Unlike the battle-power row, this row is never shifted.
            for (int i = 0; i < 3; i++)
            {
                if (killPoint > 0)
                {
                    killNum[i].gameObject.SetActive(true);
                    killNum[i].spriteName = killSprite[killPoint % 10];
                    killNum[i].MakePixelPerfect();
                    killPoint = killPoint / 10;
                }
                else if (i == 0)
                {
                    killNum[i].gameObject.SetActive(true);
                    killNum[i].spriteName = killSprite[0];
                    killNum[i].MakePixelPerfect();
                }
                else
                {
                    killNum[i].gameObject.SetActive(false);
                }
            }
            // Same scaling as the player card: values above 999999 are divided by 10000 and shown
            // with the ten-thousand marker, so 2500000 displays as 250.
            if (bPoint > 999999)
            {
                bPoint /= 10000;
                battlePointWan.SetActive(true);
            }
            else
            {
                battlePointWan.SetActive(false);
            }
            // Each hidden battle-power slot moves the row 20 units left of x 98, so a three-digit
            // value ends at x 38.
            bpPositon.x = 98;
            bpPositon.y = 1;
            for (int i = 0; i < 6; i++)
            {
                if (bPoint > 0)
                {
                    battlePointNum[i].gameObject.SetActive(true);
                    battlePointNum[i].spriteName = numberSprite[bPoint % 10];
                    battlePointNum[i].MakePixelPerfect();
                    bPoint = bPoint / 10;
                }
                else if (i == 0)
                {
                    battlePointNum[i].gameObject.SetActive(true);
                    battlePointNum[i].spriteName = numberSprite[0];
                    battlePointNum[i].MakePixelPerfect();
                }
                else
                {
                    battlePointNum[i].gameObject.SetActive(false);
                    bpPositon.x = bpPositon.x - 20;
                }
            }
        }
        battlePointNumPosition.transform.localPosition = bpPositon;
        Player.Instance.VipIcon(myVipLevel, vipLevel);
    }

    public void SetNotInfo(int index)
    {
        haveInfo.SetActive(false);
        nothaveInfo.SetActive(true);

        // The placeholder row shows a fixed icon from the icon table in place of a player
        // portrait.
        IconData icon = DataTableManager.Instance.GetIconDataByID(20177);
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(icon.atlas, myIcon, icon.name));
        vipLevel.enabled = false;
        myIndex = index;
        indexLabel.text = DataTableManager.Instance.GetTxtDataByID(80413) + myIndex.ToString();
        indexLabel.color = GetColorByIndex(index);
    }

    /// <summary>
    /// Ranks 1 to 5 map to the item-name colours for stars 8 down to 4; every other rank, including
    /// 0 or a negative value, uses the star-2 colour.
    /// </summary>
    private Color GetColorByIndex(int index)
    {
        Color color;
        switch (index)
        {
            case 1:
                color = FontColorManager.instance.GetItemNameColorByStar(8);
                break;
            case 2:
                color = FontColorManager.instance.GetItemNameColorByStar(7);
                break;
            case 3:
                color = FontColorManager.instance.GetItemNameColorByStar(6);
                break;
            case 4:
                color = FontColorManager.instance.GetItemNameColorByStar(5);
                break;
            case 5:
                color = FontColorManager.instance.GetItemNameColorByStar(4);
                break;
            default:
                color = FontColorManager.instance.GetItemNameColorByStar(2);
                break;
        }
        return color;
    }

    /// <summary>
    /// Sends the mongo ID and rank stored by the last UpdateInfo; the reply is handled elsewhere.
    /// </summary>
    public void ShowOtherInfo()
    {
        RequestOtherInfoMsg send = new RequestOtherInfoMsg();
        send.otherMongoID = myMongoID;
        send.index = myIndex;
        NetworkManager.Instance.requestOtherInfo.SendMessage(send);
    }

    /// <summary>
    /// NGUI calls OnPress with isDown false when the press is released, so the page changes once
    /// per click rather than on touch down.
    /// </summary>
    void OnPress(bool isDown)
    {
        //点击后换页
        if (!isDown && BountyRankingPanel.Instance != null)
        {
            BountyRankingPanel.Instance.TestChangePage();
        }
    }
}
