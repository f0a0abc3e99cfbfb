/*
 * Shows the list of all titles and sends title-equip requests to the server. Show rebuilds one row
 * per title-table entry, each tagged with a state from JudgeState and sorted before the rows are
 * filled. Rows call useTitle through the static Instance, and the reply registered in Start
 * updates the player's equipped list and rebuilds the rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Messages;

public class TitlePanel : PanelCommon
{
    public UIScrollView infoView;

    public UIGrid infoGrid;

    public GameObject titleInfoPrefab;

    /// <summary>
    /// Row objects kept across rebuilds; rows are reused by index and only added, never removed
    /// here.
    /// </summary>
    List<GameObject> titleInfoPrefabList = new List<GameObject>();

    private List<TitleAttrDataEx> infoList = new List<TitleAttrDataEx>();

    private static TitlePanel instance;

    public static TitlePanel Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        // Sets the static instance before hiding, so rows can reach this panel while it is hidden.
        instance = this;

        Hide();
    }

    // Use this for initialization
    void Start()
    {
        // Registers the reply handler once, when the panel starts; replies arriving before Start
        // are not routed here.
        NetworkManager.Instance.useTitleMsg.OnTRCallBack = UseTitleReply;
    }

    public void UpdateTitleInfoListCell()
    {
        infoList.Clear();
        List<TitleAttrData> titleAttrList = DataTableManager.Instance.titleAttrDataDataList;
        for (int i = 0; i < titleAttrList.Count; i++ )
        {
            // Passes i+1 as the title id, so state lookup assumes the entry at index i has that
            // id.
            infoList.Add(new TitleAttrDataEx(titleAttrList[i], JudgeState(i+1)));
        }
        infoList.Sort();
        for (int i = 0; i < infoList.Count; i++)
        {
            // Existing rows are refilled in place; a new row is instantiated only when the list
            // has grown past them.
            if (i < titleInfoPrefabList.Count)
            {
                titleInfoPrefabList[i].transform.Find("TitlePrefabCell").GetComponent<TitleInfoPrefab>().UpdateInfo(infoList[i]);

            }
            else
            {
                GameObject go = GameObject.Instantiate(titleInfoPrefab) as GameObject;
                titleInfoPrefabList.Add(go);
                infoGrid.AddChild(go.transform);
                go.transform.localScale = Vector3.one;
                go.transform.Find("TitlePrefabCell").GetComponent<TitleInfoPrefab>().UpdateInfo(infoList[i]);

            }
        }
    }

    /// <summary>
    /// Returns 0 for an equipped title, 1 for an owned one and 2 otherwise; equipped is tested
    /// first, so it wins when the id is in both lists.
    /// </summary>
    public int JudgeState(int awardID)
    {
        int reslut = -1;

        if (HaveUseState(awardID) == awardID)
        {
            reslut = 0;
        }
        else if (HaveGetState(awardID) == awardID)
        {
            reslut = 1;
        }
        else
        {
            reslut = 2;
        }

        return reslut;
    }

    public int HaveGetState(int titleID)
    {
        // List.Find returns 0 when no id matches, so the comparison below decides whether the id
        // was found.
        int found = Player.Instance.PLAYERSAVEINFO.titlelist.Find((int id) =>
        {
            return id == titleID;
        });

        if (found == titleID)
        {
            return found;
        }
        return -1;
    }

    public int HaveUseState(int titleID)
    {
        int found = Player.Instance.PLAYERSAVEINFO.titleEquipList.Find((int id) =>
        {
            return id == titleID;
        });

        if (found == titleID)
        {
            return found;
        }
        return -1;

    }



    public void Show()
    {
        
        base.Show();

        // Turns the compose panel's luck effect off while this panel is open; HidePanel turns it
        // back on.
        if (EquipComposePanel.Instance != null)
        {
            EquipComposePanel.Instance.SetLuckEffectState(false);
        }
 
        UpdateTitleInfoListCell();

        // Scrolls back to the start and repositions the grid after rows may have been added.
        infoView.SetDragAmount(0, 0, false);
        
        infoGrid.Reposition();
    }

    public void HidePanel()
    {
        if (EquipComposePanel.Instance != null)
        {
            EquipComposePanel.Instance.SetLuckEffectState(true);
        }
        Hide();
    }

    public void useTitle(int titleID)
    {
        Messages.UseTitleMsg titleMsg = new Messages.UseTitleMsg();
        titleMsg.id = titleID;
        NetworkManager.Instance.useTitleMsg.SendMessage(titleMsg);
    }

   public void UseTitleReply(Messages.UseTitleMsgReply reply)
    {
       if (reply.result == "ok")
       {
           // The battle score is only overwritten by a positive value from the reply.
           if (reply.battlePoint > 0)
           {
               Player.Instance.BATTLESCROE = reply.battlePoint;
           }

           // Title attributes are cleared before the equipped list is replaced and recomputed
           // after it, so the attributes follow the new list.
           Player.Instance.ClearTitleAttr();
           Player.Instance.PLAYERSAVEINFO.titleEquipList = reply.equiptitleIDs;
           Player.Instance.RefreshTitleAttr();
           UpdateTitleInfoListCell();
           if (NewEquipPanel.instance)
           {
               NewEquipPanel.instance.RefreshInfo();
           }
       }


    }

}
