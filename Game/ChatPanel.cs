/*
 * Drives the chat window: it slides in from below with a short tween, shows one channel's messages
 * as a pool of reused cell objects, and sends typed text through ChatNetwork. The three channel
 * methods each set channelType and the button states, then call UpDateChatInfo, which points
 * talkList at the matching ChatNetwork list and, while the panel is shown, rebuilds the cells.
 * Typed emote codes of the form "-e", two digits and "." are covered by sprites cloned from emot,
 * placed by measuring the text before each code with tempLabel. Sending is limited to once every
 * three seconds through the player's lastChatTime.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using Messages;

/// <summary>
/// Plain holder tying a message id, name and text to a channel.
/// </summary>
public class TalkData
{
    public string id;
    public string name;
    public string info;
    public ENUM_CHANNEL_TYPE channelType;
}

public class ChatPanel : PanelCommon
{
    //单例
    static ChatPanel instance;

    /// <summary>
    /// Template cloned by AddPrefabToGrid; each clone must have a child named "ChatCell" carrying
    /// ChatCellPrefab.
    /// </summary>
    public GameObject chatCell;
    /// <summary>
    /// Slide tween whose from and to values SetMyPosition rewrites on every call.
    /// </summary>
    public TweenPosition myTweenP;
    public UITexture panelBK;
    public UIScrollView infoView;
    public UIScrollBar scrollBar;
    public UITable infoTable;
    public UIInput inputInfo;
    public GameObject inputBk;
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;
    public UIButton worldChannelBN;
    public UIButton armyChannelBN;
    public UIButton systemChannelBN;
    public GameObject newWorldWord;
    public GameObject newArmyWord;
    public GameObject newSystemWord;
    /// <summary>
    /// Scratch label used only to measure text widths in ChangeCharToEmot.
    /// </summary>
    public UILabel tempLabel;
    /// <summary>
    /// Toggled by ChatFaceBN and switched off by Show, StartInput, SendTalk and HideEmots.
    /// </summary>
    public GameObject emots;
    /// <summary>
    /// Template sprite for emote overlays; clones become its siblings and copy its local y.
    /// </summary>
    public GameObject emot;
    /// <summary>
    /// Per-channel unread flags; each is cleared when its channel is opened, and UpdateNewFlag
    /// mirrors them onto the marker objects.
    /// </summary>
    [HideInInspector]
    public bool isHaveNewWorld;
    [HideInInspector]
    public bool isHaveNewArmy;
    [HideInInspector]
    public bool isHaveNewSystem;
    /// <summary>
    /// Current channel; it picks which ChatNetwork list is shown, filters messages by their type
    /// field and is sent as the type of outgoing messages.
    /// </summary>
    [HideInInspector]
    public ENUM_CHANNEL_TYPE channelType;
    /// <summary>
    /// Cleared each time the panel is shown.
    /// </summary>
    public bool haveNewInfo;
    /// <summary>
    /// When true, the next Hide only leaves input state and snaps the panel back instead of closing
    /// it.
    /// </summary>
    private bool isInputState;
    public GameObject addQQGroupButton;
    /// <summary>
    /// Pool of overlay sprites; slot k serves the k-th emote code found in the input, and entries
    /// are hidden rather than removed.
    /// </summary>
    private List<GameObject> emotList = new List<GameObject>();
    /// <summary>
    /// Refers to one of ChatNetwork's lists rather than a copy, so UpdatePrefabList sees that
    /// list's current contents.
    /// </summary>
    private List<BroadcaseInfo> talkList = new List<BroadcaseInfo>();
    /// <summary>
    /// Pool of chat cells in display order; cells past the current message count stay hidden for
    /// reuse.
    /// </summary>
    private List<GameObject> prefabList = new List<GameObject>();
    /// <summary>
    /// The prefix is 14 characters long, which SelectEmoting relies on when it cuts two digits at
    /// index 14; ChangeCharToEmot appends a code's two digits to it to form a sprite name.
    /// </summary>
    private string emotSpriteName = "Main_BiaoQing_";

    /// <summary>
    /// Returns the panel that last ran Awake, or null before any has.
    /// </summary>
    public static ChatPanel Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Registers the singleton first, sets the localized labels and input settings, and ends with
    /// Hide so the panel starts closed.
    /// </summary>
    private void Awake()
    {
        instance = this;

        SetMyPosition(0, 0, true);
        ChangeToWorldPanel();

        inputInfo.hideInput = false;
        inputInfo.selectAllTextOnFocus = false;
        inputInfo.defaultText = DataTableManager.Instance.GetTxtDataByID(81624);

        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(81653);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81002);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81654);

        Hide();
    }
    /// <summary>
    /// Each Show calls the main menu's HideMainEffect and SetNewChatStop when a main menu exists,
    /// replays the slide-in, reselects the world channel and closes the emote picker.
    /// </summary>
    public override void Show()
    {
        addQQGroupButton.SetActive(false);

        base.Show();

        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.HideMainEffect();
        }
        
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.SetNewChatStop();
        }
        SetMyPosition(0, 0, true);
        OpenChatPanel();
        haveNewInfo = false;
        emots.SetActive(false);
    }

    /// <summary>
    /// Anchors the panel to the bottom-left of a virtual screen 768 units tall. screenWeight is the
    /// screen width in those units; for example, 1920x1080 gives 1920*768/1080 = 1365 after integer
    /// division. X is minus half that width plus half the background width, shifted by -12 and
    /// moveX. Y is -384 plus half the background height, shifted by -9 and moveY. The tween starts
    /// one background height lower, so with isPlay the panel rises into place over 0.1 s; without
    /// it the panel jumps straight to the target.
    /// </summary>
    void SetMyPosition(int moveX, int moveY, bool isPlay)
    {
        int moveBeginX = -12;
        int moveBeginY = -9;
        int panelPosX = 0;
        int panelPosY = 0;
        int screenWeight = 0;

        screenWeight = Screen.width * 768 / Screen.height;

        panelPosX = screenWeight / -2 + panelBK.width / 2 + moveBeginX + moveX;
        panelPosY = -768/2 + panelBK.height/2 + moveBeginY + moveY;

        UnityEngine.Vector3 toVeVe = new UnityEngine.Vector3(panelPosX, panelPosY, 0);
        myTweenP.from = new UnityEngine.Vector3(panelPosX, panelPosY - panelBK.height, 0);
        myTweenP.to = toVeVe;
        myTweenP.duration = 0.1f;

        if (isPlay)
        {
            // The first PlayForward sets the forward direction so ResetToBeginning rewinds to the
            // lowered start, and the second plays the slide again even if it had already finished.
            myTweenP.PlayForward();
            myTweenP.ResetToBeginning();
            myTweenP.PlayForward();
        }
        else
        {
            this.gameObject.transform.localPosition = toVeVe;
        }
    }

    /// <summary>
    /// In input state this only clears the flag and snaps the panel to its target; otherwise it
    /// restores the main menu effect, reverses the slide and hides the panel.
    /// </summary>
    public override void Hide()
    {
        if (isInputState)
        {
            isInputState = false;
            SetMyPosition(0, 0, false);
        }
        else
        {
            if (MainMenuPanel.Instance != null)
            {
                MainMenuPanel.Instance.ShowMainEffect();
            }
            myTweenP.PlayReverse();
            base.Hide();
        }
    }

    /// <summary>
    /// Maps word to talkList, system to noticeList and army to teamTalkList; any other channel
    /// value keeps the previous list. Cells are rebuilt only while the panel is shown.
    /// </summary>
    public void UpDateChatInfo()
    {
        if (this.channelType == ENUM_CHANNEL_TYPE.word)
        {
            talkList = ChatNetwork.Instance.talkList;
        }
        else if (this.channelType == ENUM_CHANNEL_TYPE.system)
        {
            talkList = ChatNetwork.Instance.noticeList;
        }
        else if (this.channelType == ENUM_CHANNEL_TYPE.army)
        {
            talkList = ChatNetwork.Instance.teamTalkList;
        }

        if (IsShow())
        {
            UpdatePrefabList();
        }

    }

    /// <summary>
    /// Refills pooled cells in order and creates new ones only when the pool runs short. For
    /// example, with 5 pooled cells and 7 matching messages, cells 0–4 are refilled and two cells
    /// are added; with 3 matching messages, cells 3 and 4 stay hidden.
    /// </summary>
    void UpdatePrefabList()
    {
        //先把预设隐藏.
        foreach (GameObject prefab in prefabList)
        {
            prefab.SetActive(false);
        }

        // The scroll position is read before the table changes. If the view was at the bottom or
        // near it (0.95 or more), it is pinned back to the bottom after repositioning so new lines
        // stay in view.
        float xx = scrollBar.value;

        int talkIndex = 0;
        foreach (BroadcaseInfo info in talkList)
        {
            // The shared list can hold messages of any type; only those whose type equals
            // channelType get a cell.
            if (info.type == (int)this.channelType)
            {
                if (talkIndex < prefabList.Count)
                {
                    //显示预设
                    prefabList[talkIndex].SetActive(true);
                    prefabList[talkIndex].transform.FindChild("ChatCell").GetComponent<ChatCellPrefab>().UpdateTalkInfo(info);
                }
                else
                {
                    AddPrefabToGrid(info);
                }

                talkIndex++;
            }

        }

        //把预设隐藏.
        for (int i = talkIndex; i < prefabList.Count; i++)
        {
            prefabList[i].SetActive(false);
        }

        infoTable.Reposition();

        if (xx >= 0.95f)
        {
            infoView.SetDragAmount(0, 1, false);
        }
    }

    /// <summary>
    /// Null messages are skipped. The clone is filled, pooled and parented under the table, then
    /// its local scale is reset because assigning transform.parent keeps the world scale.
    /// </summary>
    void AddPrefabToGrid(BroadcaseInfo talkData)
    {
       if (talkData == null)
            return;

       GameObject newObject = UnityEngine.Object.Instantiate(chatCell) as GameObject;

        if (newObject != null)
        {
            ChatCellPrefab cell = newObject.transform.FindChild("ChatCell").GetComponent<ChatCellPrefab>();
            cell.UpdateTalkInfo(talkData);
            prefabList.Add(newObject); 
            newObject.transform.parent = infoTable.transform;
            newObject.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Empty input only snaps the panel back. Otherwise the whole seconds since lastChatTime are
    /// computed from ticks; under 3, the send is refused with the remaining time, so 1.4 s elapsed
    /// truncates to 1 and the notice shows 2. lastChatTime is updated only after a message is
    /// handed to ChatNetwork.
    /// </summary>
    public void SendTalk()
    {
        isInputState = false;
        if (inputInfo.value == string.Empty)
        {
            SetMyPosition(0, 0, false);
            return;
        }

        long disTime = (System.DateTime.Now.Ticks - Player.Instance.PLAYERLOCALINFO.lastChatTime) / System.TimeSpan.TicksPerSecond;

        if (disTime < 3)
        {
            long lastTime = 3 - disTime;
            NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81092), lastTime), 0);
            return;
        }

        BroadcastMsg newMsg = new BroadcastMsg();
        newMsg.type = (int)this.channelType;
        newMsg.info = inputInfo.value;

        ChatNetwork.Instance.SendMessage(newMsg);

        inputInfo.value = string.Empty;
        Player.Instance.PLAYERLOCALINFO.lastChatTime = System.DateTime.Now.Ticks;
        SetMyPosition(0, 0, false);
        // The overlay sprites are hidden because the input holding their codes was just cleared.
        ChangeEmotToChar();
        emots.SetActive(false);
    }

    public void StartInput()
    {
        emots.SetActive(false);
        inputInfo.hideInput = false;
    }

    /// <summary>
    /// Runs BadWordCheck over the text when that manager exists, writes the result back, then lays
    /// out the emote sprites again to match the filtered text.
    /// </summary>
    public void OnInputChage()
    {
        string str = inputInfo.value;

        if (BadWordManage.Instance != null)
        {
            str = BadWordManage.Instance.BadWordCheck(str);
        }

        inputInfo.value = str;

        ChangeCharToEmot();
    }

    /// <summary>
    /// Unlike ChangeToWorldPanel, this switches to the world channel even when it is already
    /// current and leaves the typed text alone, so every Show reselects and refreshes it.
    /// </summary>
    public void OpenChatPanel()
    {
        isHaveNewWorld = false;
        UpdateNewFlag();
        inputBk.SetActive(true);
        worldChannelBN.SetState(UIButtonColor.State.Pressed, true);
        armyChannelBN.SetState(UIButtonColor.State.Normal, true);
        systemChannelBN.SetState(UIButtonColor.State.Normal, true);
        channelType = ENUM_CHANNEL_TYPE.word;
        UpDateChatInfo();
        // A vertical drag amount of 1 scrolls the view to its bottom end.
        infoView.SetDragAmount(0, 1, false);
    }

    /// <summary>
    /// Returns at once if the world channel is already current; otherwise it clears that channel's
    /// unread flag, presses its button, reloads the list, clears typed text and scrolls to the
    /// bottom. The army and system methods follow the same steps.
    /// </summary>
    public void ChangeToWorldPanel()
    {
        if (this.channelType == ENUM_CHANNEL_TYPE.word)
        {
            return;
        }
        isHaveNewWorld = false;
        UpdateNewFlag();
        inputBk.SetActive(true);
        worldChannelBN.SetState(UIButtonColor.State.Pressed, true);
        armyChannelBN.SetState(UIButtonColor.State.Normal, true);
        systemChannelBN.SetState(UIButtonColor.State.Normal, true);
        channelType = ENUM_CHANNEL_TYPE.word;
        UpDateChatInfo();

        inputInfo.value = string.Empty;
        infoView.SetDragAmount(0, 1, false);
    }

    public void ChangeToArmy()
    {
        if (this.channelType == ENUM_CHANNEL_TYPE.army)
        {
            return;
        }
        // With armyId "0" the channel is not switched, and a notice is shown instead when
        // NoticePanel exists.
        if (Player.Instance.PLAYERSAVEINFO.armyinfo.armyId == "0")
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80993), 0);
            }
            return;
        }
        isHaveNewArmy = false;
        UpdateNewFlag();
        inputBk.SetActive(true);
        worldChannelBN.SetState(UIButtonColor.State.Normal, true);
        armyChannelBN.SetState(UIButtonColor.State.Pressed, true);
        systemChannelBN.SetState(UIButtonColor.State.Normal, true);
        channelType = ENUM_CHANNEL_TYPE.army;
        UpDateChatInfo();

        inputInfo.value = string.Empty;
        infoView.SetDragAmount(0, 1, false);
    }

    public void ChangeToSystem()
    {
        if (this.channelType == ENUM_CHANNEL_TYPE.system)
        {
            return;
        }
        isHaveNewSystem = false;
        UpdateNewFlag();
        // The system channel turns inputBk off, while the world and army channels turn it on.
        inputBk.SetActive(false);
        worldChannelBN.SetState(UIButtonColor.State.Normal, true);
        armyChannelBN.SetState(UIButtonColor.State.Normal, true);
        systemChannelBN.SetState(UIButtonColor.State.Pressed, true);
        this.channelType = ENUM_CHANNEL_TYPE.system;
        UpDateChatInfo();

        inputInfo.value = string.Empty;
        infoView.SetDragAmount(0, 1, false);
    }

    /// <summary>
    /// Callers clear a flag first and then call this to sync the markers.
    /// </summary>
    public void UpdateNewFlag()
    {
        if (isHaveNewWorld)
        {
            newWorldWord.SetActive(true);
        }
        else
        {
            newWorldWord.SetActive(false);
        }
        if (isHaveNewArmy)
        {
            newArmyWord.SetActive(true);
        }
        else
        {
            newArmyWord.SetActive(false);
        }
        if (isHaveNewSystem)
        {
            newSystemWord.SetActive(true);
        }
        else
        {
            newSystemWord.SetActive(false);
        }
    }

    public void ChatFaceBN()
    {
        if (emots.activeSelf)
        {
            emots.SetActive(false);
        }
        else
        {
            emots.SetActive(true);
        }
    }

    /// <summary>
    /// Takes the two characters after the 14-character emotSpriteName prefix and appends a code, so
    /// "Main_BiaoQing_07" adds "-e07." to the input. Names shorter than 16 characters make
    /// Substring throw.
    /// </summary>
    public void SelectEmoting(string spr)
    {
        string emotNumber = spr.Substring(14, 2);
        StringBuilder input = new StringBuilder();

        input.AppendFormat("{0}-e{1}.", inputInfo.value, emotNumber);

        inputInfo.value = input.ToString();
    }

    public void HideEmots()
    {
        emots.SetActive(false);
    }

    public void OnInputSubmit()
    {
        ChangeCharToEmot();
    }

    /// <summary>
    /// Hides every pooled overlay sprite without destroying it.
    /// </summary>
    public void ChangeEmotToChar()
    {
        for (int i = 0; i < emotList.Count; i++)
        {
            emotList[i].SetActive(false);
        }
    }

    /// <summary>
    /// Accepts exactly five characters: '-', 'e', two digits forming 01–30, and '.'. For example,
    /// "-e07." passes, while "-e00." and "-e31." fail.
    /// </summary>
    public bool IsEmot(string str)
    {
        if (str.Length == 5 && str[0] == '-' && str[1] == 'e' && IsNumber(str[2], str[3]) && str[4] == '.')
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Both characters are checked to be ASCII digits first, so int.Parse cannot fail; the value
    /// must then be 1–30, with "05" read as 5.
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
        string digits = c1.ToString() + c2.ToString();
        
        int number = int.Parse(digits);

        if (number > 0 && number < 31)
            return true;

        return false;

    }

    /// <summary>
    /// Puts one sprite over each emote code in the input, in order. If the label's text measures
    /// wider than 382, only the leading characters that CalculateOffsetToFit still accepts (offset
    /// 0 or less) are scanned; otherwise the whole label text is scanned.
    /// </summary>
    public void ChangeCharToEmot()
    {
        ChangeEmotToChar();
        string newStr = string.Empty;
        string sourceStr = inputInfo.value;
        int inputStrLenght = 0;
        int emotLenght = 0;

        // tempLabel copies the input label's text so its width can be read without touching the
        // input.
        tempLabel.text = inputInfo.label.text;

        if (tempLabel.width > 382)
        {
            tempLabel.text = string.Empty;
            for (int i = 0; i < sourceStr.Length; i++)
            {
                if (inputInfo.label.CalculateOffsetToFit(newStr) <= 0)
                {
                    newStr += sourceStr[i];
                    inputStrLenght++;
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            newStr = inputInfo.label.text;
            inputStrLenght = newStr.Length;
        }

        // inputStrLenght limits the start positions, and the length check keeps Substring(i, 5)
        // inside newStr.
        for (int i = 0; i < inputStrLenght; i++)
        {
            if (newStr.Length - i >= 5 && IsEmot(newStr.Substring(i, 5)))
            {
                if (emotLenght >= emotList.Count)
                {
                    GameObject emotObject = UnityEngine.Object.Instantiate(emot) as GameObject;
                    emotObject.transform.parent = emot.transform.parent;
                    emotObject.transform.localScale = Vector3.one;
                    UISprite sprite = emotObject.GetComponent<UISprite>();
                    if (sprite != null)
                    {
                        StringBuilder spriteName = new StringBuilder();
                        spriteName.AppendFormat("{0}{1}", emotSpriteName, newStr.Substring(i + 2, 2));
                        sprite.spriteName = spriteName.ToString();
                    }
                    emotList.Add(emotObject);
                    emotList[emotLenght].SetActive(true);
                }
                else
                {
                    emotList[emotLenght].SetActive(true);
                    UISprite sprite = emotList[emotLenght].GetComponent<UISprite>();
                    if (sprite != null)
                    {
                        StringBuilder spriteName = new StringBuilder();
                        spriteName.AppendFormat("{0}{1}", emotSpriteName, newStr.Substring(i + 2, 2));
                        sprite.spriteName = spriteName.ToString();
                    }
                }

                // Measures the text before the code; a lone space counts as a fixed 8 and empty
                // text counts as 0.
                tempLabel.text = newStr.Substring(0, i);
                int beginTextWidth = 0;
                if (tempLabel.text == " ")
                {
                    beginTextWidth = 8;
                }
                else if (tempLabel.text != string.Empty)
                {
                    beginTextWidth = tempLabel.width;
                }
                //新建 emotList 的 UI位置
                UISprite tempsprite = emotList[emotLenght].GetComponent<UISprite>();
                // Codes whose preceding text is wider than 336 get no visible sprite. Otherwise x
                // = text width + half the sprite width + 4, for example 100 + 30/2 + 4 = 119.
                if (beginTextWidth > 336)
                {
                    emotList[emotLenght].SetActive(false);
                }
                else if (tempsprite != null)
                {
                    emotList[emotLenght].transform.localPosition = new Vector3(beginTextWidth + tempsprite.width / 2 + 4, emot.transform.localPosition.y, 0);
                }

                // Counts the codes found so the next one takes the next pool slot.
                emotLenght++;
            }
        }
    }

    public void AddQQGroup()
    {
        SanguoAgent.AddQQGroup();
        NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81093), 0);
    }

}
