/*
 * Fills one row of a ranking list for either the maze event or the lucky turntable event.
 * UpdateInfo and UpdateLTInfo show a ranked player's name, points, VIP mark and rank, and
 * UpdateInfo(int) shows an empty slot for a rank nobody holds. Each call sets the visibility of
 * every sub-panel it uses, so the same row can be redrawn for a different rank or kind of entry.
 * Rank 1 gets a tall layout with avatar and reward strip, other ranks a short one. Reward items
 * are created from showItemPrefab only when needed and kept in showItemList for later calls.
 */
using UnityEngine;
using System.Collections.Generic;
public class SurpriseOfMazeRankPrefab : MonoBehaviour
{
    public GameObject infoPanel; //榜单信息面板
    public GameObject noInfoPanel; //无榜单信息面板
    /// <summary>
    /// Background sprite whose height switches with the layout: 165 for rank 1, 72 for other filled
    /// rows and 90 for other empty rows.
    /// </summary>
    public UISprite bk;
    public UISprite vipLevel;
    public UISprite myIcon;
    public UISprite rankSprite;//排名
    public UILabel rankLabel;
    public UILabel nameLabel;
    public UILabel pointLabel;
    public UISprite noIconFlag;//无头像
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public GameObject uiSV;
    public UIGrid uiGrid;
    public GameObject showItemPrefab;
    /// <summary>
    /// Reward item instances created so far under uiGrid. They are hidden rather than destroyed
    /// between calls, and the list only grows, to at most three entries because at most three award
    /// slots are read.
    /// </summary>
    private List<GameObject> showItemList = new List<GameObject>();

    /// <summary>
    /// Fills the two fixed captions from the text table once, when the component starts.
    /// </summary>
    void Start() {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81560);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80500);
    }

    /// <summary>
    /// 更新信息面板
    /// </summary>
    /// <param name="index">榜上名次,</param>
    /// <param name="data">面板数据</param>
    public void UpdateInfo(int index, SurpriseMazeOneToFiveRoleInfo data) {
        // Rank 1 uses the tall layout with avatar and rewards, and every other rank uses the
        // compact layout without them. index must be at least 1, because ranks up to 3 read
        // rankingName[index - 1].
        if (index <= 1) {
            infoPanel.SetActive(true);
            noInfoPanel.SetActive(false);
            myIcon.gameObject.SetActive(true);
            uiSV.gameObject.SetActive(true);
            bk.height = 165;
            // Ranks 1 to 3 show a medal sprite from rankingName. Higher ranks show the number as
            // text, colored by the event panel.
            if (index <= 3) {
                rankSprite.gameObject.SetActive(true);
                rankLabel.gameObject.SetActive(false);
                rankSprite.spriteName = rankingName[index - 1];
                // In the tall layout the rank marker sits at y -77 rather than the -43 of the
                // compact layout, which keeps it in line with the taller background.
                rankSprite.transform.localPosition = new Vector3(-254, -77, 0);
                // Resizes the widget to the native size of the sprite just assigned.
                rankSprite.MakePixelPerfect();
            }
            else {
                rankSprite.gameObject.SetActive(false);
                rankLabel.gameObject.SetActive(true);
                rankLabel.text = index.ToString();
                rankLabel.color = SurpriseOfMazePanel.Instance.GetColorByIndex(index);
                rankLabel.transform.localPosition = new Vector3(-254, -77, 0);
            }
            Player.Instance.VipIcon(data.viplevel, vipLevel);
            // The avatar is chosen from the fashion value together with sex cast to
            // ENUM_PROFESSION.
            myIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(data.fashion, (ENUM_PROFESSION)data.sex);
            // Reward definition for this rank. Its award slots are read in order below.
            SurpriseOfMazeAward tmpData = DataTableManager.Instance.GetSurpriseOfMazeAwardDataBySRank(index);
            // Hides every existing reward item first, so that items left over from an earlier,
            // longer reward list do not stay visible.
            for (int i = 0; i < showItemList.Count; i++) {
                showItemList[i].SetActive(false);
            }
            // Reads up to three award slots and stops at the first id that is not positive, so
            // rewards must be packed from slot 0. Example: ids {A, B, 0} show two items, and if
            // only one instance existed, a second is instantiated, added to the grid and kept.
            for (int i = 0; i < 3; i++) {
                if (tmpData.GetSpRankAwardId(i) > 0) {
                    // Slots are filled in order with no gaps, so a missing instance is always
                    // exactly the next list entry.
                    if (i >= showItemList.Count) {
                        GameObject go = Instantiate(showItemPrefab) as GameObject;
                        uiGrid.AddChild(go.transform);
                        // Resets the scale to 1 after the item is parented under the grid.
                        go.transform.localScale = Vector3.one;
                        showItemList.Add(go);
                    }
                    showItemList[i].GetComponent<ShowItemInfo>().Init(SurpriseOfMazePanel.Instance.GetItemID(tmpData.GetSpRankAwardId(i)), tmpData.GetSpRankAwardNum(i));
                    showItemList[i].SetActive(true);
                }
                else {
                    break;
                }
            }
            // Lays out the grid again after item visibility has changed.
            uiGrid.Reposition();
            nameLabel.text = data.rolename;
            pointLabel.text = data.point.ToString();
        }
        else {
            // Compact layout: the avatar and reward strip are hidden, leaving rank, name and
            // points.
            infoPanel.SetActive(true);
            noInfoPanel.SetActive(false);
            myIcon.gameObject.SetActive(false);
            uiSV.gameObject.SetActive(false);
            bk.height = 72;
            if (index <= 3) {
                rankSprite.gameObject.SetActive(true);
                rankLabel.gameObject.SetActive(false);
                rankSprite.spriteName = rankingName[index - 1];
                rankSprite.transform.localPosition = new Vector3(-254, -43, 0);
                rankSprite.MakePixelPerfect();
            }
            else {
                rankSprite.gameObject.SetActive(false);
                rankLabel.gameObject.SetActive(true);
                rankLabel.text = index.ToString();
                rankLabel.color = SurpriseOfMazePanel.Instance.GetColorByIndex(index);
                rankLabel.transform.localPosition = new Vector3(-254, -43, 0);
            }
            nameLabel.text = data.rolename;
            pointLabel.text = data.point.ToString();
        }
    }

    /// <summary>
    /// 更新信息面板
    /// </summary>
    /// <param name="index">榜上名次,</param>
    /// <param name="data">面板数据</param>
    public void UpdateLTInfo(int index, LuckTurnParticularRoleInfo data) {
        // Follows the same layout rules as UpdateInfo. Rewards come from the lucky turntable
        // table, and color and item ids are resolved through LuckyturntablePanel.
        if (index <= 1) {
            infoPanel.SetActive(true);
            noInfoPanel.SetActive(false);
            myIcon.gameObject.SetActive(true);
            uiSV.gameObject.SetActive(true);
            bk.height = 165;
            if (index <= 3) {
                rankSprite.gameObject.SetActive(true);
                rankLabel.gameObject.SetActive(false);
                rankSprite.spriteName = rankingName[index - 1];
                rankSprite.transform.localPosition = new Vector3(-254, -77, 0);
                rankSprite.MakePixelPerfect();
            }
            else {
                rankSprite.gameObject.SetActive(false);
                rankLabel.gameObject.SetActive(true);
                rankLabel.text = index.ToString();
                rankLabel.color = LuckyturntablePanel.Instance.GetColorByIndex(index);
                rankLabel.transform.localPosition = new Vector3(-254, -77, 0);
            }
            Player.Instance.VipIcon(data.viplevel, vipLevel);
            myIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(data.fashion, (ENUM_PROFESSION)data.sex);
            // The reward row is looked up with the rank itself as its ID.
            LuckyTurntableData tmpData = DataTableManager.Instance.GetLuckyTurntableDataByID(index);
            for (int i = 0; i < showItemList.Count; i++) {
                showItemList[i].SetActive(false);
            }
            for (int i = 0; i < 3; i++) {
                if (tmpData.GetSpRankAwardId(i) > 0) {
                    if (i >= showItemList.Count) {
                        GameObject go = Instantiate(showItemPrefab) as GameObject;
                        uiGrid.AddChild(go.transform);
                        go.transform.localScale = Vector3.one;
                        showItemList.Add(go);
                    }
                    showItemList[i].GetComponent<ShowItemInfo>().Init(LuckyturntablePanel.Instance.GetItemID(tmpData.GetSpRankAwardId(i)), tmpData.GetSpRankAwardNum(i));
                    showItemList[i].SetActive(true);
                }
                else {
                    break;
                }
            }
            uiGrid.Reposition();
            nameLabel.text = data.rolename;
            pointLabel.text = data.point.ToString();
        }
        else {
            infoPanel.SetActive(true);
            noInfoPanel.SetActive(false);
            myIcon.gameObject.SetActive(false);
            uiSV.gameObject.SetActive(false);
            bk.height = 72;
            if (index <= 3) {
                rankSprite.gameObject.SetActive(true);
                rankLabel.gameObject.SetActive(false);
                rankSprite.spriteName = rankingName[index - 1];
                rankSprite.transform.localPosition = new Vector3(-254, -43, 0);
                rankSprite.MakePixelPerfect();
            }
            else {
                rankSprite.gameObject.SetActive(false);
                rankLabel.gameObject.SetActive(true);
                rankLabel.text = index.ToString();
                rankLabel.color = LuckyturntablePanel.Instance.GetColorByIndex(index);
                rankLabel.transform.localPosition = new Vector3(-254, -43, 0);
            }
            nameLabel.text = data.rolename;
            pointLabel.text = data.point.ToString();
        }
    }

    /// <summary>
    /// 更新信息面板
    /// </summary>
    /// <param name="index">榜上名次,</param>
    public void UpdateInfo(int index) {
        // Empty slot: the info panel is swapped for the no-info panel, and no name, points or
        // rewards are shown.
        infoPanel.SetActive(false);
        noInfoPanel.SetActive(true);
        // Rank 1 enables the no-avatar placeholder and keeps the tall 165 background. Other ranks
        // hide the placeholder and use a background 90 high.
        if (index <= 1) {
            noIconFlag.enabled = true;
            noIconFlag.transform.localPosition = new Vector3(-169, -20, 0);
            bk.height = 165;
            if (index <= 3) {
                rankSprite.gameObject.SetActive(true);
                rankLabel.gameObject.SetActive(false);
                rankSprite.spriteName = rankingName[index - 1];
                rankSprite.transform.localPosition = new Vector3(-254, -43, 0);
                rankSprite.MakePixelPerfect();
            }
            else {
                rankSprite.gameObject.SetActive(false);
                rankLabel.gameObject.SetActive(true);
                rankLabel.text = index.ToString();
                rankLabel.color = SurpriseOfMazePanel.Instance.GetColorByIndex(index);
                // The color comes from whichever event panel instance exists, checking the maze
                // panel first, so this method serves both events.
                if(SurpriseOfMazePanel.Instance) {
                    rankLabel.color = SurpriseOfMazePanel.Instance.GetColorByIndex(index);
                }
                else if(LuckyturntablePanel.Instance) {
                    rankLabel.color = LuckyturntablePanel.Instance.GetColorByIndex(index);
                }
                rankLabel.transform.localPosition = new Vector3(-254, -43, 0);
            }
        }
        else {
            noIconFlag.enabled = false;
            noIconFlag.transform.localPosition = new Vector3(-169, 17, 0);
            bk.height = 90;
            if (index <= 3) {
                rankSprite.gameObject.SetActive(true);
                rankLabel.gameObject.SetActive(false);
                rankSprite.spriteName = rankingName[index - 1];
                rankSprite.transform.localPosition = new Vector3(-254, -43, 0);
                rankSprite.MakePixelPerfect();
            }
            else {
                rankSprite.gameObject.SetActive(false);
                rankLabel.gameObject.SetActive(true);
                rankLabel.text = index.ToString();
                if (SurpriseOfMazePanel.Instance) {
                    rankLabel.color = SurpriseOfMazePanel.Instance.GetColorByIndex(index);
                }
                else if (LuckyturntablePanel.Instance) {
                    rankLabel.color = LuckyturntablePanel.Instance.GetColorByIndex(index);
                }
                rankLabel.transform.localPosition = new Vector3(-254, -43, 0);
            }
        }
    }

    /// <summary>
    /// Medal sprite names for ranks 1 to 5, indexed by rank minus one.
    /// </summary>
    string[] rankingName = new string[] { "Main_BNRanking_NO1", "Main_BNRanking_NO2", "Main_BNRanking_NO3", "Main_BNRanking_NO4", "Main_BNRanking_NO5" };
}
