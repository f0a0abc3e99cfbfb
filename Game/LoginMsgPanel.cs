/*
 * Drives one login message dialog: SetErrorCode or SetInfo fills the labels and stores a single
 * follow-up action, Show displays it, and Click hides it, clears the error flag and runs that
 * action. Callers reach it through the static instance once it has woken.
 */
using System;
using UnityEngine;

public class LoginMsgPanel : PanelCommon
{
    public static LoginMsgPanel instance;
    public UILabel label;
    public UILabel rightbattonLabel;
    public UILabel leftbattonLabel;
    /// <summary>
    /// Replaced by each SetErrorCode or SetInfo call and set to null by ClearCallBak.
    /// </summary>
    System.Action callbak;
    [HideInInspector]
    public bool onError = false;

    private void Awake()
    {
        instance = this;
        // Starts hidden, so the setup calls come before Show.
        Hide();
    }

    public void Click()
    {
        // Hiding and resetting come first, so the action can set up and show the dialog again.
        Hide();
        onError = false;
        if (callbak != null)
        {
            callbak();
        }
    }

    public void Quit() 
    {
        Application.Quit();
    }

    bool PingBaidu() {
        return true;
    }

    public void SetErrorCode(int code, System.Action callbak)
    {
        onError = true;
        //暂时无法切换账号
        leftbattonLabel.transform.parent.gameObject.SetActive(false);

        //无网络
        if (code == 100010)
        {
            label.text = "您現在沒有連接到網路，請打開網路連接後重試！";
            rightbattonLabel.text = " 重試";
            leftbattonLabel.text = "退出";
        }
        else if (PingBaidu())
        {
            // A code matching no branch keeps the earlier message and button text.
            if (code == 100011 || code == 100012 || code == 100014)
            {
                label.text = "無法連接版本檢測伺服器，請稍後重試！";
                rightbattonLabel.text = " 重試";
                leftbattonLabel.text = "退出";

            }
            else if (code == 100013 || code == 100034)
            {
                label.text = "下載文件出現錯誤，請檢查網路後重試！";
                rightbattonLabel.text = " 重試";
                leftbattonLabel.text = "退出";

            }
            else if (code == 100033)
            {
                label.text = "版本檢測出現錯誤，請稍後重試！";
                rightbattonLabel.text = " 重試";
                leftbattonLabel.text = "退出";
            }
        }
        else {
            label.text = "您的網路狀況似乎不是很好，請檢查網路後重試！";
            rightbattonLabel.text = " 重試";
            leftbattonLabel.text = "退出";
        }

        this.callbak = callbak;
    }

    public void SetInfo(string info, System.Action callbak)
    {
        label.text = info;
        this.callbak = callbak;
        rightbattonLabel.text = " 確定";
        leftbattonLabel.text = "取消";
    }

    public override void Show()
    {
        gameObject.SetActive(true);
    }

    public override void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ClearCallBak()
    {
        callbak = null;
    }
}
