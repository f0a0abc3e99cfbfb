/*
 * Builds one chat message cell. It picks a system, own or other-player panel, lays the message
 * text and emoticons into it, and sizes the cell from the rows produced. An UpdateTalkInfo
 * overload chooses the panel, then calls AnalyseString. AnalyseString uses ChangeCharToEmot to
 * split the text into plain segments and five-character emoticon tokens, then flows them into
 * pooled label and sprite clones, wrapping by measured label width and stopping after three rows.
 * The row counters textLineNum and emotLineNum are written by AnalyseString and read straight
 * afterwards by UpdateTalkInfo for the cell height. System text first goes through Analysis, which
 * expands dollar-delimited placeholders into bracketed hex color markup, and the layout keeps
 * those colors intact across wrapped rows.
 */
using UnityEngine;
using System.Collections.Generic;
using Messages;
using System;

public class ChatCellPrefab : MonoBehaviour
{
    /// <summary>
    /// 文本总行数
    /// </summary>
    private int textLineNum;

    /// <summary>
    /// 表情行数
    /// </summary>
    private int emotLineNum;

    /// <summary>
    /// 当前行显示的表情数量
    /// </summary>
    private int showEmotNum;

    /// <summary>
    /// Stored by the BroadcaseInfo overload even when it is null, and read by ShowBnList. The
    /// FriendTalkInfo overload leaves it untouched.
    /// </summary>
    private BroadcaseInfo myTalkData;

    /// <summary>
    /// 解析信息列表
    /// </summary>
    private List<string> strList = new List<string>();

    /// <summary>
    /// Each panel has a label template and an emoticon template. These are never laid out
    /// themselves, but are cloned under the same parent when the matching pool runs short.
    /// </summary>
    public GameObject systemTalk;
    public GameObject systemLabel;
    public GameObject systemEmot;
    public UISprite systemInfoBk;
    /// <summary>
    /// Pool of cloned system emoticon sprites. Clones are kept between calls, hidden at the start
    /// of each layout, and reused in index order before any new clone is made.
    /// </summary>
    private List<GameObject> systemEmotList = new List<GameObject>();

    public GameObject otherTalk;
    public UISprite otherIcon;
    public UISprite otherVipBg;
    public UILabel otherName;
    public GameObject otherInfo;
    public GameObject otherEmot;
    public UISprite otherInfoBk;

    public GameObject myTalk;
    public UISprite myIcon;
    public UISprite myVipBg;
    public UILabel myName;
    public GameObject myInfo;
    public GameObject myEmot;
    public UISprite myInfoBk;

    /// <summary>
    /// 表情集合
    /// </summary>
    private List<GameObject> myEmotList = new List<GameObject>();
    private List<GameObject> otherEmotList = new List<GameObject>();

    /// <summary>
    /// 表情名集合
    /// </summary>
    private List<string> emotNameList = new List<string>();

    /// <summary>
    /// 表情sprite名的前缀
    /// </summary>
    private string emotSpriteName = "Main_BiaoQing_";

    /// <summary>
    /// 系统消息行集合
    /// </summary>
    private List<GameObject> systemLabelList = new List<GameObject>();
    /// <summary>
    /// 自己行集合
    /// </summary>
    private List<GameObject> myLabelList = new List<GameObject>();
    /// <summary>
    /// 他人行集合
    /// </summary>
    private List<GameObject> otherLabelList = new List<GameObject>();

    static Dictionary<string, int> aed;

    /// <summary>
    /// Lays out a broadcast message. Type 1 uses the system panel; any other type uses the own
    /// panel when the sender id matches the local player, and the other panel otherwise. Afterwards
    /// it sets this object's UISprite height from the row counters.
    /// </summary>
    public void UpdateTalkInfo(BroadcaseInfo talkData)
    {
        // myTalkData is assigned before the null check, so a null message also clears what
        // ShowBnList will use. The early return leaves the panels and the height as they were.
        textLineNum = 0;
        myTalkData = talkData;
        if (talkData == null)
        {
            return;
        }
        if (talkData.type == 1)
        {
            myTalk.SetActive(false);
            systemTalk.SetActive(true);
            otherTalk.SetActive(false);

            // 435 is the wrap width for broadcast text, and direction 2 selects the system branch.
            AnalyseString(myTalkData.info, 435, 2);
            // System cells have no name line, so they add 20 instead of 70. For example, one text
            // row gives 20 + 24 = 44, and one emoticon row gives 20 + 62 = 82.
            gameObject.GetComponent<UISprite>().height = 20 + textLineNum * 24 + emotLineNum * 62;
        }
        else
        {
            // Own and other messages are told apart only by comparing the sender id with the local
            // player's MongodbID.
            if (myTalkData.sendid == Player.Instance.MongodbID)
            {
                myTalk.SetActive(true);
                systemTalk.SetActive(false);
                otherTalk.SetActive(false);

                myName.text = myTalkData.sendname;
                AnalyseString(myTalkData.info, 435, 1);
                int vipLevel = Player.Instance.VipLevel;
                // The own panel takes its VIP level from the local player, not from the message.
                Player.Instance.VipIcon(vipLevel, myVipBg);
            }
            else
            {
                myTalk.SetActive(false);
                systemTalk.SetActive(false);
                otherTalk.SetActive(true);

                otherName.text = myTalkData.sendname;
                AnalyseString(myTalkData.info, 435, -1);
                int vipLevel = talkData.viplevel;
                Player.Instance.VipIcon(vipLevel, otherVipBg);

                // The profession icon is only set when pro is non-empty and not a single space.
                // pro must then be a decimal integer, because int.Parse throws on anything else.
                if (talkData.pro != string.Empty && talkData.pro != null && talkData.pro != " ")
                {
                    Debug.Log("ChatCellPrefab.UpdateTalkInfo.talkData.pro:"+ talkData.pro);
                    ENUM_PROFESSION type2 = (ENUM_PROFESSION)int.Parse(talkData.pro);
                    otherIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(talkData.fashion_id, type2);
                }
                
            }

            // For example, one text row gives 70 + 24 = 94, and two text rows plus one emoticon
            // row give 70 + 48 + 62 = 180.
            gameObject.GetComponent<UISprite>().height = 70 + textLineNum * 24 + emotLineNum * 62;
        }
    }

    /// <summary>
    /// Friend-chat variant. It wraps at 280 and compares userID instead of a sender id. The other
    /// player's VIP level comes from the parameter. It never touches systemTalk.
    /// </summary>
    public void UpdateTalkInfo(FriendTalkInfo talkInfo, int vipLevel)
    {
        textLineNum = 0;
        if (talkInfo == null)
        {
            return;
        }
        // Own and other messages are told apart by comparing userID with the local player's
        // userID.
        if (talkInfo.userID == Player.Instance.userID)
        {
            myTalk.SetActive(true);
            otherTalk.SetActive(false);

            myName.text = talkInfo.talkName;
            AnalyseString(talkInfo.talkInfo, 280, 1);
            int vipLevel1 = Player.Instance.VipLevel;
            Player.Instance.VipIcon(vipLevel1, myVipBg);
        }
        else
        {
            myTalk.SetActive(false);
            otherTalk.SetActive(true);

            otherName.text = talkInfo.talkName;
            AnalyseString(talkInfo.talkInfo, 280, -1);
            int vipLevel1 = vipLevel;
            Player.Instance.VipIcon(vipLevel1, otherVipBg);
            if (talkInfo.pro != string.Empty && talkInfo.pro != null && talkInfo.pro != " ")
            {
                // As above, pro must parse as an integer whenever it is non-empty and not " ".
                ENUM_PROFESSION type = (ENUM_PROFESSION)int.Parse(talkInfo.pro);
                otherIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(talkInfo.fashion_id, type);
            }
        }
        // The height uses the same formula as the non-system broadcast cells: 70 + 24 per text row
        // + 62 per emoticon row.
        gameObject.GetComponent<UISprite>().height = 70 + textLineNum * 24 + emotLineNum * 62;
    }
    private void OtherAndSystem(List<GameObject> labelList,List<GameObject> emotList, int wide, UISprite infoBk)
    {


        
    }

    /// <summary>
    /// Positions the pooled clones for one message and leaves the row counts in textLineNum and
    /// emotLineNum. dir selects the panel: -1 other, 2 system, 1 own. wide is the usable row width
    /// in local units. Any other dir value only resets the counters and splits the text.
    /// </summary>
    private void AnalyseString(string info, int wide, int dir)
    {
        // Both counters are zeroed here, so a null info returns with zero rows. The caller then
        // gets its base height of 20 or 70.
        textLineNum = 0;
        emotLineNum = 0;
        if (info == null)
            return;
        ChangeCharToEmot(info);// 将文本分离出来
        // True once the current row holds an emoticon. It is reset only when text wraps to a new
        // row. It decides both the row kind counted at a wrap and the vertical step that follows.
        bool isEmot = false;
        string str1 = string.Empty;
        string str = string.Empty;
        //对方
        if (dir == -1)
        {

            // Hides and empties every pooled clone so that items left from a longer previous
            // message do not show.
            for (int i = 0; i < otherLabelList.Count; i++)
            {
                otherLabelList[i].SetActive(false);
                otherLabelList[i].GetComponent<UILabel>().text = string.Empty;


            }
            for (int i = 0; i < otherEmotList.Count; i++)
            {
                otherEmotList[i].SetActive(false);


            }
            // Rows are filled left to right from x = 70, so the right limit is 70 + wide. y = -22
            // is the first row's label line.
            int x = 70;
            int y = -22;
            // j indexes the label pool and starts at -1 because it is pre-incremented. emotClass
            // counts emoticons placed so far and indexes both the sprite pool and emotNameList.
            int j = -1;
            int emotClass = 0;
            // Holds the items already placed on the current row, so they can be moved down when
            // the first emoticon joins a text row. It is cleared at every wrap.
            List<GameObject> getlist = new List<GameObject>();
            for (int i = 0; i < strList.Count; i++)
            {
                // 如果是表情
                if (IsEmot(strList[i]))
                {
                    // Wraps when a 62-wide emoticon would pass the right limit. With wide 435 this
                    // happens once x exceeds 443.
                    if (x + 62 - 70 > wide)
                    {
                        // Only two finished rows are allowed before stopping, so with the final
                        // row counted after the loop there are at most three rows. Anything after
                        // that is dropped.
                        if (emotLineNum + textLineNum >= 2)
                        {
                            break;
                        }
                        getlist.Clear();
                        x = 70;
                        // The step depends on the kind of row being closed. Closing an emoticon
                        // row moves down 62; closing a text row moves down 43, because the new row
                        // starts with an emoticon that is later offset by 12.
                        if (isEmot)
                        {
                            emotLineNum++;
                            y -= 31 + 31;
                        }
                        else
                        {
                            textLineNum++;
                            y -= 31 + 12;
                        }
                    }

                    GameObject go = null;
                    // Reuses the pooled sprite at emotClass when one exists; otherwise it clones
                    // the template under the same parent with unit scale and adds the clone to the
                    // pool.
                    if (emotClass >= otherEmotList.Count)
                    {
                        go = Instantiate(otherEmot) as GameObject;
                        go.SetActive(true);
                        go.transform.parent = otherEmot.transform.parent;
                        go.transform.localScale = Vector3.one;
                        otherEmotList.Add(go);
                    }
                    else
                    {
                        go = otherEmotList[emotClass];
                        go.SetActive(true);
                    }
                    UISprite updateSprite = go.GetComponent<UISprite>();
                    // emotClass matches the order of tokens in strList, so this picks the name
                    // ChangeCharToEmot recorded for this token.
                    updateSprite.spriteName = emotNameList[emotClass];
                    emotClass++;
                    // The sprite sits 12 below the row's label line.
                    go.transform.localPosition = new Vector3(x, y - 12, 0);
                    getlist.Add(go);
                    x += 62;
                    // When the first emoticon joins a text row, the row's line moves down by 19
                    // (+12 - 31) and the earlier items are moved onto it. For example, with y =
                    // -22, the labels move to -41 and the sprite to -53.
                    if (!isEmot)
                    {
                        y += 12;
                        y -= 31;
                        for (int e = 0; e < getlist.Count - 1; e++)
                        {
                            getlist[e].transform.localPosition = new Vector3(getlist[e].transform.localPosition.x, y);
                        }
                        go.transform.localPosition = new Vector3(go.transform.localPosition.x, y - 12);

                    }
                    isEmot = true;

                }
                else// 如果是文本
                {
                    // Every text segment takes a fresh label slot, even when it continues the
                    // current row.
                    j++;
                    UILabel label;
                    GameObject messType;
                    
                    if (j < otherLabelList.Count)
                    {

                        otherLabelList[j].SetActive(true);
                        messType = otherLabelList[j];
                    }
                    else
                    {
                        messType = Instantiate(otherInfo) as GameObject;
                        messType.SetActive(true);
                        messType.transform.parent = otherInfo.transform.parent;
                        messType.transform.localScale = Vector3.one;
                        otherLabelList.Add(messType);
                    }
                    label = messType.GetComponent<UILabel>();

                    // Empty segments get a hidden label parked at the origin, but they still use
                    // up a pool slot.
                    if (strList[i] != string.Empty)
                    {
                        str1 = string.Empty;
                        str = string.Empty;
                        // Characters are added one at a time and the label is re-measured after
                        // each, so the wrap point is found by rendered width rather than by
                        // character count.
                        for (int n = 0; n < strList[i].Length; n++)
                        {
                            str1 = string.Format("{0}{1}", str1, strList[i][n]);
                            label.text = str1;

                            // The space left is wide - x + 70, the distance from x to the right
                            // limit. For example, with wide 435 and x = 270 it is 235.
                            if (label.width > wide - x + 70)
                            {
                                // On a third-row overflow only this segment's character loop
                                // stops. The label keeps the over-long text and later items stop
                                // at their own wrap checks.
                                if (emotLineNum + textLineNum >= 2)
                                {
                                    break;
                                }
                                getlist.Clear();
                                j++;
                                // The finished row keeps only the text that fitted, which str
                                // holds because it lags str1 by the overflowing character.
                                label.text = str;
                                messType.transform.localPosition = new Vector3(x, y, 0);
                                // Text wrapping out of an emoticon row steps 43, and text wrapping
                                // out of a text row steps 24.
                                if (isEmot)
                                {
                                    emotLineNum++;
                                    y -= 31 + 12;
                                }
                                else
                                {
                                    textLineNum++;
                                    y -= 24;
                                }
                                x = 70;
                                if (n < strList[i].Length)
                                {
                                    if (j < otherLabelList.Count)
                                    {
                                        messType = otherLabelList[j];
                                        messType.SetActive(true);
                                    }
                                    else
                                    {
                                        messType = Instantiate(otherInfo) as GameObject;
                                        messType.SetActive(true);
                                        messType.transform.parent = otherInfo.transform.parent;
                                        messType.transform.localScale = Vector3.one;
                                        otherLabelList.Add(messType);
                                    }


                                    label = messType.GetComponent<UILabel>();
                                    str = string.Empty;
                                    // The overflowing character starts the next label. If it is
                                    // also the last character, it is written at once, since no
                                    // further iteration will write it.
                                    str += strList[i][n];
                                    if (n == strList[i].Length - 1)
                                    {
                                        label.text = str;
                                    }

                                }
                                // The new row starts with text, so it counts as a text row unless
                                // an emoticon joins it later.
                                isEmot = false;
                            }
                            else
                            {
                                str += strList[i][n];
                                label.text = str;
                            }

                            // Resets the measuring string to the accepted text, so the next pass
                            // measures the row's current text plus one character.
                            str1 = string.Format("{0}", str);


                        }
                        // Places the segment's last label at the current x and advances x by its
                        // rendered width. That width feeds both later wrap checks and the bubble
                        // width.
                        if (label.text != string.Empty)
                        {
                            messType.transform.localPosition = new Vector3(x, y, 0);
                            x += label.width;
                            getlist.Add(messType);
                        }

                    }
                    else
                    {
                        messType.transform.localPosition = Vector3.zero;
                        messType.SetActive(false);

                    }

                }

            }
            // The row still open when the loop ends is counted here, by its kind.
            if (isEmot)
            {
                emotLineNum++;

            }
            else
            {
                textLineNum++;
            }
            // A single row shrinks the bubble to its content plus 36 padding; for example, x
            // ending at 270 gives 270 - 70 + 36 = 236. More rows use the full width, 435 + 36 =
            // 471.
            if (emotLineNum + textLineNum <= 1)
            {
                otherInfoBk.width = x - 70 + 36;
            }
            else
            {
                otherInfoBk.width = wide + 36;
            }
            // For example, one text row and one emoticon row give 24 + 62 + 36 = 122.
            otherInfoBk.height = 24 * textLineNum + 31 * 2 * emotLineNum + 36;
        }
        else if (dir == 2)// 系统
        {
            // Same hiding and emptying as the other panel, applied to the system pools.
            for (int i = 0; i < systemLabelList.Count; i++)
            {
                systemLabelList[i].SetActive(false);
                systemLabelList[i].GetComponent<UILabel>().text = string.Empty;
            }
            for (int i = 0; i < systemEmotList.Count; i++)
            {
                systemEmotList[i].SetActive(false);
            }
            // System rows start at x = 55 and y = 34. An emoticon wrap below resets x to 70, while
            // a text wrap resets it to 55.
            int x = 55;
            int y = 34;
            int j = -1;
            int emotClass = 0;
            List<GameObject> getlist = new List<GameObject>();
            for (int i = 0; i < strList.Count; i++)
            {
                // 如果是表情
                if (IsEmot(strList[i]))
                {
                    // Uses the same emoticon wrap test and three-row cap as the other-panel
                    // branch.
                    if (x + 62 - 70 > wide)
                    {
                        if (emotLineNum + textLineNum >= 2)
                        {
                            break;
                        }
                        getlist.Clear();
                        x = 70;
                        if (isEmot)
                        {
                            emotLineNum++;
                            y -= 31 + 31;
                        }
                        else
                        {
                            textLineNum++;
                            y -= 31 + 12;
                        }
                    }

                    GameObject go = null;
                    if (emotClass >= systemEmotList.Count)
                    {
                        go = Instantiate(systemEmot) as GameObject;
                        go.SetActive(true);
                        go.transform.parent = systemEmot.transform.parent;
                        go.transform.localScale = Vector3.one;
                        systemEmotList.Add(go);
                    }
                    else
                    {
                        go = systemEmotList[emotClass];
                        go.SetActive(true);
                    }
                    UISprite updateSprite = go.GetComponent<UISprite>();
                    updateSprite.spriteName = emotNameList[emotClass];
                    emotClass++;
                    go.transform.localPosition = new Vector3(x, y - 12, 0);
                    getlist.Add(go);
                    x += 62;
                    if (!isEmot)
                    {
                        y += 12;
                        y -= 31;
                        for (int e = 0; e < getlist.Count - 1; e++)
                        {
                            getlist[e].transform.localPosition = new Vector3(getlist[e].transform.localPosition.x, y);
                        }
                        go.transform.localPosition = new Vector3(go.transform.localPosition.x, y - 12);

                    }
                    isEmot = true;


                }
                else// 如果是文本
                {
                    j++;
                    UILabel label;
                    GameObject messType;

                    if (j < systemLabelList.Count)
                    {

                        systemLabelList[j].SetActive(true);
                        messType = systemLabelList[j];
                    }
                    else
                    {
                        messType = Instantiate(systemLabel) as GameObject;
                        messType.SetActive(true);
                        messType.transform.parent = systemLabel.transform.parent;
                        messType.transform.localScale = Vector3.one;
                        systemLabelList.Add(messType);
                    }
                    label = messType.GetComponent<UILabel>();

                    // System text may contain color markup. The loop below measures only the
                    // visible characters and rebuilds the markup for each row it fills.
                    if (strList[i] != string.Empty)
                    {
                        str1 = string.Empty;
                        str = string.Empty;
                        // colorString1 holds the opening tags. colorIndex1 and colorIndex2 hold
                        // each run's start and end as positions in the row's visible text str.
                        // inColor is true while a run is open. The two counts record how many
                        // 8-character opening tags and 3-character closing tags have been skipped
                        // so far.
                        string whiteColor = "[FFFFFF]";
                        List<string> colorString1 = new List<string>();
                        string colorEnd = "[-]";
                        bool inColor = false;
                        List<int> colorIndex1 = new List<int>();
                        List<int> colorIndex2 = new List<int>();
                        int color1Count = 0;//1的count
                        int color2Count = 0;//2的count

                        // Expands placeholders into color markup first, so the scan below sees
                        // plain text plus bracketed tags only.
                        strList[i] = Analysis(strList[i]);
                        int count = 0;
                        for (int n = 0; n < strList[i].Length; n++)
                        {
                            // Converts the raw index into a position in the visible text by
                            // subtracting the skipped tags and the previous row's length. For
                            // example, in "ab[FF0000]cd[-]e" the opening tag at n = 2 records
                            // start 2.
                            if(IsColor1(strList[i],n))
                            {

                                colorIndex1.Add(n - color1Count * 8 - color2Count * 3 - count);
                                colorString1.Add(strList[i].Substring(n, 8));
                                // Skips the 8-character opening tag, so n now points at the first
                                // colored character.
                                n += 8;
                                inColor = true;
                                color1Count++;
                                // Handles a closing tag that follows straight after an opening
                                // tag, which gives an empty run.
                                if (IsColor2(strList[i],n))
                                {
                                    colorIndex2.Add(n - color1Count * 8 - color2Count * 3 - count);
                                    n += 3;
                                    inColor = false;
                                    color2Count++;
                                }
                            }
                            else if (IsColor2(strList[i],n))
                            {
                                
                                // In "ab[FF0000]cd[-]e" the closing tag at n = 12 records end 12 -
                                // 8 = 4. Visible "cd" then spans 2..4.
                                colorIndex2.Add(n - color1Count * 8 - color2Count * 3 - count);
                                n += 3;
                                inColor = false;
                                color2Count++;
                            }
                            // Markup at the very end leaves nothing visible to add.
                            if (n >= strList[i].Length)
                            {
                                continue;
                            }
                            // str1 collects visible characters only, so the measured width
                            // excludes markup.
                            str1 = string.Format("{0}{1}", str1, strList[i][n]);
                            label.text = str1;

                            // The space left is wide - x + 85, which at x = 55 is wide + 30.
                            if (label.width > wide - x + 85)
                            {
                                if (emotLineNum + textLineNum >= 2)
                                {
                                    break;
                                }
                                getlist.Clear();
                                j++;
                                // On a wrap, the finished row's label is rebuilt with its colors
                                // when at least one run start and one run end were recorded.
                                // Otherwise it gets plain white.
                                if (colorString1.Count > 0 && colorIndex2.Count > 0)
                                {
                                    int index = 0;
                                    // A run still open at the wrap must be closed on this row and
                                    // reopened on the next one.
                                    if (inColor)
                                    {
                                        if (!IsColor1(strList[i], n - 8))
                                        {
                                            if (IsColor2(strList[i], n))
                                            {
                                                inColor = false;
                                                n += 3;
                                                color2Count++;
                                            }
                                            // Closes the open run at the end of the finished row's
                                            // visible text. A closing tag sitting right at n is
                                            // consumed too.
                                            colorIndex2.Add(str.Length);
                                        }
                                        else
                                        {
                                            // The run opened exactly at the overflowing character,
                                            // so nothing of it is on the finished row. Its start
                                            // is zeroed because the color begins the next row.
                                            colorIndex1[colorIndex1.Count - 1] = 0;
                                        }

                                    }
                                    // The row starts with the white tag, so text outside any run
                                    // is white.
                                    label.text = whiteColor;
                                    int lastIndex = 0;
                                    for (int m = 0; m < colorIndex2.Count; m++)
                                    {
                                        // colorIndex1[m] pairs with colorIndex2[m], so every
                                        // recorded end needs a start at the same list position.
                                        // Each run becomes: plain text since the last end, the
                                        // opening tag, the run text, then "[-]".
                                        label.text += str.Substring(index, colorIndex1[m] - index) + colorString1[m] + str.Substring(colorIndex1[m], colorIndex2[m] - colorIndex1[m]) + colorEnd;
                                        index = colorIndex2[m];
                                        lastIndex = m;
                                    }
                                    // Appends any plain text after the last run.
                                    if (colorIndex2[lastIndex] < str.Length)
                                    {
                                        label.text += str.Substring(colorIndex2[lastIndex], str.Length - colorIndex2[lastIndex]);
                                    }
                                }
                                else
                                {
                                    label.text = whiteColor + str;
                                }
                                // count becomes this row's visible length, so that indexes on the
                                // next row are measured from its start.
                                count = str.Length;
                                messType.transform.localPosition = new Vector3(x, y, 0);
                                if (isEmot)
                                {
                                    emotLineNum++;
                                    y -= 31 + 12;
                                }
                                else
                                {
                                    textLineNum++;
                                    y -= 24;
                                }
                                // System text rows restart at x = 55.
                                x = 55;
                                if (n < strList[i].Length)
                                {
                                    if (j < systemLabelList.Count)
                                    {
                                        messType = systemLabelList[j];
                                        messType.SetActive(true);
                                    }
                                    else
                                    {
                                        messType = Instantiate(systemLabel) as GameObject;
                                        messType.SetActive(true);
                                        messType.transform.parent = systemLabel.transform.parent;
                                        messType.transform.localScale = Vector3.one;
                                        systemLabelList.Add(messType);
                                    }


                                    label = messType.GetComponent<UILabel>();
                                    str = string.Empty;
                                    str += strList[i][n];
                                    // An open run carries its last opening tag onto the new row,
                                    // starting at position 0. Otherwise all run state is dropped.
                                    if (inColor)
                                    {
                                        string lastColorString = colorString1[colorString1.Count - 1];
                                        colorString1.Clear();
                                        colorString1.Add(lastColorString);
                                        colorIndex1.Clear();
                                        colorIndex1.Add(0);
                                    }
                                    else
                                    {
                                        colorString1.Clear();
                                        colorIndex1.Clear();
                                    }


                                    // Ends always refer to the finished row, so they are cleared
                                    // after each wrap.
                                    colorIndex2.Clear();


                                    // A segment whose last character overflows is written as that
                                    // single plain character.
                                    if (n == strList[i].Length - 1)
                                    {
                                        label.text = str;
                                    }

                                }
                                isEmot = false;
                            }
                            else
                            {
                                str += strList[i][n];
                                // Colors are applied only once the segment's last character is
                                // reached. Until then the label shows the plain text used for
                                // measuring.
                                if (n == strList[i].Length - 1)
                                {
                                    if (colorString1.Count > 0 && colorIndex2.Count > 0)
                                    {
                                        int index = 0;

                                        label.text = whiteColor;
                                        int lastIndex = 0;
                                        for (int m = 0; m < colorIndex2.Count; m++)
                                        {
                                            // Logs the full run state for each run built, which
                                            // helps trace mismatched start and end lists.
                                            Debug.Log("系统消息 info" + info + "\ntrueStr:" + str + "\nmIndex:" + index + "\tcolorIndex1.Count:" + colorIndex1.Count + "\tm:" + m + "\tcolorIndex1[m]:" + colorIndex1[m] + "\ncolorString1.Count:" + colorString1.Count + "\tcolorString1[m]" + colorString1[m] + "\tcolorIndex2.Count:" + colorIndex2.Count + "\tcolorIndex2[m]:" + colorIndex2[m]);
                                            string addColor = string.Empty;
                                            // The text before a run is added only when that run's
                                            // start lies after the previous end and inside str.
                                            // Otherwise nothing is added before the tag. For
                                            // example, start 2 after end 0 adds "ab".
                                            if (colorIndex1.Count > m && colorIndex1[m] > index&&colorIndex1[m]<str.Length)
                                            {
                                                addColor = str.Substring(index, colorIndex1[m] - index);
                                            }
                                            label.text += addColor + colorString1[m] + str.Substring(colorIndex1[m], colorIndex2[m] - colorIndex1[m]) + colorEnd;            
                                            index = colorIndex2[m];
                                            lastIndex = m;
                                        }
                                        // In the example, end 4 is less than 5, so "e" is
                                        // appended, giving "[FFFFFF]ab[FF0000]cd[-]e".
                                        if (colorIndex2[lastIndex] < str.Length)
                                        {
                                            label.text += str.Substring(colorIndex2[lastIndex], str.Length - colorIndex2[lastIndex]);
                                        }
                                        // Clears run state after the last character so that a
                                        // later segment starts fresh.
                                        colorString1.Clear();
                                        colorIndex1.Clear();
                                        colorIndex2.Clear();
                                    }
                                    else
                                    {
                                        label.text = whiteColor + str;
                                    }
                                }

                            }
                            str1 = string.Format("{0}", str);


                        }
                        // As in the other panel: place the label at x and advance x by its
                        // rendered width.
                        if (label.text != string.Empty)
                        {
                            messType.transform.localPosition = new Vector3(x, y, 0);
                            x += label.width;
                            getlist.Add(messType);
                        }
                    }
                    else
                    {
                        messType.transform.localPosition = Vector3.zero;
                        messType.SetActive(false);
                    }

                }

            }
            // Closes the last row. The system branch does not size a bubble; its caller uses only
            // the row counts.
            if (isEmot)
            {
                emotLineNum++;
            }
            else
            {
                textLineNum++;
            }
        }
        else if (dir == 1)// 自己
        {

            // Hides and empties the own-panel pools before layout.
            for (int i = 0; i < myLabelList.Count; i++)
            {
                myLabelList[i].SetActive(false);
                myLabelList[i].GetComponent<UILabel>().text = string.Empty;
            }
            for (int i = 0; i < myEmotList.Count; i++)
            {
                myEmotList[i].SetActive(false);
            }
            // The own panel is right-aligned: x = -70 is the right edge, and rows extend left to
            // -70 - wide.
            int x = -70;
            int y = -22;
            int j = -1;
            int emotClass = 0;

            List<GameObject> getlist = new List<GameObject>();

            // Measures all text segments joined on the myInfo template label. This relies on its
            // text being empty on entry, and both branches below empty it again.
            UILabel myInfoLabel = myInfo.GetComponent<UILabel>();
            for (int i = 0; i < strList.Count; i++)
            {
                if (!IsEmot(strList[i]))
                {
                    myInfoLabel.text += strList[i];
                }
            }
            // Uses the multi-row layout when the text width plus 62 per emoticon exceeds wide. For
            // example, text width 300 plus three emoticons gives 486 > 435. Text of width 300
            // alone fits on one row.
            if (myInfoLabel.text != string.Empty && myInfoLabel.width + (62 * showEmotNum) > wide || myInfoLabel.text == string.Empty && 62 * showEmotNum > wide)
            {
                // The multi-row layout flows left to right from the left edge, -70 - wide, with
                // -70 as the right limit.
                x = -70 - wide;
                myInfo.GetComponent<UILabel>().text = string.Empty;
                for (int i = 0; i < strList.Count; i++)
                {

                    // 如果是表情
                    if (IsEmot(strList[i]))
                    {
                        // Wraps when another emoticon would pass the right limit, that is when x +
                        // 62 > -70.
                        if (x + 62 - (-70 - wide) > wide)
                        {
                            if (emotLineNum + textLineNum >= 2)
                            {
                                break;
                            }
                            getlist.Clear();
                            x = -70 - wide;
                            if (isEmot)
                            {
                                emotLineNum++;
                                y -= 31 + 31;
                            }
                            else
                            {
                                textLineNum++;
                                y -= 31 + 12;
                            }

                        }

                        GameObject go = null;
                        if (emotClass >= myEmotList.Count)
                        {
                            go = Instantiate(myEmot) as GameObject;
                            go.SetActive(true);
                            go.transform.parent = myEmot.transform.parent;
                            go.transform.localScale = Vector3.one;
                            myEmotList.Add(go);
                        }
                        else
                        {
                            go = myEmotList[emotClass];
                            go.SetActive(true);
                        }
                        UISprite updateSprite = go.GetComponent<UISprite>();
                        updateSprite.spriteName = emotNameList[emotClass];
                        emotClass++;
                        // x advances before the sprite is placed, so each item's position is its
                        // right end.
                        x += 62;
                        go.transform.localPosition = new Vector3(x, y - 12, 0);
                        getlist.Add(go);


                        if (!isEmot)
                        {
                            y += 12;
                            y -= 31;
                            for (int e = 0; e < getlist.Count - 1; e++)
                            {
                                getlist[e].transform.localPosition = new Vector3(getlist[e].transform.localPosition.x, y);
                            }
                            go.transform.localPosition = new Vector3(go.transform.localPosition.x, y - 12);

                        }
                        isEmot = true;
                    }
                    else// 如果是文本
                    {
                        j++;
                        UILabel label;
                        GameObject messType;

                        if (j < myLabelList.Count)
                        {

                            myLabelList[j].SetActive(true);
                            messType = myLabelList[j];
                        }
                        else
                        {
                            messType = Instantiate(myInfo) as GameObject;
                            messType.SetActive(true);
                            messType.transform.parent = myInfo.transform.parent;
                            messType.transform.localScale = Vector3.one;
                            myLabelList.Add(messType);
                        }
                        label = messType.GetComponent<UILabel>();

                        if (strList[i] != string.Empty)
                        {
                            str1 = string.Empty;
                            str = string.Empty;
                            for (int n = 0; n < strList[i].Length; n++)
                            {
                                str1 = string.Format("{0}{1}", str1, strList[i][n]);
                                label.text = str1;
                                // The space left is -70 - x. For example, at the row start with
                                // wide 435 it is 435.
                                if (label.width > -70 - x)
                                {
                                    if (emotLineNum + textLineNum >= 2)
                                    {
                                        break;
                                    }
                                    getlist.Clear();
                                    j++;
                                    label.text = str;
                                    // The finished row's label is positioned at its right end, x
                                    // plus its width.
                                    messType.transform.localPosition = new Vector3(x + label.width, y, 0);

                                    if (isEmot)
                                    {
                                        emotLineNum++;
                                        y -= 31 + 12;
                                    }
                                    else
                                    {
                                        textLineNum++;
                                        y -= 24;
                                    }
                                    // Wrapped own rows restart at the left edge.
                                    x = -70 - wide;
                                    if (n < strList[i].Length)
                                    {
                                        if (j < myLabelList.Count)
                                        {
                                            messType = myLabelList[j];
                                            messType.SetActive(true);
                                        }
                                        else
                                        {
                                            messType = Instantiate(myInfo) as GameObject;
                                            messType.SetActive(true);
                                            messType.transform.parent = myInfo.transform.parent;
                                            messType.transform.localScale = Vector3.one;
                                            myLabelList.Add(messType);
                                        }
                                        label = messType.GetComponent<UILabel>();
                                        str = string.Empty;
                                        str += strList[i][n];
                                        if (n == strList[i].Length - 1)
                                        {
                                            label.text = str;
                                        }
                                    }
                                    isEmot = false;
                                }
                                else
                                {
                                    str += strList[i][n];
                                    label.text = str;
                                }
                                str1 = string.Format("{0}", str);


                            }
                            if (label.text != string.Empty)
                            {
                                // Advances first and then places, which keeps the right-end
                                // positioning used for emoticons.
                                x += label.width;
                                messType.transform.localPosition = new Vector3(x, y, 0);
                                getlist.Add(messType);
                            }
                        }
                        else
                        {
                            messType.transform.localPosition = Vector3.zero;
                            messType.SetActive(false);
                        }
                    }
                }
            }
            else
            {
                // Single-row layout: items are placed right to left from x = -70 by walking
                // strList backwards.
                myInfo.GetComponent<UILabel>().text = string.Empty;
                // Provisionally counts the row as text. The first emoticon converts it to an
                // emoticon row, and the correction after the loop leaves exactly one row for the
                // common count at the end.
                textLineNum++;
                for (int i = strList.Count - 1; i >= 0; i--)
                {
                    // 如果是表情
                    if (IsEmot(strList[i]))
                    {
                        GameObject go = null;
                        if (emotClass >= myEmotList.Count)
                        {
                            go = Instantiate(myEmot) as GameObject;
                            go.SetActive(true);
                            go.transform.parent = myEmot.transform.parent;
                            go.transform.localScale = Vector3.one;
                            myEmotList.Add(go);
                        }
                        else
                        {
                            go = myEmotList[emotClass];
                            go.SetActive(true);
                        }
                        UISprite updateSprite = go.GetComponent<UISprite>();
                        // Walking backwards, the first emoticon met is the last in the message.
                        // For example, with showEmotNum 2 it uses index 2 - 0 - 1 = 1.
                        updateSprite.spriteName = emotNameList[(showEmotNum - emotClass) - 1];
                        emotClass++;
                        go.transform.localPosition = new Vector3(x, y - 12, 0);
                        // x moves left by the sprite's width after placing, so positions are right
                        // ends counting down from -70.
                        x -= 62;
                        getlist.Add(go);
                        if (!isEmot)
                        {
                            // The first emoticon turns the provisional text row into an emoticon
                            // row and moves earlier items down 19, as in the other panels.
                            textLineNum--;
                            emotLineNum++;
                            y += 12;
                            y -= 31;
                            for (int e = 0; e < getlist.Count - 1; e++)
                            {
                                getlist[e].transform.localPosition = new Vector3(getlist[e].transform.localPosition.x, y);
                            }
                            go.transform.localPosition = new Vector3(go.transform.localPosition.x, y - 12);
                        }
                        isEmot = true;
                    }
                    else// 如果是文本
                    {
                        j++;
                        UILabel label;
                        GameObject messType;

                        if (j < myLabelList.Count)
                        {

                            myLabelList[j].SetActive(true);
                            messType = myLabelList[j];
                        }
                        else
                        {
                            messType = Instantiate(myInfo) as GameObject;
                            messType.SetActive(true);
                            messType.transform.parent = myInfo.transform.parent;
                            messType.transform.localScale = Vector3.one;
                            myLabelList.Add(messType);
                        }
                        label = messType.GetComponent<UILabel>();
                        if (strList[i] != string.Empty)
                        {
                            str1 = string.Empty;
                            // The whole segment fits on this row, so no wrap check is made. The
                            // loop only builds the full text in the label.
                            for (int n = 0; n < strList[i].Length; n++)
                            {
                                str1 = string.Format("{0}{1}", str1, strList[i][n]);
                                label.text = str1;
                            }
                            if (label.text != string.Empty)
                            {
                                messType.transform.localPosition = new Vector3(x, y, 0);
                                x -= label.width;
                                getlist.Add(messType);
                            }
                        }
                        else
                        {
                            messType.transform.localPosition = Vector3.zero;
                            messType.SetActive(false);
                        }
                    }
                }
                // Undoes the provisional count, because the shared step below adds the final row
                // again. Either way, one row is counted.
                if (isEmot)
                {
                    emotLineNum--;
                }
                else
                {
                    textLineNum--;
                }
            }
            // Counts the row still open when layout ends, by its kind.
            if (isEmot)
            {
                emotLineNum++;
            }
            else
            {
                textLineNum++;
            }

            // For example, a single row with one emoticon and text of width 150 ends at x = -282,
            // giving width -70 + 282 + 36 = 248.
            if (emotLineNum + textLineNum <= 1)
            {
                myInfoBk.width = -70 - x + 36 ;
            }
            else
            {
                myInfoBk.width = wide + 36;
            }
            // The bubble height uses the same formula as the other panel: 24 per text row, 62 per
            // emoticon row, plus 36.
            myInfoBk.height = 24 * textLineNum + 31 * 2 * emotLineNum + 36;
        }
        
    }

    /// <summary>
    /// Replaces placeholders of the form $tag$content$end$ with color-tagged text, one at a time
    /// from left to right, and returns the result. Each '$' found must begin a tag with a closing
    /// '$' and a following "$end$"; otherwise Substring throws. For example, "Hi
    /// $playername$Bob$end$!" becomes "Hi [FDE339]Bob[-]!".
    /// </summary>
    public string Analysis(string data)
    {
        int count = 0;
        string v = null;
        int index;
        // count moves the search past each inserted replacement, so a '$' inside inserted text is
        // not parsed again.
        while ((index = data.IndexOf('$', count)) != -1)
        {
            v = data.Substring(0, index);
            int end = data.IndexOf('$', index + 1);
            // The placeholder includes both dollar signs; in the example it is "$playername$",
            // spanning indexes 3..14.
            string placeholder = data.Substring(index, end - index + 1);

            // In the example, "$end$" is found at 18, which makes content "Bob" (15..17) and rest
            // "!".
            int end2 = data.IndexOf("$end$", end);
            string content = data.Substring(end + 1, end2 - end - 1);
            string rest = data.Substring(end2 + 5, data.Length - (end2 + 5));

            switch (placeholder)
            {
                case "$playername$":
                  
                        // Player names get a fixed color tag around the content.
                        v = string.Format("{0}{1}{2}{3}{4}", v, "[FDE339]", content, "[-]", rest);
                    
                    
                    break;
                case "$item$":
                    // Content must be an integer. Values 1 to 8 are mapped to the CommonItemID
                    // currency ids named in the comments; any other value is used as the item id
                    // directly.
                    int itemId = int.Parse(content);
                    switch (itemId)
                    {
                        // 钻石，
                        case 1:
                            itemId = CommonItemID.money;
                            break;

                        // 游戏币
                        case 2:
                            itemId = CommonItemID.gold;
                            break;

                        // 竞技币
                        case 3:
                            itemId = CommonItemID.jjcMoney;
                            break;

                        // 赏金币
                        case 4:
                            itemId = CommonItemID.bountyMoney;
                            break;

                        // 凯旋点
                        case 5:
                            itemId = CommonItemID.lkkitousenPoint;
                            break;

                        // 抽奖点
                        case 6:
                            itemId = CommonItemID.luckydrawPoint;
                            break;

                        // 征兵点
                        case 7:
                            itemId = CommonItemID.armyPoint;
                            break;

                        // 银钞
                        case 8:
                            itemId = CommonItemID.silvernote;
                            break;
                        default:
                            break;
                    }
                    // The item's star value picks the name color, and its name id is looked up in
                    // the text table.
                    ItemData itemData = DataTableManager.Instance.GetItemDataByID(itemId);
                    int mItemStarType = itemData.star;
                    Color mItemStarColor = FontColorManager.instance.GetItemNameColorByStar(mItemStarType);
                    string mItemStarColString = GetColorString(mItemStarColor);

                    v = string.Format("{0}{1}{2}{3}{4}", v, mItemStarColString, DataTableManager.Instance.GetTxtDataByID(itemData.name), "[-]", rest);

                    break;
                case "$card$":
                    // Card content is either "id" or "id$advlevel$level".
                    int adIndex = content.IndexOf("$advlevel$", 0);
                    if (adIndex == -1)
                    {
                        CardData cardData = DataTableManager.Instance.GetCardDataByID(int.Parse(content));
                        int mCardStarType = cardData.star;
                        Color mCardStarColor = FontColorManager.instance.GetItemNameColorByStar(mCardStarType);
                        string mCardStarString = GetColorString(mCardStarColor);

                        v = string.Format("{0}{1}{2}{3}{4}", v, mCardStarString, DataTableManager.Instance.GetTxtDataByID(cardData.name), "[-]", rest);
                    }
                    else
                    {
                        string first = content.Substring(0, adIndex);
                        // 10 is the length of "$advlevel$". For example, "12$advlevel$3" splits
                        // into "12" and "3".
                        string second = content.Substring(adIndex + 10);


                        CardData cardData = DataTableManager.Instance.GetCardDataByID(int.Parse(first));
                        int mCardStarType = cardData.star;
                        Color mCardStarColor = FontColorManager.instance.GetItemNameColorByStar(mCardStarType);
                        string mCardStarString = GetColorString(mCardStarColor);
                        int advLevel = int.Parse(second);
                        // With a level, the name from staticFun.GetCardLevelName(advLevel) is
                        // placed before the card name inside the same color run.
                        v = string.Format("{0}{1}{2}{3}{4}{5}", v, mCardStarString, staticFun.GetCardLevelName(advLevel), DataTableManager.Instance.GetTxtDataByID(cardData.name), "[-]", rest);
                    }




                    break;
                case "$money$":
                    // Money amounts use the color for star value 4.
                    Color mMoneyStarColor = FontColorManager.instance.GetItemNameColorByStar(4);
                    string mMoneyStarString = GetColorString(mMoneyStarColor);

                    v = string.Format("{0}{1}{2}{3}{4}", v, mMoneyStarString, content, "[-]", rest);
                    break;

                case "$gold$":
                    // Gold amounts and card star text both use the color for star value 6.
                    Color mGoldStarColor = FontColorManager.instance.GetItemNameColorByStar(6);
                    string mGoldStarString = GetColorString(mGoldStarColor);

                    v = string.Format("{0}{1}{2}{3}{4}", v, mGoldStarString, content, "[-]", rest);
                    break;

                case "$cardStar$":
                    Color mGoldStar1Color = FontColorManager.instance.GetItemNameColorByStar(6);
                    string mGoldStar1String = GetColorString(mGoldStar1Color);

                    v = string.Format("{0}{1}{2}{3}{4}", v, mGoldStar1String, content, "[-]", rest);
                    break;
                // The content is either plain text, which gets star color 5, or "text$colornum$n",
                // where n picks the star color.
                case "$colorinfo$":
                    int ncIndex = content.IndexOf("$colornum$", 0);


                    if (ncIndex == -1)
                    {
                        int color = 5;
                        Color color1 = FontColorManager.instance.GetItemNameColorByStar(color);
                        string mColorString = GetColorString(color1);
                        v = string.Format("{0}{1}{2}{3}{4}", v, mColorString, content, "[-]", rest);
                    }
                    else
                    {
                        string first = content.Substring(0, ncIndex);
                        // 10 is the length of "$colornum$", so second holds n and first holds the
                        // text to color.
                        string second = content.Substring(ncIndex + 10);

                        int color = int.Parse(second);
                        Color color2 = FontColorManager.instance.GetItemNameColorByStar(color);
                        string mColorString = GetColorString(color2);
                        v = string.Format("{0}{1}{2}{3}{4}", v, mColorString, first, "[-]", rest);
                    }

                    break;
            }
            data = v;
            // Points just past the replacement. In the example, v has length 18 and rest has
            // length 1, so the next search starts at 17.
            count = Math.Max(0, v.Length - rest.Length);
        }
        return data;
    }

    /// <summary>
    /// Components are scaled by 255 and truncated, then written as two uppercase hex digits, for
    /// example (1, 0.5, 0) gives "[FF7F00]". Uppercase matters because isCNumber accepts only A to
    /// F.
    /// </summary>
    private string GetColorString(Color color)
    {
        int r = (int)(color.r * 255);
        int g = (int)(color.g * 255);
        int b = (int)(color.b * 255);
        return string.Format("[{0:X2}{1:X2}{2:X2}]", r, g, b);
    }

    /// <summary>
    /// 判断字符换是否是表情
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public bool IsEmot(string str)
    {
        // A token is exactly five characters: "-e", two digits meaning 1 to 30, then ".". So
        // "-e07." matches, but "-e00.", "-e31." and "-e7." do not.
        if (str.Length == 5 && str[0] == '-' && str[1] == 'e'
            && IsNumber(str[2], str[3]) && str[4] == '.')
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both characters must be ASCII digits, and the two-digit value must lie between 1 and 30
    /// inclusive.
    /// </summary>
    public bool IsNumber(char c1, char c2)
    {
        if (c1 > '9' || c1 < '0')
        {
            return false;
        }
        if (c2 > '9' || c2 < '0')
        {
            return false;
        }
        string str = c1.ToString() + c2.ToString();
        int num = int.Parse(str);
        if (num > 0 && num < 31)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// True only for "[-]" starting at index. str[index] is read before any length check, so
    /// callers must keep index below str.Length.
    /// </summary>
    private bool IsColor2(string str, int index)
    {
        if (str[index] == '[')
        {
            if (str.Length > index + 2)
            {
                if (str[index + 1] == '-')
                {
                    if (str[index + 2] == ']')
                        return true;
                    else return false;
                }
                else return false;
            }
            else return false;
        }
        else return false;
    }
    /// <summary>
    /// True only for '[', six characters passing isCNumber, then ']', which is eight characters in
    /// all. The same bound on index applies as for IsColor2.
    /// </summary>
    private bool IsColor1(string str,int index)
    {
        if (str[index] == '[')
        {
            if (str.Length > index + 7)
            {
                for (int i = index + 1; i < index + 7; i++)
                {
                    if (!isCNumber(str[i]))
                        return false;
                }
                if (str[index + 7] == ']')
                    return true;
                else return false;
            }
            else return false;
        }
        else return false;
    }
    /// <summary>
    /// Accepts digits and uppercase A to F only, so lowercase hex tags are not seen as color
    /// markup.
    /// </summary>
    private bool isCNumber(char c)
    {
        if ((c >= '0' && c <= '9') || (c >= 'A' && c <= 'F'))
            return true;
        return false; 
    }
    /// <summary>
    /// 将文本分离出来
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public void ChangeCharToEmot(string text)
    {
        // Resets the split results and the emoticon count. An empty text leaves strList empty, and
        // AnalyseString then counts one empty text row.
        strList.Clear();
        emotNameList.Clear();
        showEmotNum = 0;
        int start = 0;
        if (text != string.Empty)
        {
            bool emot = false;
            for (int i = 0; i < text.Length; i++)
            {
                // 文本格式是：-e30.
                if (text.Length - i >= 5 && IsEmot(text.Substring(i, 5)))
                {
                    // Scanning does not skip past a match, but the next four characters of a token
                    // are 'e', two digits and '.', so no '-' can start an overlapping match.
                    emot = true;
                    if (text.Substring(start, i - start) != string.Empty)
                    {
                        strList.Add(text.Substring(start, i - start));
                    }
                    strList.Add(text.Substring(i, 5));
                    start = i + 5;
                    showEmotNum++;
                    // Takes the token's two digits for the sprite name, so "-e30." gives
                    // "Main_BiaoQing_30".
                    string emotName = emotSpriteName + text.Substring(i + 2, 2);
                    emotNameList.Add(emotName);
                }
            }

            // Adds any text after the last emoticon. A text ending with a token adds nothing more.
            // For example, "hi-e05.yo" splits into "hi", "-e05." and "yo".
            if (start != text.Length && emot)
            {
                strList.Add(text.Substring(start, text.Length - start));
            }

            // Text with no tokens stays as one segment.
            if (!emot)
            {
                strList.Add(text);
            }
        }
    }

    /// <summary>
    /// 查看表情列表
    /// </summary>
    public void ShowBnList()
    {
        // Opens the list panel for the sender of the last BroadcaseInfo. It needs that message to
        // be non-null, because the FriendTalkInfo overload never sets myTalkData.
        ShowPanel.Inst.ShowChatBnListPanel(myTalkData.sendid);
    }
}
