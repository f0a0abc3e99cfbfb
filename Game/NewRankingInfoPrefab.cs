/*
 * Fills one leaderboard row. SetRank picks a medal sprite or a number for the rank, then
 * UpdateInfo writes the name, VIP text and points. SetNotInfo instead blanks those fields and
 * clears roleID for an empty slot.
 */
using UnityEngine;

/// <summary>
/// 排行榜的一行(转盘积分榜、悬赏积分榜): 名次、名字、VIP 等级和积分; type 0 为前几名的底图, 1 为普通底图。
/// </summary>
public class NewRankingInfoPrefab : MonoBehaviour
{
    public UILabel indexLabel;
    public UISprite indexPic;
    public GameObject topBK;
    public UILabel playerName;
    public UILabel vipLevel;
    public UILabel pointLabel;

    string[] rankingName = new string[] {
        "Main_BNRanking_NO1", "Main_BNRanking_NO2", "Main_BNRanking_NO3",
    };

    [HideInInspector]
    public string roleID;

    public void UpdateInfo(int type, int rank, string rolemongoid, string name, int viplevel, long point, long pointtime, ENUM_PROFESSION pro, int fashionID)
    {
        SetRank(rank, type);
        roleID = rolemongoid;
        playerName.text = name;
        vipLevel.text = "VIP" + viplevel;
        pointLabel.text = point.ToString();
    }

    public void SetNotInfo(int rank, int type)
    {
        SetRank(rank, type);
        roleID = null;
        playerName.text = string.Empty;
        vipLevel.text = string.Empty;
        pointLabel.text = string.Empty;
    }

    void SetRank(int rank, int type)
    {
        // Type 0 turns on the top background, and any other type hides it.
        topBK.SetActive(type == 0);
        // Ranks 1 up to rankingName.Length (3) show a sprite, so rank 2 uses rankingName[1]. Rank
        // 0, negative ranks and rank 4 or above show the number as text.
        bool pic = rank >= 1 && rank <= rankingName.Length;
        indexPic.gameObject.SetActive(pic);
        indexLabel.gameObject.SetActive(!pic);
        if (pic)
        {
            indexPic.spriteName = rankingName[rank - 1];
        }
        else
        {
            indexLabel.text = rank.ToString();
        }
    }
}
