/*
 * Fills one friend-city row from FriendCityNumInfo: VIP frame, an icon built from fashion and
 * profession, name, city and plunder counts, and either an online text or the time since the last
 * save. Tapping the row opens that friend's siege panel, and releasing a press on it asks
 * CitySiegeFriendInfoPanel to check for a page change.
 */
using UnityEngine;

public class CitySiegeFriendInfoPrefab : MonoBehaviour
{
    public UILabel cityNum;
    private FriendCityNumInfo myInfo;
    public UISprite myIcon;
    public UILabel playerName;
    public UILabel plunderCityNum;
    public UILabel lastLeaveTime;
    public UISprite vipLevel;
    private string vipLevelName = "UI_Common_VIP_Kuang_";
    public UISprite huo;
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;

    private void Start()
    {
        this.txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80757);
        this.txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80758);
        this.txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80759);
    }

    public void UpdateInfo(FriendCityNumInfo info)
    {
        this.myInfo = info;
        Player.Instance.VipIcon(this.myInfo.vipLevel, this.vipLevel);
        // pro is stored as text; int.Parse throws if it is not a whole number.
        ENUM_PROFESSION enum_profession = (ENUM_PROFESSION)int.Parse(this.myInfo.pro);
        this.myIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(this.myInfo.fashion_id, enum_profession);
        this.playerName.text = this.myInfo.name;
        this.cityNum.text = this.myInfo.cityNum.ToString();
        this.plunderCityNum.text = this.myInfo.plundercityNum.ToString();
        // huo is shown only when plundercityNum is nonzero.
        if (this.myInfo.plundercityNum != 0)
        {
            this.huo.gameObject.SetActive(true);
        }
        else
        {
            this.huo.gameObject.SetActive(false);
        }
        if (this.myInfo.onLine)
        {
            this.lastLeaveTime.text = DataTableManager.Instance.GetTxtDataByID(80289);
        }
        else
        {
            System.DateTime curServersTime = ServersTimeManage.Instance.GetCurServersTime();
            System.DateTime startTime = new System.DateTime(1970, 1, 1);
            // lastsavetime is seconds since the Unix epoch, converted to ticks and offset by the
            // epoch's ticks before subtracting from server time.
            System.DateTime lastSaveTime = new System.DateTime((this.myInfo.lastsavetime * System.TimeSpan.TicksPerSecond) + startTime.Ticks);
            System.TimeSpan span = curServersTime - lastSaveTime;
            int hours = (int)span.TotalHours;
            int minutes = (int)span.TotalMinutes;
            // At 90 minutes, hours is 1 and the hours text is used; at 45 minutes the minutes text
            // shows 45; under one minute a fixed text is used.
            if (hours < 1)
            {
                if (minutes < 1)
                {
                    this.lastLeaveTime.text = DataTableManager.Instance.GetTxtDataByID(81096);
                }
                else
                {
                    this.lastLeaveTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81097), minutes);
                }
            }
            else
            {
                this.lastLeaveTime.text = string.Format(DataTableManager.Instance.GetTxtDataByID(80285), hours);
            }
        }
    }

    public void GoFriendCityInfoPanel()
    {
        CitySiegeFriendInfoPanel.Instance.Hide();
        MainMenuPanel.Instance.HideAllWindow();
        ShowPanel.Inst.ShowOtherSiegePanel(this.myInfo.roleID, this.myInfo.level, this.myInfo.citySiegeProgerss, this.myInfo.battleScore);
    }

    /// <summary>
    /// Only the release (isDown false) triggers ChangePage, so a drag that ends on a row can move
    /// the list to another page.
    /// </summary>
    private void OnPress(bool isDown)
    {
        if (!isDown && CitySiegeFriendInfoPanel.Instance != null)
        {
            CitySiegeFriendInfoPanel.Instance.ChangePage();
        }
    }
}
