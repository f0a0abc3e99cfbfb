/*
 * Fills one row of the title list from a TitleAttrData entry: its icon, its texts, an optional
 * remaining-time label, and one of three markers (equipped, owned or get-way). UpdateInfo stores
 * the title id in myId, and the button handlers UseTitle and GoFinish later act on that id. The
 * equipped and owned states are read from the player's save lists on each call, so a row shows the
 * state as of its last UpdateInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TitleInfoPrefab : MonoBehaviour
{
    public UISprite icon;
    public UILabel describe;
    public UILabel reachWay;
    public UILabel timeLabel;

    public GameObject usingSprite;
    public GameObject getWay;
    public GameObject useSprite;
    
    /// <summary>
    /// Title id of the entry last passed to UpdateInfo; UseTitle and GoFinish depend on it being
    /// set first.
    /// </summary>
    private int myId;
    

    public void UpdateInfo(TitleAttrData data)    
    {
        myId = data.id;
        
        // Defaults to the get-way marker, which stays visible when the title is in neither save
        // list below.
        usingSprite.SetActive(false);
        getWay.SetActive(true);
        useSprite.SetActive(false);
        timeLabel.gameObject.SetActive(false);
        IconData d = DataTableManager.Instance.GetIconDataByID(data.titleIcon);

        if (d != null)
        {
            // The icon is set through a coroutine on a shared StaticInstance object, so it may
            // finish after this method returns.
            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(d.atlas, icon, d.name, true, false, false));
            icon.MakePixelPerfect();
        }
        else
        {
            Debug.LogError("missIconID:" + data.titleIcon);
        }
        reachWay.text = DataTableManager.Instance.GetTxtDataByID(data.reachWayID);
        describe.text = DataTableManager.Instance.GetTxtDataByID(data.describeID);

        DateTime now = ServersTimeManage.Instance.GetCurServersTime();

        List<PlayerDateBehavior> dataList = new List<PlayerDateBehavior>();
        List<PlayerDateBehavior> list = new List<PlayerDateBehavior>();

        dataList = Player.Instance.PLAYERSAVEINFO.datebehaviorList;

        // Keeps only dated save entries whose type is "title", then looks for the one matching
        // this row's id.
        for (int i = 0; i < dataList.Count; i++)
        {
            if (dataList[i].type == "title")
            {
                list.Add(dataList[i]);
            }
        }

        bool hasTimeout = false;

        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].id == myId)
            {
                timeLabel.gameObject.SetActive(true);
                long endDate = list[i].enddate;
			    DateTime dt = ServersTimeManage.Instance.GetCurServersTime();
			    // Converts milliseconds since 1970-01-01 to seconds so the value can be subtracted
			    // from enddate.
			    long s = GetDelayMillisecond(dt) / 1000;

			    long diff = endDate - s;
			    if (diff < 0)
			    {
				    timeLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81495),1);
			    }
			    else
			    {	
				    // Integer division drops fractions, and the +1 counts a partial unit as whole:
				    // diff 90000 gives 90000/86400 = 1 day, shown as 2; diff 7200 gives 0 days, so
				    // it shows 7200/3600 + 1 = 3 hours.
				    if (diff / 60 / 60 / 24 > 0)
				    {
					    timeLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81496), diff/60/60/24+1);
				    }
				    else
				    {
					    timeLabel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81495), diff / 60 / 60 +1);
				    }
			    }
                hasTimeout = true;
            }
        }

        if (!hasTimeout)
        {
            timeLabel.gameObject.SetActive(false);
        }

        List<int> listTitle = Player.Instance.PLAYERSAVEINFO.titlelist;

        List<int> listEquipTitle = Player.Instance.PLAYERSAVEINFO.titleEquipList;

        // The equipped list is checked before the owned list, so an equipped title shows the
        // in-use marker and returns early.
        for (int i = 0; i < listEquipTitle.Count; i++)
        {
            if (listEquipTitle[i] == data.id)
            {
                usingSprite.SetActive(true);
                getWay.SetActive(false);
                useSprite.SetActive(false);
                return;
            }
        }

        for (int i = 0; i < listTitle.Count; i++)
        {
            if (listTitle[i] == data.id)
            {
                usingSprite.SetActive(false);
                getWay.SetActive(false);
                useSprite.SetActive(true);
                return;
            }
        }

    }
	
	/// <summary>
	/// Only forwards the request; the row is redrawn when the panel handles the server reply.
	/// </summary>
	public void UseTitle()
	{
        if (TitlePanel.Instance)
        {
            TitlePanel.Instance.useTitle(myId);
        }
	}
    
    /// <summary>
    /// Reads the title record again by myId and opens the get-way panel for its getWayID when that
    /// panel exists.
    /// </summary>
    public void GoFinish()
    {
       TitleAttrData data = DataTableManager.Instance.GetTitleAttrDataID(myId);
       PANELTYPE toType = (PANELTYPE)data.getWayID;
       int getWayID = data.getWayID;
       if(ShowPanel.Inst)
        {
            ShowPanel.Inst  .ShowGetCardWayPanel(getWayID);  
        }

    }

    /// <summary>
    /// Subtracting the 1970 ticks leaves the elapsed time in 100-nanosecond ticks, and dividing by
    /// 10000 gives milliseconds.
    /// </summary>
    long GetDelayMillisecond(DateTime time)
    {
        DateTime d1 = new DateTime(1970, 1, 1, 0, 0, 0);//获取1970年1月1日
        DateTime d2 = new DateTime(time.Ticks - d1.Ticks);//将当前时间间隔1970年1月1日得到时间间隔。
        return d2.Ticks / 10000;//ticks以100纳秒为单位，在此÷10000转化为毫秒
    }
}
