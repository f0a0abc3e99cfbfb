/*
 * Awake registers the static instance and hides the panel at once; SetNotice fills the label and
 * ClickColse hides it again.
 */
using UnityEngine;

/// <summary>
/// 登录界面的服务器公告: 文字由登录服务器发来(Login_SelectServer.GetServerNotice)。
/// </summary>
public class SystemAnnouncementPanel : PanelCommon
{
    public static SystemAnnouncementPanel Instance;
    public UILabel noticeLabel;

    private void Awake()
    {
        Instance = this;
        Hide();
    }

    public void SetNotice(string info)
    {
        noticeLabel.text = info;
    }

    public void ClickColse()
    {
        Hide();
    }
}
