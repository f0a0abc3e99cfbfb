/*
 * Fills one mail row and starts claiming its attachments. UpdateInfo shows the mail's type label,
 * creation date, days left in a 14-day window, content, and up to three attachment icons, and
 * chooses between the claim and delete buttons by whether attachments exist. OpenlEmail checks bag
 * space, tells EmailPanel which mail is being opened and sends the open request. The ShowItemTips
 * handlers show item tips for attachment slots 0 to 2.
 */
using UnityEngine;
using System;

public class EmailCellPrefab : MonoBehaviour {


	/// <summary>
	/// Stays null if UpdateInfo was given null; the click handlers read it without checking.
	/// </summary>
	private Email myInfo;

	public UILabel origin;
	public UILabel time;
	public UILabel remainTime;
	public UILabel info;
	public GameObject[] showItem;
	
	public GameObject getBN;
    public GameObject delBn;
    public UIAtlas atlas;

    public UILabel txtLabel1;
    public UILabel txtLabel2;

    // Use this for initialization
    void Start ()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID (80418);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID (81577);
    }

	public void UpdateInfo(Email emailinfo)
	{
		myInfo = emailinfo;
		if (myInfo == null) {
			return;
		}

		// Known types map to table text; any other type is shown as its raw string.
		if (myInfo.type == "system") {
			origin.text = DataTableManager.Instance.GetTxtDataByID (81137);
		} else if (myInfo.type == "auction") {
			origin.text = DataTableManager.Instance.GetTxtDataByID (81138);
		} else if (myInfo.type == "activity") {
			origin.text = DataTableManager.Instance.GetTxtDataByID (81139);
		}else {
			origin.text = myInfo.type;
		}

        DateTime startTime = new DateTime(1970,1,1);
		// createtime is seconds since 1970-01-01; multiplying by TicksPerSecond (10,000,000) and
		// adding the epoch's ticks gives the DateTime. For example, 86400 becomes 1970-01-02. No
		// time-zone conversion is applied.
		DateTime createTime = new DateTime(myInfo.createtime * TimeSpan.TicksPerSecond + startTime.Ticks );
		
		TimeSpan tempTs = (ServersTimeManage.Instance.GetCurServersTime() - createTime);
		
		// Days counts whole elapsed days, so a mail 3 days and 5 hours old shows 11 days left.
		int tempDay = 14 - tempTs.Days;
        time.text = createTime.ToString("yyyy-MM-dd");

		// Auction mail always shows fixed text; other mail shows nothing once the count reaches
		// zero or below.
		if (myInfo.type == "auction") {
			remainTime.text = DataTableManager.Instance.GetTxtDataByID (81140);
		} else if (tempDay > 0) {
            remainTime.text = tempDay.ToString () + DataTableManager.Instance.GetTxtDataByID (81141);
        } else {
            remainTime.text = string.Empty;
        }

		info.text = myInfo.content;
		int maxItem = 3;
		// Assumes showItem has at least three entries; all slots are hidden first, and only slots
		// with attachments are re-shown below.
		for (int i = 0; i < maxItem; i++) {
			showItem[i].SetActive(false);
		}

		// Each attachment type maps to its own icon, and counts of zero or less are shown as 1.
		for (int i = 0; i < myInfo.accessorys.Length && i < maxItem; i++) {
			showItem[i].SetActive(true);
			if (myInfo.accessorys[i].type == "money")
			{
				ShowItemInfo temp = showItem[i].GetComponent<ShowItemInfo>();
				int Num = myInfo.accessorys[i].num;
                if (Num <= 0)
                    Num = 1;
				temp.Init(CommonItemID.money, Num);
			} else if (myInfo.accessorys[i].type == "jjcpoint") {
				ShowItemInfo temp = showItem[i].GetComponent<ShowItemInfo>();
				int Num = myInfo.accessorys[i].num;
				if (Num <= 0)
					Num = 1;
				temp.Init(CommonItemID.jjcMoney, Num);
			} else if (myInfo.accessorys[i].type == "citysiegepoint") {
				ShowItemInfo temp = showItem[i].GetComponent<ShowItemInfo>();
				int Num = myInfo.accessorys[i].num;
				if (Num <= 0)
					Num = 1;
				temp.Init(CommonItemID.bountyMoney, Num);
			} else if (myInfo.accessorys[i].type == "item") {
				ItemData tempItemData = DataTableManager.Instance.GetItemDataByID(myInfo.accessorys[i].id);
				// If the item id is not in the table, the slot stays active without Init, so it
				// keeps whatever it showed before.
				if (tempItemData != null) {
					ShowItemInfo temp = showItem[i].GetComponent<ShowItemInfo>();
					int Num = myInfo.accessorys[i].num;
		            if (Num <= 0)
		                Num = 1;
					temp.Init(tempItemData.id, Num);
				} 
			} else if (myInfo.accessorys[i].type == "gold") {
				ShowItemInfo temp = showItem[i].GetComponent<ShowItemInfo>();
				int Num = myInfo.accessorys[i].num;
                if (Num <= 0)
                    Num = 1;
				temp.Init(CommonItemID.gold, Num);
			} else if (myInfo.accessorys[i].type == "silvernote") {
				ShowItemInfo temp = showItem[i].GetComponent<ShowItemInfo>();
				int Num = myInfo.accessorys[i].num;
				if (Num <= 0)
					Num = 1;
				temp.Init(CommonItemID.silvernote, Num);
			} else if (myInfo.accessorys[i].type == "bountyMoney") {
				ShowItemInfo temp = showItem[i].GetComponent<ShowItemInfo>();
				int Num = myInfo.accessorys[i].num;
				if (Num <= 0)
					Num = 1;
				temp.Init(CommonItemID.bountyMoney, Num);
			} else if (myInfo.accessorys[i].type == "lkkpoint") {
				ShowItemInfo temp = showItem[i].GetComponent<ShowItemInfo>();
				int Num = myInfo.accessorys[i].num;
				if (Num <= 0)
					Num = 1;
				temp.Init(CommonItemID.lkkitousenPoint, Num);
			} else if (myInfo.accessorys[i].type == "luckydrawpoint") {
				ShowItemInfo temp = showItem[i].GetComponent<ShowItemInfo>();
				int Num = myInfo.accessorys[i].num;
				if (Num <= 0)
					Num = 1;
				temp.Init(CommonItemID.luckydrawPoint, Num);
			} else if (myInfo.accessorys[i].type == "armypoint") {
				ShowItemInfo temp = showItem[i].GetComponent<ShowItemInfo>();
				int Num = myInfo.accessorys[i].num;
				if (Num <= 0)
					Num = 1;
				temp.Init(CommonItemID.armyPoint, Num);
			} else if (myInfo.accessorys[i].type == "kofPoint") {
				ShowItemInfo temp = showItem[i].GetComponent<ShowItemInfo>();
				int Num = myInfo.accessorys[i].num;
				if (Num <= 0)
					Num = 1;
				temp.Init(CommonItemID.kofPoint, Num);
			} else if (myInfo.accessorys[i].type == "title") {
				ShowItemInfo temp = showItem[i].GetComponent<ShowItemInfo>();
				int Num = myInfo.accessorys[i].num;
				if (Num <= 0)
					Num = 1;
				// Title attachments are shown through the title's item id; a missing title leaves
				// the slot un-initialised like an unknown item.
				TitleAttrData tempData = DataTableManager.Instance.GetTitleAttrDataID(myInfo.accessorys[i].id);
				if (tempData != null) {
					temp.Init(tempData.titleItemID, Num);
				} 
			}
		}
		// Mail without attachments offers delete; mail with attachments offers claim.
		if (myInfo.accessorys.Length <= 0) {
			getBN.SetActive(false);
	        delBn.SetActive(true);
	    } else {
			getBN.SetActive(true);
	        delBn.SetActive(false);
	    }
	}

	public void OpenlEmail()
	{
		if (Player.Instance.BagFull()) {
			ShowPanel.Inst.ShowBagFullPanel();
			return;
		}

		//获取奖励消息需要告知该邮件的ID
		EmailPanel.Instance.SetGetEmailID(myInfo.emailid);
		Messages.OpenEmailMsg openMail = new Messages.OpenEmailMsg ();
		openMail.emailid = myInfo.emailid;
		NetworkManager.Instance.openEmail.SendMessage (openMail);
	}

	public void DeleteEmail()
	{
	}

	//道具tips 背景每次点击都会关闭。避免tips类型冲突。
	public void ShowItemTips0(){
		// Only item attachments with an id other than -1 open a tip; other types do nothing.
		if(myInfo.accessorys.Length>0 && myInfo.accessorys[0].type == "item"){ 
			if(myInfo.accessorys[0].id != -1)
			{	
				TipsPanel.Instance.ShowItemTipsAtCurPos(myInfo.accessorys[0].id,false,0,0,0);
			}else{
				return;
			}
		}
	}
	public void ShowItemTips1(){
		if(myInfo.accessorys.Length>1 && myInfo.accessorys[1].type == "item"){  
			if(myInfo.accessorys[1].id != -1)
			{
				TipsPanel.Instance.ShowItemTipsAtCurPos(myInfo.accessorys[1].id,false,0,0,0);
			}else{
				return;
			}
		}
	}
	public void ShowItemTips2(){
		if(myInfo.accessorys.Length>2 && myInfo.accessorys[2].type == "item"){ 
			if(myInfo.accessorys[2].id != -1)
			{
				TipsPanel.Instance.ShowItemTipsAtCurPos(myInfo.accessorys[2].id,false,0,0,0);
			}else{
				return;
			}
		}
	}


	/// <summary>
	/// Hides the shared tips panel opened by the ShowItemTips handlers.
	/// </summary>
	public void HidePanel()
	{
		TipsPanel.Instance.Hide();
	}


}
