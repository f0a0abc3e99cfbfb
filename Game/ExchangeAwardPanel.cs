/*
 * Lets the player enter a gift-box code and redeem it. ExchangeButton sends an AcquireGiftBoxMsg
 * with the typed text, and OnAcquireGiftBoxReply, registered as the network callback in Start,
 * turns the server's result string into a notice. Show fills the tip and the optional WeChat text
 * from PPTL and clears the input each time the panel opens.
 */
using UnityEngine;
using Messages;

/// <summary>
/// 兑换奖励界面
/// </summary>
public class ExchangeAwardPanel : PanelCommon 
{
    /// <summary>
    /// 提示文本对象
    /// </summary>
    public UILabel tipLabel;

    /// <summary>
    /// 微信文本对象
    /// </summary>
    public GameObject wechatObj;

    /// <summary>
    /// 微信文本
    /// </summary>
    public UILabel wechatLabel;

    /// <summary>
    /// id输入框
    /// </summary>
    public UIInput idInput;

    /// <summary>
    /// 兑换物品小贴士
    /// </summary>
    public UILabel txtLabel1;

    /// <summary>
    /// 关于微信
    /// </summary>
    public UILabel txtLabel2;

    /// <summary>
    /// 输入您要兑换的物品
    /// </summary>
    public UILabel txtLabel3;

    /// <summary>
    /// 电脑兑换
    /// </summary>
    public UILabel txtLabel4;

    /// <summary>
    /// 对象实例(单例)
    /// </summary>
    static ExchangeAwardPanel instance;

    /// <summary>
    /// 对象实例(单例)
    /// </summary>
    public static ExchangeAwardPanel Instance
    {
        get
        {
            // Null until Awake has run.
            return instance;
        }
    }

    /// <summary>
    /// 初始化时设置单例
    /// </summary>
    void Awake()
    {
        instance = this;
        // This class does not override Hide, so this is PanelCommon's Hide.
        Hide();
    }

    /// <summary>
    /// 开始时
    /// </summary>
    void Start()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80474);
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(80475);
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(81554);
        txtLabel4.text = DataTableManager.Instance.GetTxtDataByID(81555);
        // Replies to gift-box requests are routed to this panel; any callback assigned earlier is
        // replaced.
        NetworkManager.Instance.acquireGiftBox.OnTRCallBack = OnAcquireGiftBoxReply;
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
        {
            // Records this panel as the main menu's current panel type, when the main menu exists.
            MainMenuPanel.Instance.panelType = PANELTYPE.ExchangeAwardPanel;
        }
        tipLabel.text = Player.Instance.PPTL.giftboxTipText;
        // The WeChat row is shown only when that text is not empty.
        if (Player.Instance.PPTL.giftboxWechatText != string.Empty)
        {
            wechatObj.SetActive(true);
            wechatLabel.text = Player.Instance.PPTL.giftboxWechatText;
        }
        else
        {
            wechatObj.SetActive(false);
        }
        // Any code typed earlier is cleared on every open.
        idInput.value = string.Empty;
        base.Show();

        // After showing, BoonActivePanel is asked to update its selection state.
        BoonActivePanel.Instance.SetSelectPanelState();
    }

    /// <summary>
    /// 复制微信号
    /// </summary>
    public void ClipWechat()
    {
        // Copies the displayed label text, which is the value Show set.
        ClipboardManager.CopyToClipboard(wechatLabel.text);
    }

    /// <summary>
    /// 兑换按钮
    /// </summary>
    public void ExchangeButton()
    {
        // Empty input shows a notice and sends nothing; the text is not trimmed, so spaces alone
        // are sent as typed.
        if (idInput.value == string.Empty)
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81171));
            }
        }
        else
        {
            AcquireGiftBoxMsg msg = new AcquireGiftBoxMsg();
            msg.giftboxid = idInput.value;
            NetworkManager.Instance.acquireGiftBox.SendMessage(msg);
        }
    }

    /// <summary>
    /// 获取礼包回复
    /// </summary>
    /// <param name="reply">回应</param>
    public void OnAcquireGiftBoxReply(AcquireGiftBoxMsgReply reply)
    {
        // Only "ok" clears the input. Each known error string maps to its own notice, any other
        // result shows nothing, and notices appear only when NoticePanel exists.
        if (reply.result == "ok")
        {
            idInput.value = string.Empty;
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81172));
            }
        }
        else if (reply.result == "errorid")
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81173));
            }
        }
        else if (reply.result == "enddate")
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81174));
            }
        }
        else if (reply.result == "acquireed")
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81175));
            }
        }
        else if (reply.result == "maxtime")
        {
            if (NoticePanel.Instance != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(81176));
            }
        }
    }
}
