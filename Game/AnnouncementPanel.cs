/*
 * A scrolling ticker that moves one label left each frame; once a message has left the visible
 * range, the next one is taken from four queues, messages held by the player first and
 * table-defined ones second. In arena mode Start also loads the table announcements and sets a
 * higher depth and a wider clip; elsewhere only the player's queues feed it. Single messages are
 * shown once, while circulating ones go to the back after each showing so they repeat in turn.
 */
using System.Collections.Generic;
using UnityEngine;
using Messages;

public class AnnouncementPanel : PanelCommon
{
    private static AnnouncementPanel instance;

    public UILabel label;

    public GameObject panelPos;

    public GameObject panelBK;
    public GameObject panelBK1;

    public UIPanel panel0;
    public UIPanel panel1;

    /// <summary>
    /// beginPos is the label X where each message starts; endPos is the X that its right edge must
    /// pass before the next message starts.
    /// </summary>
    public int beginPos;

    public int endPos;
    /// <summary>
    /// Scroll speed in UI units per second.
    /// </summary>
    public float moveSleep;

    private List<SingleAnnouncement> singleNormalAnnouncementDataList = new List<SingleAnnouncement>();
    private List<string> circulateNormalAnnoumcementDataList = new List<string>();

    public static AnnouncementPanel Instance
    {
        get { return instance; }
    }

    #region unity

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        if(LogicManage.Instance.m_eMode == LOGICMODE.PK)
        {
            foreach(KeyValuePair<int, AnnouncementData> RefAnnouncement in DataTableManager.Instance.GetAnnouncementDataTable())
            {
                AddNormalAnnouncementDataToList(RefAnnouncement.Value.content, RefAnnouncement.Value.type);
            }
            panel0.depth = 1001;
            panel1.depth = 1000;
            // baseClipRegion.z is the clip width; the arena layout widens the visible strip to
            // 930, against 600 elsewhere.
            Vector4 baseCliipRegion = panel0.baseClipRegion;
            baseCliipRegion.z = 930;
            panel0.baseClipRegion = baseCliipRegion;
            panelPos.transform.localPosition = new Vector3(12, -94, 0);
            panelBK1.SetActive(true);
        }
        else
        {
            panel0.depth = 10;
            panel1.depth = 9;
            Vector4 baseCliipRegion = panel0.baseClipRegion;
            baseCliipRegion.z = 600;
            panel0.baseClipRegion = baseCliipRegion;
            panelPos.transform.localPosition = new Vector3(12, -120, 0);
            panelBK1.SetActive(false);
        }
        Show();
    }

    void Update()
    {
        MoveAnnouncment();
    }

    #endregion

    #region override

    public override void Show()
    {
        // Only an active panel starts a message; an inactive one has its label cleared before
        // base.Show runs.
        if (gameObject.activeSelf)
        {
            BeginAnnouncement();
        }
        else
        {
            EndAnnouncment();
        }

        base.Show();
    }

    #endregion

    #region function

    public void AddNormalAnnouncementDataToList(int context, AnnouncementData.AnnouncementType type)
    {
        // Single-type entries are queued to show once and circulating ones rotate; other types
        // are ignored.
        if(type == AnnouncementData.AnnouncementType.Type_single)
        {
            SingleAnnouncement announcementData = new SingleAnnouncement();
            announcementData.level = 0;
            announcementData.data = DataTableManager.Instance.GetTxtDataByID(context);

            singleNormalAnnouncementDataList.Add(announcementData);
        }
        else if(type == AnnouncementData.AnnouncementType.Type_circulate)
        {
            circulateNormalAnnoumcementDataList.Add(DataTableManager.Instance.GetTxtDataByID(context));
        }    
    }

    private void BeginAnnouncement()
    {
        string tempString = null;
        // Order of precedence is player single, player circulating, local single, then local
        // circulating. If all are empty the background is hidden and the old label keeps moving
        // off.
        if (Player.Instance.PPTL.singleAnnouncementDataList.Count > 0)
        {
            tempString = Player.Instance.PPTL.singleAnnouncementDataList[0].data;
            Player.Instance.PPTL.singleAnnouncementDataList.RemoveAt(0);
        }
        else if (Player.Instance.PPTL.circulateAnnoumcementDataList.Count > 0)
        {
            tempString = Player.Instance.PPTL.circulateAnnoumcementDataList[0];
            Player.Instance.PPTL.circulateAnnoumcementDataList.RemoveAt(0);
            Player.Instance.PPTL.circulateAnnoumcementDataList.Add(tempString);
        }
        else if(singleNormalAnnouncementDataList.Count > 0)
        {
            tempString = singleNormalAnnouncementDataList[0].data;
            singleNormalAnnouncementDataList.RemoveAt(0);
        }
        else if(circulateNormalAnnoumcementDataList.Count > 0)
        {
            tempString = circulateNormalAnnoumcementDataList[0];
            circulateNormalAnnoumcementDataList.RemoveAt(0);
            circulateNormalAnnoumcementDataList.Add(tempString);
        }

        if (tempString != null)
        {
            label.text = tempString;
            // Width is estimated as visible characters times font size, with NGUI colour tags
            // stripped; e.g. 20 characters at size 24 give 480.
            label.width = NGUIText.StripSymbols(tempString).Length * label.fontSize;
            label.transform.localPosition = new Vector3(beginPos, label.transform.localPosition.y, label.transform.localPosition.z);

            if(LogicManage.Instance.m_eMode == LOGICMODE.PK)
            {
                panelBK.SetActive(false);
            }
            else
            {
                panelBK.SetActive(true);
            }
        }
        else
        {
            panelBK.SetActive(false);
        }
    }

    void MoveAnnouncment()
    {
        float itemMove = Time.deltaTime * moveSleep;

        label.transform.localPosition = new Vector3(label.transform.localPosition.x - itemMove, label.transform.localPosition.y, label.transform.localPosition.z);

        // A message is done when its right edge passes endPos; with endPos -300 and width 480, the
        // next one starts once X drops below -780.
        if (label.transform.localPosition.x < endPos - label.width)
        {
            BeginAnnouncement();
        }
    }

    private void EndAnnouncment()
    {
        label.text = string.Empty;
    }

    #endregion
}
