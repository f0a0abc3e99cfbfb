/*
 * Drives one tab button that opens either a ranking page or a friend-info page. Each UpdateInfo
 * overload records its target type, clears the other type to Null, sets the label and icon, and
 * removes the highlight. GoMyPanel uses the recorded types to send a click to the matching panel.
 */
using UnityEngine;

public class RankingListBNPrefab : MonoBehaviour
{
    public UISprite icon;
    public UISprite pitchBK;
    public UILabel nameLabel;

    public MAINRANKINGTYPE panelType;
    public HELPFRIENDTYPE panelTypeT;

    /// <summary>
    /// Setting panelTypeT to Null here does not change routing: GoMyPanel checks only panelType.
    /// </summary>
    public void UpdateInfo(MAINRANKINGTYPE type, string rankingName, string iconName)
    {
        panelType = type;
        panelTypeT = HELPFRIENDTYPE.Null;
        nameLabel.text = rankingName;
        icon.spriteName = iconName;
        icon.MakePixelPerfect();
        pitchBK.gameObject.SetActive(false);
    }

    /// <summary>
    /// Setting panelType to Null is what sends GoMyPanel to the friend-info panel.
    /// </summary>
    public void UpdateInfo(HELPFRIENDTYPE type, string rankingName, string iconName)
    {
        panelType = MAINRANKINGTYPE.Null;
        panelTypeT = type;
        nameLabel.text = rankingName;
        icon.spriteName = iconName;
        icon.MakePixelPerfect();
        pitchBK.gameObject.SetActive(false);
    }

    public void Setstate(bool state)
    {
        pitchBK.gameObject.SetActive(state);
    }

    /// <summary>
    /// Does nothing when the target panel has no instance.
    /// </summary>
    public void GoMyPanel()
    {
        if (panelType != MAINRANKINGTYPE.Null)
        {
            if (null != RankingListPanel.Instance)
            {
                RankingListPanel.Instance.ChangePanelType(panelType);
            }
        }
        else
        {
            if (null != CitySiegeFriendInfoPanel.Instance)
            {
                CitySiegeFriendInfoPanel.Instance.ChangePanelType(panelTypeT, false);
            }
        }
    }
}
