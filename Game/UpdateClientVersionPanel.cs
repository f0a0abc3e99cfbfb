/*
 * Shows a version-update prompt in one of two modes recorded in Type. ShowExitClient sets 0, a
 * forced update with only the left button, and ShowPromptGSVersion sets 1, an optional update with
 * both buttons and a stored callback for entering the game. ClickUpdate reads Type to either load
 * the StartGame scene or open a download URL, and both buttons hide the panel afterwards.
 */
using System;
using UnityEngine;

/// <summary>
/// 有两种提示：1、强制更新，其他操作不能进行（Type=0）2、提示更新，（Type=1）还可以选择进入游戏的操作
/// </summary>
public class UpdateClientVersionPanel : PanelCommon
{
    public static UpdateClientVersionPanel instance;
    public UILabel urlinfo;
    public UILabel versioninfo;
    public UILabel notice;
    public GameObject leftbutton;
    public GameObject rightbutton;
    public Action entergame;
    public UILabel textLabel1;
    public UILabel textLabel2;
    public UILabel textLabel3;

    public int Type { get; set; }

    private void Awake()
    {
        textLabel1.text = "更新提示";
        textLabel2.text = "更新遊戲";
        textLabel3.text = "進入遊戲";

        // Each panel that wakes overwrites the static instance, so the last one wins.
        instance = this;
        Hide();
    }

    public void ShowUpdateNewClient(VersionInfo serverVersion)
    {

    }
    public void ShowExitClient(VersionInfo serverVersion)
    {
        Type = 0;
        // With the right button hidden, the left one moves from -115 to -15, near the centre.
        leftbutton.transform.localPosition = new Vector3(-15, -48, 0);
        rightbutton.SetActive(false);
        notice.text = "（建議在WIFI下進行更新）";
        notice.transform.localPosition = new Vector3(268, -88, 0);
        Show();
        gameObject.transform.localPosition = new Vector3(140, 0, 0);
        string str = serverVersion.version.formatstring();
        versioninfo.text = string.Format("檢測到客戶端{0}補丁更新，\n請點擊更新遊戲進行更新", str);
        urlinfo.gameObject.SetActive(false);
    }

    public void ShowPromptGSVersion(Action entergame)
    {
        this.entergame = entergame;
        Type = 1;
        leftbutton.transform.localPosition = new Vector3(-115, -48, 0);
        rightbutton.transform.localPosition = new Vector3(115, -48, 0);
        rightbutton.SetActive(true);
        notice.text = "（建議在WIFI下進行更新,跳過更新無法體驗最新內容）";
        notice.transform.localPosition = new Vector3(147, -88, 0);
        Show();
        gameObject.transform.localPosition = new Vector3(140, 0, 0);
        versioninfo.text = string.Format("發現新版本客戶端，更多精彩內容等你體驗，\n快快點擊下載更新吧！祝您遊戲愉快！");
        urlinfo.gameObject.SetActive(false);
    }

    public void ClickUpdate()
    {
        if (Type == 0)
        {
            Application.LoadLevel("StartGame");
        }
        else
        {
            // The URL depends on the "referer" preference; an empty result opens nothing but the
            // panel is still hidden.
            string updateUrl = VersionUpdater.Instance.serverVersionInfo.GetDownloadUrl(PlayerPrefs.GetString("referer"));
            if (updateUrl != string.Empty)
                Application.OpenURL(updateUrl);
        }
        Hide();
    }

    public void EnterGame()
    {
        // The callback is kept from the last ShowPromptGSVersion call and is null if only
        // ShowExitClient has run.
        if (entergame != null)
        {
            entergame();
        }
        Hide();
    }

}
