/*
 * Shows the player's mailbox as a scrollable grid of reusable cells, and applies rewards when a
 * mail is opened. Start registers the two network reply handlers. Show and every open-mail reply
 * send a list request, and OnEmailListMsgReply rebuilds emailInfoList from the JSON payload and
 * redraws through UpdatePrefabList. OnOpenPanelMsgReply parses the reward list, writes each new
 * value into Player and reports the change to GetAwardPanel. It then removes the mail whose id was
 * stored with SetGetEmailID. emailInfoList and prefabList stay index-aligned, so cell i shows
 * email i and any extra cells are hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using JsonFx.Json;
using System.Text;


public class EmailPanel : PanelCommon {
  public GameObject emailcellPrefab;
  public UIScrollView infoView;
  public UIScrollBar scrollBar;
  public UIGrid infoGrid;
  public GameObject emptyLabel;
  public UILabel emailNum;

  public UILabel txtLabel1;
  public UILabel txtLabel2;

  /// <summary>
  /// Emails in display order, replaced on each successful list reply; Array.Sort uses Email's own
  /// ordering to decide that order.
  /// </summary>
  List<Email> emailInfoList = new List<Email>();
  /// <summary>
  /// Pool of instantiated cell objects, parallel to emailInfoList by index. It only grows in
  /// AddPrefabToGrid and shrinks in DeleteEmail, so surplus cells are hidden rather than destroyed.
  /// </summary>
  List<GameObject> prefabList = new List<GameObject>();

  /// <summary>
  /// Version from the last successful list reply; 0 means none has been received yet.
  /// </summary>
  int emailVersion = 0;


  /// <summary>
  /// Id of the mail being opened, set through SetGetEmailID and consumed and cleared once the open
  /// reply arrives.
  /// </summary>
  private string getEmailId = null;

  public EmailPanel()
  {

  }

  private static EmailPanel instance;
  public static EmailPanel Instance {
    get {
      return instance;
    }
  }

  /// <summary>
  /// Registers the singleton and starts hidden; Instance stays null until this Awake has run.
  /// </summary>
  void Awake()
  {
    instance = this;
    Hide();
  }
	
	void Start () {
    // Assigning these callbacks replaces any handler previously set on the same network entries.
    NetworkManager.Instance.emailList.OnTRCallBack = OnEmailListMsgReply;
    NetworkManager.Instance.openEmail.OnTRCallBack = OnOpenPanelMsgReply;
    txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80600);
    txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80599);
  }

  public void SendRefreshMessage()
  {
    Messages.RequestEmailListMsg msg = new Messages.RequestEmailListMsg();
    // Before any reply the request carries -1; after a reply with version 7 it carries 7.
    if (emailVersion != 0)
    {
      msg.version = emailVersion;
    }
    else
    {
      msg.version = -1;
    }

    NetworkManager.Instance.emailList.SendMessage(msg);
  }

  public override void Show()
  {
    SendRefreshMessage();
    if (MainMenuPanel.Instance != null)
    {
      MainMenuPanel.Instance.panelType = PANELTYPE.EMAILPANEL;
    }

    base.Show();

  }


  private void UpdatePrefabList()
  {
    StringBuilder builder = new StringBuilder();
    // Count is shown against a fixed 50, e.g. 12 mails gives "12/50".
    builder.AppendFormat("{0}/50", emailInfoList.Count);
    emailNum.text = builder.ToString();

    // Every cell is hidden first and only the needed ones are reactivated. With 5 cells and 3
    // emails, cells 0 to 2 are refilled and cells 3 and 4 stay hidden.
    for (int i = 0; i < prefabList.Count; i++)
    {
      prefabList[i].SetActive(false);
    }

    for (int i = 0; i < emailInfoList.Count; i++)
    {
      if (i < prefabList.Count)
      {
        prefabList[i].SetActive(true);
        // The cell component sits on a child named "EmailCell", not on the pooled root object.
        EmailCellPrefab cell = prefabList[i].transform.FindChild("EmailCell").GetComponent<EmailCellPrefab>();
        if (null != cell)
          cell.UpdateInfo(emailInfoList[i]);
      }
      else
      {
        // When there are more emails than cells, a new cell is appended, which keeps index i of
        // both lists aligned.
        AddPrefabToGrid(emailInfoList[i]);
      }
    }

    if (emailInfoList.Count > 0)
    {
      emptyLabel.SetActive(false);
    }
    else
    {
      emptyLabel.SetActive(true);
    }

    // The grid is laid out again and the scroll view reset after the set of active cells changes.
    infoGrid.Reposition();
    infoView.ResetPosition();
  }

  void AddPrefabToGrid(Email info)
  {
    if (info == null)
      return;

    // Instantiates a cell, fills it, adds it to the pool and parents it under the grid; a null
    // email adds nothing.
    GameObject obj = (GameObject)GameObject.Instantiate(emailcellPrefab);
    if (obj != null)
    {
      EmailCellPrefab cell = obj.transform.FindChild("EmailCell").GetComponent<EmailCellPrefab>();
      cell.UpdateInfo(info);
      prefabList.Add(obj);
      infoGrid.AddChild(obj.transform);
      // Scale is set after parenting so the cell keeps unit scale under the grid.
      obj.transform.localScale = Vector3.one;
    }
  }

  public void SetGetEmailID(string id)
  {
    getEmailId = id;
  }

  /// <summary>
  /// On "ok" the list is replaced by the sorted payload and the version is stored. On "noinfo" the
  /// list is cleared, and any other result leaves it unchanged. The view is redrawn in every case.
  /// </summary>
  public void OnEmailListMsgReply(Messages.RequestEmailListMsgReply reply)
  {
    if (reply.result == "ok")
    {
      TempEmail tempEmail = new TempEmail();
      tempEmail = JsonReader.Deserialize<TempEmail>(reply.emails);
      emailVersion = reply.version;
      Array.Sort(tempEmail.emails);
      emailInfoList.Clear();

      for (int i = 0; i < tempEmail.emails.Length; i++)
      {
        emailInfoList.Add(tempEmail.emails[i]);
      }
    }
    else if (reply.result == "noinfo")
    {
      emailInfoList.Clear();
    }

    UpdatePrefabList();
  }

  /// <summary>
  /// On "notfound" or "surpassBagHaveItem" a notice is shown, on "ok" rewards are applied, and
  /// "oknotitem" does nothing extra. Every result then runs the shared tail: remove the pending
  /// mail locally, clear the new-mail flag if empty, and request a fresh list.
  /// </summary>
  public void OnOpenPanelMsgReply(Messages.OpenEmailMsgReply reply)
  {
    if (reply.result == "notfound")
    {
      NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81142), NoticePanel.NoticeButton.OK);
    }
    else if (reply.result == "oknotitem")
    {

    }
    else if (reply.result == "ok")
    {
      TempOpenEmailGetItem reward = new TempOpenEmailGetItem();
      reward =  JsonReader.Deserialize<TempOpenEmailGetItem>(reply.getitems);

      // For the currency types the value is the new total, not an increment. With 300 money and a
      // value of 500, money becomes 500 and the panel shows 200.
      for (int i = 0; i < reward.getitems.Length; i++)
      {
        if( reward.getitems[i] != null )
        {
          if (reward.getitems[i].type == "money")
          {
            int value =  int.Parse(reward.getitems[i].value);
            int lastMoney = Player.Instance.MONEY;
            Player.Instance.SetMoney(value);
            // Money is reported with item id -1, while the other currencies use CommonItemID
            // entries.
            GetAwardPanel.Instance.SetItemToPanel(-1, value - lastMoney, false, false, false, false, false);
          }
          else if (reward.getitems[i].type == "jjcpoint")
          {
            int value =  int.Parse(reward.getitems[i].value);
            int lastMoney = Player.Instance.JjcPoint;
            Player.Instance.JjcPoint = value;
            GetAwardPanel.Instance.SetItemToPanel(CommonItemID.jjcPoint, value - lastMoney, false, false, false, false, false);
          }
          else if (reward.getitems[i].type == "item")
          {
            Messages.TempItemInfos items = new Messages.TempItemInfos();
            // An "item" value is itself JSON holding a list of items. The amount shown for each is
            // the inventory count after AddItem minus the count before.
            items = JsonReader.Deserialize<Messages.TempItemInfos>(reward.getitems[i].value);
            foreach (ItemSaveInfo info in items.items )
            {
              int lastMoney = Player.Instance.GetItemNumByExcelID(info.id);
              Player.Instance.AddItem(info);
              int nowMoney = Player.Instance.GetItemNumByExcelID(info.id);
              GetAwardPanel.Instance.SetItemToPanel(info.id, (nowMoney - lastMoney), false, false, false, false, false);

            }
          }
          else if (reward.getitems[i].type == "citysiegepoint")
          {
            int value =  int.Parse(reward.getitems[i].value);
            int lastMoney = Player.Instance.CITYSIEGGEMONEY;
            Player.Instance.CITYSIEGGEMONEY = value;
            GetAwardPanel.Instance.SetItemToPanel(CommonItemID.CitySiegePoint, value - lastMoney, false, false, false, false, false);
          }
          else if (reward.getitems[i].type == "gold")
          {
            int value =  int.Parse(reward.getitems[i].value);
            int lastMoney = Player.Instance.GOLD;
            Player.Instance.SetGold(value);
            GetAwardPanel.Instance.SetItemToPanel(CommonItemID.Gold, value - lastMoney, false, false, false, false, false);
          }
          else if (reward.getitems[i].type == "silvernote")
          {
            int value = int.Parse(reward.getitems[i].value);
            int lastMoney = Player.Instance.SILVER;
            Player.Instance.SetSilver(value);
            GetAwardPanel.Instance.SetItemToPanel(CommonItemID.Silver, value - lastMoney, false, false, false, false, false);
          }
          else if (reward.getitems[i].type == "bountyMoney")
          {
            int value = int.Parse(reward.getitems[i].value);
            int lastMoney = Player.Instance.BountyMoney;
            Player.Instance.SetBountyMoney(value);
            GetAwardPanel.Instance.SetItemToPanel(CommonItemID.BountyMoney, value - lastMoney, false, false, false, false, false);
          }
          else if (reward.getitems[i].type == "lkkpoint")
          {
            int value = int.Parse(reward.getitems[i].value);
            int lastMoney = Player.Instance.LkkitousenPoint;
            Player.Instance.LkkitousenPoint = value;
            GetAwardPanel.Instance.SetItemToPanel(CommonItemID.Lkkitousen, value - lastMoney, false, false, false, false, false);
          }
          else if (reward.getitems[i].type == "luckydrawpoint")
          {
            int value = int.Parse(reward.getitems[i].value);
            int lastMoney = Player.Instance.LuckyDrawPoint;
            Player.Instance.LuckyDrawPoint = value;
            GetAwardPanel.Instance.SetItemToPanel(CommonItemID.LuckyDrawPoint, value - lastMoney, false, false, false, false, false);
          }
          else if (reward.getitems[i].type == "armypoint")
          {
            int value = int.Parse(reward.getitems[i].value);
            int lastMoney = Player.Instance.ArmyPoint;
            Player.Instance.ArmyPoint = value;
            GetAwardPanel.Instance.SetItemToPanel(CommonItemID.ArmyPoint, value - lastMoney, false, false, false, false, false);
          }
          else if(reward.getitems[i].type == "kofPoint")
          {
            int value = int.Parse( reward.getitems[i].value );
            int lastMoney = Player.Instance.KofPoint;
            Player.Instance.KofPoint = value;
            GetAwardPanel.Instance.SetItemToPanel( CommonItemID.kofPoint,value - lastMoney , false, false, false, false, false);
          }
          else if (reward.getitems[i].type == "title")
          {
            // A title adds its id to the player's title list and shows that title's item with a
            // count of 1, but only if table data exists for it.
            int value =  int.Parse(reward.getitems[i].value);
            Player.Instance.PLAYERSAVEINFO.titlelist.Add(value);
            TitleAttrData data= DataTableManager.Instance.GetTitleAttrDataID(value);
            if( data != null )
				{
              GetAwardPanel.Instance.SetItemToPanel(data.titleItemID, 1, false, false, false, false, false);
				}
          }
        }
      }

      // The award panel is shown once, after all entries have been queued.
      GetAwardPanel.Instance.ShowAwardPanel();
    }
    else if (reply.result == "surpassBagHaveItem")
    {
      if (NoticePanel.Instance != null)
        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905));
    }

    // The pending mail is removed locally whatever the result was, including "notfound".
    if (getEmailId != null)
    {
      DeleteEmail(getEmailId);
      getEmailId = null;
    }

    // This check comes after the local removal, so opening the last mail clears the new-mail flag.
    if(emailInfoList.Count == 0)
    {
      Player.Instance.PLAYERSAVEINFO.haveNewEmail = false;
    }

    // Re-requesting the list resyncs with the server after the local change.
    SendRefreshMessage();
  }

  /// <summary>
  /// Removes a mail and its cell at the same index so both lists stay aligned. The scan keeps the
  /// last matching id. An unknown id removes nothing, but the view is still redrawn.
  /// </summary>
  public void DeleteEmail(string id)
  {
    int index = 0;
    bool has = false;
    for (int i = 0; i < emailInfoList.Count; i++)
    {
      if( id == emailInfoList[i].emailid)
      {
        has = true;
        index = i;
      }
    }

    if(has)
    {
      emailInfoList.Remove(emailInfoList[index]);
      GameObject.DestroyImmediate(prefabList[index]);
      prefabList.Remove(prefabList[index]);
    }

    UpdatePrefabList();
  }

  /// <summary>
  /// Counts emails held locally, which reflects the last list reply minus local deletions.
  /// </summary>
  public int GetEmailNum()
  {
    return emailInfoList.Count;
  }

  
}
