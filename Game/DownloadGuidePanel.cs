/*
 * Pop-up that prompts the player to download. Cancle counts the dismissal and restarts the
 * player's pop-up timer while dismissals are under downloadPopTimes. Download opens the link and
 * marks a pending download. When the app returns from the background with a download pending, it
 * sends the finish message if elapsed server time reached ratefinishtime. It then opens the
 * download reward page and hides itself.
 */
using UnityEngine;
using System;

public class DownloadGuidePanel : PanelCommon 
{
	public GameObject goBN;
	public GameObject cancleBN;
	public UILabel desLabel;

	private static  DownloadGuidePanel Instance;

	private DateTime startTime = new DateTime();
	private DateTime endTime = new DateTime();

	bool isDownload = false;

	public bool IsDownload
	{
		get
		{
			return isDownload;
		}
		set
		{
			isDownload = value;
		}
	}

	public static DownloadGuidePanel instance
	{
		get
		{
			return Instance;
		}
	}

	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
		}
		else
		{
			// Destroy(this) removes only this component, not its game object, and Hide still runs
			// below.
			Destroy(this);
		}
		
		Hide();
	}

	// Use this for initialization
	void Start () 
	{	
		desLabel.text = Player.Instance.PPTL.downloadTipText;
	}
	
	public void Cancle()
	{
		// With downloadPopTimes of 3, the timer restarts on cancels while DGPTimes is 0, 1 or 2;
		// the counter itself increments on every cancel.
		if(Player.Instance.PPTL.DGPTimes < GameConfigManager.gameConfig.downloadPopTimes)
		{
			Player.Instance.StartDGPTime();
		}
		Player.Instance.PPTL.DGPTimes ++;
		Hide();
	}
	public void Download()
	{
		string url = Player.Instance.PPTL.downloadUrl;
		IsDownload = true;
		startTime = ServersTimeManage.Instance.GetCurServersTime();
		if(url != null&&url!=string.Empty){
			Application.OpenURL(url);
		}else{
			if (NoticePanel.Instance) {
				NoticePanel.Instance.ShowNotice("下载链接出错了",0);
			}
		}
	}
	
	void OnApplicationPause(bool isPause)
	{
		if(isPause)
		{
			if(IsDownload)
			{
				// Overwrites the time set in Download, so the measured span starts when the app
				// actually leaves the foreground.
				startTime = ServersTimeManage.Instance.GetCurServersTime();
			}

        }
        else
        {
			if(IsDownload)
            {
                //游戏由后台回到前台，检查下载时间
                //如果下载时间达到预设值，则处理奖励
                endTime = ServersTimeManage.Instance.GetCurServersTime();
				TimeSpan ts = endTime - startTime;
				// This panel compares against ratefinishtime, unlike the reward page, which uses
				// downloadFinishTime.
				if(ts.TotalSeconds >= GameConfigManager.gameConfig.ratefinishtime)
                {
					Messages.FinishGuideDownloadMsg sendMsg = new Messages.FinishGuideDownloadMsg();
					NetworkManager.Instance.finishGuideDownloadMsg.SendMessage(sendMsg);
                }
                //重置下载状态
				IsDownload = false;
				//打开弹出页面进行奖励领取
				if(MainMenuPanel.Instance != null)
				{
					MainMenuPanel.Instance.ShowBoonActivePanelByType(BOONACTIVETYPE.DownloadGuidePanel);
				}
                //关闭当前面板
                Hide();
            }
        }
	}
}
