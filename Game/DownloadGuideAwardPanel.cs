/*
 * Shows the download-reward page and claims its reward. Show builds one item row per entry in
 * PPTL.downloadAwardList and picks one of three buttons from the DGPDownload and DGPAward flags.
 * GetAward sends the claim, and GetAwardReply updates the flags, buttons and award panel. Download
 * opens the download link and marks a pending download. OnApplicationPause measures in server time
 * how long the app stayed in the background and sends the finish message once that span reaches
 * downloadFinishTime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DownloadGuideAwardPanel : PanelCommon
{
	public GameObject goButton;
	public GameObject getButton;
	public GameObject gotButtion;
	public GameObject itemPrefab;
	public UIGrid uiGrid;
	public UILabel label1;

	bool isDownload = false;
	bool startTime = false;
	bool finish = false;
	private DateTime rateTick = new DateTime();

	bool isRunInBackGround = false;
	private List<GameObject> itemGoList = new List<GameObject>();

	private static  DownloadGuideAwardPanel instance;
	public static  DownloadGuideAwardPanel Instance
	{
		get
		{
			return instance;
		}
	}

	/// <summary>
	/// Keeps the first instance; any later copy destroys its whole game object.
	/// </summary>
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
	}

	// Use this for initialization
	void Start () 
	{
		// Claim replies are routed here only from Start onward.
		NetworkManager.Instance.guideDownloadAwardMsg.OnTRCallBack = GetAwardReply;
		label1.text = Player.Instance.PPTL.downloadTipText;
	}
	
	public override void Show()
	{
		// Rows are reused across shows; only rows up to the award list count are created or
		// re-initialised.
		for(int i = 0; i < Player.Instance.PPTL.downloadAwardList.Count; i++)
		{
			if (i >= itemGoList.Count) {
				GameObject go = (GameObject)Instantiate(itemPrefab);
				uiGrid.AddChild(go.transform);
				go.transform.localScale = Vector3.one;
				itemGoList.Add(go);
			}
			// The stored id is mapped through FakeItem.GetTrueItemID before display.
			itemGoList[i].GetComponent<ShowItemInfo>().Init(FakeItem.GetTrueItemID(Player.Instance.PPTL.downloadAwardList[i].id), Player.Instance.PPTL.downloadAwardList[i].num);
		}
		UpdateButtonState();
		BoonActivePanel.Instance.SetSelectPanelState();
		base.Show();
	}

	//更新按钮状态
	public void UpdateButtonState()
	{
		// Not downloaded shows the go button; downloaded but unclaimed shows the get button;
		// otherwise the claimed state is shown.
		if(Player.Instance.PPTL.DGPDownload == 0)
		{
			goButton.SetActive(true);
			getButton.SetActive(false);
			gotButtion.SetActive(false);
		}
		else if(Player.Instance.PPTL.DGPAward == 0)
		{
			goButton.SetActive(false);
			getButton.SetActive(true);
			gotButtion.SetActive(false);
		}
		else
		{
			goButton.SetActive(false);
			getButton.SetActive(false);
			gotButtion.SetActive(true);
		}
	}

	//获取奖励
	public void GetAward()
	{
		Messages.GuideDownloadAwardMsg sendMsg = new Messages.GuideDownloadAwardMsg();
		NetworkManager.Instance.guideDownloadAwardMsg.SendMessage(sendMsg);
	}

	public void GetAwardReply(Messages.GuideDownloadAwardMsgReply reply)
	{
		if(reply.result == "ok")
		{
			// Marks the reward claimed locally first, so UpdateButtonState switches to the claimed
			// button.
			Player.Instance.PPTL.DGPAward = 1L;
			Player.Instance.UpdateAchieveInfo("guideDownloadAward", 1L, 0);
			UpdateButtonState();

			Messages.TempItemInfos temp = new Messages.TempItemInfos();
			temp = JsonFx.Json.JsonReader.Deserialize<Messages.TempItemInfos>(reply.items);
			if(temp!=null){
				GetAwardPanel.Instance.SetItemInfoToPanel(temp);
				GetAwardPanel.Instance.ShowAwardPanel();
			}

			BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.BoonBegin, BOONACTIVETYPE.BoonEnd);
		}
		else if(reply.result == "notfinish")
		{
			if (NoticePanel.Instance) {
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81132), 0);
			}
			
		}
		else if(reply.result == "haveget")
		{
			if (NoticePanel.Instance) {
				NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81133), 0);
			}
			
		}
		else {
			// Unrecognised results are shown as the raw result string.
			if (NoticePanel.Instance) {
				NoticePanel.Instance.ShowNotice(reply.result, 0);
			}
			
		}
	}

	public void Download()
	{
		isDownload = true;
		isRunInBackGround = true;
		string url = Player.Instance.PPTL.downloadUrl;
		// The link is opened only when it is neither null nor empty; otherwise a notice is shown.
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
		// The pause time is recorded only while a download is pending. On resume, the time away is
		// compared with downloadFinishTime; for example, with a limit of 30 s, 45 s away sends the
		// finish message. isDownload is cleared on resume either way, so a further attempt needs
		// Download again.
		if (isPause) {
			if (isDownload) {
				rateTick = ServersTimeManage.Instance.GetCurServersTime ();
			}

		} else {
			if (isDownload) {
				DateTime dt = ServersTimeManage.Instance.GetCurServersTime ();
				TimeSpan ts = dt - rateTick;

				if (ts.TotalSeconds >= GameConfigManager.gameConfig.downloadFinishTime) {
					Messages.FinishGuideDownloadMsg sendMsg = new Messages.FinishGuideDownloadMsg ();
					NetworkManager.Instance.finishGuideDownloadMsg.SendMessage (sendMsg);
					finish = true;
				}
				isDownload = false;
			}
		}
	}
}
