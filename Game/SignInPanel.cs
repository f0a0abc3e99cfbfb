/*
 * Drives a 30-slot daily sign-in calendar. In Awake, SignInPanel builds one SignInItemPrefab per
 * slot and fills the reward table from the player's sign-in group. Each slot is marked as got,
 * claimable or locked, based on the saved sign-in count and on the last sign-in day compared with
 * server time. Tapping a claimable slot sends a claim through SignInPanel.GetAward. The server
 * reply updates the saved sign-in fields and redraws every slot.
 */
using UnityEngine;
using Messages;
using static GameConfig;
using System;

/// <summary>
/// Represents one calendar slot: it draws a reward icon with its claim state and routes taps either
/// to claiming or to item tips.
/// </summary>
public class SignInItemPrefab : MonoBehaviour
{
    public UISprite icon;
    public UISprite BK;
    public UISprite Bg;
    public UISprite scrap;
    public UISprite Got;
    public UILabel name;
    public UILabel numlabel;
    public UISprite salebg;
    public GameObject vip;
    public UISprite vip1;
    public GameObject box;

    public GameObject[] effects;
    public GameObject effect;

    public BaseData myItem;
    public ITEMTYPE myItemType;
    /// <summary>
    /// Starts as CanNotGet in Awake, and myItem starts unset, so taps do nothing until SetItem
    /// assigns an item.
    /// </summary>
    SIGNINAWARDTYPE saTYPE;

    void Awake()
    {
        saTYPE = SIGNINAWARDTYPE.CanNotGet;
    }

    /// <summary>
    /// Treats itemid 1 as money and 2 as gold; any other id is looked up first in the item table
    /// and then in the card table. index is the zero-based day used in the slot title.
    /// </summary>
    public void SetItem(int itemid, int num, SIGNINAWARDTYPE SATYPE,bool showVipIcon,int viplevel, int index)
    {
        saTYPE = SATYPE;

        // The count label is switched on only for positive counts.
        if (num > 0)
        {
            numlabel.gameObject.SetActive(true);
        }
        salebg.enabled = false;
        scrap.enabled = false;
        box.SetActive(false);

        vip.SetActive(showVipIcon);

        // The VIP sprite is changed only for levels below 9; higher levels keep the sprite already
        // on the object.
        if (showVipIcon &&viplevel<9)
        {
            vip1.spriteName = "Main_SigninVip_"+viplevel;
        }
        if (itemid == 1)
        {
            myItem = new BaseData();
            myItem.id = CommonItemID.money;
            staticFun.UpdateMoneyIconInfo(num, null, false, numlabel, BK, icon, Bg);

            switch(SATYPE)
            {
                case SIGNINAWARDTYPE.CanNotGet:
                    effect.SetActive(false);
                    Got.gameObject.SetActive(false);
                    break;
                case SIGNINAWARDTYPE.CanGet:
                    effect.SetActive(true);
                    // Claimable slots switch on the shared effect and the fourth element of
                    // effects, so that array needs at least four elements.
                    effects[3].SetActive(true);
                    Got.gameObject.SetActive(false);
                    break;
                case SIGNINAWARDTYPE.Got:
                    effect.SetActive(false);
                    Got.gameObject.SetActive(true);
                    break;
                default:
                    effect.SetActive(false);
                    Got.gameObject.SetActive(false);
                    break;
            }
        }
        else if (itemid == 2)
        {
            myItem = new BaseData();
            myItem.id = CommonItemID.gold;
            staticFun.UpdateGoldIconInfo(num, null, false, numlabel, BK, icon, Bg);

            switch (SATYPE)
            {
                case SIGNINAWARDTYPE.CanNotGet:
                    effect.SetActive(false);
                    Got.gameObject.SetActive(false);
                    break;
                case SIGNINAWARDTYPE.CanGet:
                    effect.SetActive(true);
                    effects[3].SetActive(true);
                    Got.gameObject.SetActive(false);
                    break;
                case SIGNINAWARDTYPE.Got:
                    effect.SetActive(false);
                    Got.gameObject.SetActive(true);
                    break;
                default:
                    effect.SetActive(false);
                    Got.gameObject.SetActive(false);
                    break;
            }
        }
        else
        {
            // myItemType starts as a non-card marker and becomes CARD only when the item table has
            // no entry for the id.
            myItemType = ITEMTYPE.SPECIALITEMBEGIN;

            BaseData tempData = DataTableManager.Instance.GetItemDataByID(itemid);
            if (tempData == null)
            {
                myItemType = ITEMTYPE.CARD;
                tempData = DataTableManager.Instance.GetCardDataByID(itemid);
            }

            if (tempData != null)
            {
                myItem = tempData;

                if (myItemType == ITEMTYPE.CARD)
                {
                    staticFun.UpdateItemIconInfo(name, BK, icon, Bg, (CardData)tempData);
                    numlabel.text = num.ToString();
                    numlabel.color = FontColorManager.instance.GetItemNameColorByStar(((CardData)tempData).star);
                }
                else
                {
                    staticFun.UpdateItemIconInfo(name, BK, icon, Bg, (ItemData)tempData);
                    numlabel.text = num.ToString();
                    numlabel.color = FontColorManager.instance.GetItemNameColorByStar(((ItemData)tempData).star);


                    // The three scrap kinds get the star-based scrap overlay.
                    if (((ItemData)tempData).itemType == ITEMTYPE.EQUIPSCRAP || ((ItemData)tempData).itemType == ITEMTYPE.CARDSCRAP || ((ItemData)tempData).itemType == ITEMTYPE.DEAL_CARDSCRAP)
                    {
                        staticFun.UpdateItemScrapIcon(scrap,((ItemData)tempData).star);
                        scrap.enabled = true;
                    }

                    // Types from DEAL_BEGIN to DEAL_STUFF inclusive show the box marker; the sale
                    // background below uses the DEAL_BEGIN to DEAL_END range instead.
                    if ((int)ITEMTYPE.DEAL_BEGIN <= (int)((ItemData)tempData).itemType && (int)((ItemData)tempData).itemType <= (int)ITEMTYPE.DEAL_STUFF)
                    {
                        box.SetActive(true);
                    }
                }

                switch (SATYPE)
                {
                    case SIGNINAWARDTYPE.CanNotGet:
                        effect.SetActive(false);
                        Got.gameObject.SetActive(false);
                        break;
                    case SIGNINAWARDTYPE.CanGet:
                        effect.SetActive(true);
                        effects[3].SetActive(true);
                        Got.gameObject.SetActive(false);
                        break;
                    case SIGNINAWARDTYPE.Got:
                        effect.SetActive(false);
                        Got.gameObject.SetActive(true);
                        break;
                    default:
                        effect.SetActive(false);
                        Got.gameObject.SetActive(false);
                        break;
                }

                // The CARD test comes first, so the ItemData casts are never evaluated for card
                // data.
                if (myItemType != ITEMTYPE.CARD && (int)ITEMTYPE.DEAL_BEGIN <= (int)((ItemData)tempData).itemType && (int)((ItemData)tempData).itemType <= (int)ITEMTYPE.DEAL_END)
                {
                    salebg.enabled = true;
                    staticFun.UpdateItemSaleBg(salebg, ((ItemData)tempData).star);
                }
                else
                {
                    salebg.enabled = false;
                }
            }
            else
            {
                // An id found in neither table leaves myItem unchanged and only logs an error.
                Debug.LogError("签到奖励道具背包中未找到！id:" + itemid);
            }
        }

        // Whatever star colour was set above, the count label ends up white.
        numlabel.color = Color.white;
        //大于等于10天之后都要按两位显示
        string str = (index + 1) >= 10 ? (index + 1).ToString() : " " + (index + 1) + " ";
        name.text = DataTableManager.Instance.GetTxtDataByID(80413) + str + DataTableManager.Instance.GetTxtDataByID(80414);
        name.color = new Color32(125, 178, 209, 255);
    }

    /// <summary>
    /// Claims only when an item is assigned and the slot is CanGet; if the bag is full, the
    /// bag-full panel opens instead of the request being sent.
    /// </summary>
    public void GetSignInAward()
    {
        if (myItem == null || saTYPE != SIGNINAWARDTYPE.CanGet)
        {
            return;
        }
        //检测背包是否已满
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }

        SignInPanel.Instance.GetAward();
    }

    public void ShowItemTips()
    {
        // Shows tips only for locked or already-claimed slots, so tapping a claimable slot never
        // opens tips.
        if (myItem == null || 
            (saTYPE != SIGNINAWARDTYPE.CanNotGet && saTYPE != SIGNINAWARDTYPE.Got))
        {
            return;
        }

        TipsPanel.Instance.ShowItemTipsAtCurPos(myItem.id, false);
    }

    public void HidePanel()
    {
        TipsPanel.Instance.Hide();
    }
}

public class SignInPanel : PanelCommon
{
    private static SignInPanel instance;

    public GameObject signinPrefab;
    public UIGrid signinInfo;
    public UIScrollView sv;
    /// <summary>
    /// Fixed at 30 slots, matching the 30 award entries and the 30-day wrap in UpdateSigninDays.
    /// </summary>
    private SignInItemPrefab[] itemprefabs=new SignInItemPrefab[30];
    public SigninData signindata;
    public GameObject getawardPanel;
    public ShowItemInfo signinAward;
    public SignInAward[] signinawards = new SignInAward[30];

    int viplevel;

    /// <summary>
    /// Zero-based index of the slot that can be claimed next; it stays in the range 0 to 29 for
    /// non-negative saved counts.
    /// </summary>
    int signinDays;

    public static SignInPanel Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // Slots are created once here and reused; later refreshes only call SetItem on them.
        for (int i = 0; i < 30; i++)
        {
            GameObject go = Instantiate(signinPrefab) as GameObject;
            itemprefabs[i] = go.GetComponent<SignInItemPrefab>();
            signinInfo.AddChild(go.transform);
        }
        instance = this;

        // The reward table is chosen by the player's sign-in group id; if the lookup returns null,
        // UpdateSignInAwards leaves signinawards as it was.
        signindata = DataTableManager.Instance.GetSigninDataByID(Player.Instance.PLAYERSAVEINFO.signingroupid);
        UpdateSigninDays();
        Hide();
    }

    void Start()
    {
        // From Start onward, claim replies are routed to OnSignInAwardReply.
        NetworkManager.Instance.signinAwardMsg.OnTRCallBack = OnSignInAwardReply;
    }

    public override void Show()
    {
        if (MainMenuPanel.Instance != null)
        {
            MainMenuPanel.Instance.panelType = PANELTYPE.SignInPanel;
        }
        // Rebuilds the award table before the slots are redrawn, because UpdatePrefabInfo reads
        // signinawards.
        UpdateSignInAwards(signinawards, signindata);
        base.Show();
        sv.ResetPosition();
        BoonActivePanel.Instance.SetSelectPanelState();
        UpdatePrefabInfo();
    }

    /// <summary>
    /// Brings the saved sign-in count into the range 0 to 29 by repeated subtraction: 65 becomes 35
    /// and then 5. Negative values are left unchanged.
    /// </summary>
    public void UpdateSigninDays()
    {
        signinDays = Player.Instance.PLAYERSAVEINFO.signinid;
        while (signinDays >= 30)
        {
            signinDays = signinDays - 30;
        }
    }

    /// <summary>
    /// Replaces each array element with a new SignInAward built from sd for that index; when sd is
    /// null, the existing entries are kept.
    /// </summary>
    public void UpdateSignInAwards(SignInAward[] sa, SigninData sd)
    {
        if(sd==null)
        {
            return;
        }
        for (int i = 0; i < sa.Length; i++)
        {
            sa[i] = new SignInAward();
            sa[i].award = sd.GetAward(i);
            sa[i].num = sd.GetNum(i);
        }
    }

    public void UpdatePrefabInfo()
    {
        if (signinawards == null)
        {
            return;
        }

        DateTime startTime = new DateTime(1970, 1, 1);
        // lastsignintime is read as whole seconds from the 1970 base and converted to a DateTime
        // by adding ticks.
        DateTime lastSignInTime = new DateTime(Player.Instance.PLAYERSAVEINFO.lastsignintime * TimeSpan.TicksPerSecond + startTime.Ticks);
        DateTime now = ServersTimeManage.Instance.GetCurServersTime();
        for (int i = 0; i < signinawards.Length; i++)
        {
            bool showVipIcon = false;
            if (i > itemprefabs.Length - 1)
            {
                Debug.LogError("一共" + signinawards.Length + "个奖励，只能显示" + itemprefabs.Length + "个！");
            }
            // Config indexes are one-based, so an entry with index 5 marks slot i = 4; if several
            // entries match, the last one's viplevel wins. viplevel is a field that keeps the last
            // match, but SetItem uses it only when showVipIcon is true.
            foreach (SigninAwardDoubleVipLevel svl in GameConfigManager.gameConfig.signindoubleaward)
            {
                if (svl.index == i + 1)
                {
                    showVipIcon = true;
                    viplevel = svl.viplevel;
                }
            }
         
            // Slots before signinDays are shown as claimed and slots after it as locked. The slot
            // at signinDays is claimable only if the last sign-in fell on an earlier calendar day
            // than the server's current day.
            if (i < signinDays)
            {
                itemprefabs[i].SetItem(signinawards[i].award, signinawards[i].num, SIGNINAWARDTYPE.Got,showVipIcon,viplevel,i);
            }
            else if (i == signinDays)
            {
                // Compares year, month and day rather than elapsed time, so a sign-in at 23:59
                // allows a new claim straight after midnight.
                if (lastSignInTime.Year < now.Year || (lastSignInTime.Year == now.Year && lastSignInTime.Month < now.Month) || (lastSignInTime.Year == now.Year && lastSignInTime.Month == now.Month && lastSignInTime.Day < now.Day))
                {
                    itemprefabs[i].SetItem(signinawards[i].award, signinawards[i].num, SIGNINAWARDTYPE.CanGet, showVipIcon, viplevel, i);
                }
                else
                {
                    itemprefabs[i].SetItem(signinawards[i].award, signinawards[i].num, SIGNINAWARDTYPE.CanNotGet, showVipIcon, viplevel, i);
                }

            }
            else
            {
                itemprefabs[i].SetItem(signinawards[i].award, signinawards[i].num, SIGNINAWARDTYPE.CanNotGet, showVipIcon, viplevel, i);
            }
        }
    }

    public void GetAward()
    {
        GetSigninMsg msg = new GetSigninMsg();
        NetworkManager.Instance.signinAwardMsg.SendMessage(msg);
    }

    /// <summary>
    /// On "ok", the save fields are written before UpdateSigninDays and UpdatePrefabInfo, which
    /// read them. The group id may change, so the reward table is reloaded as well. Any other
    /// result text is shown as a notice when a notice panel exists.
    /// </summary>
    public void OnSignInAwardReply(GetSigninMsgReply awardReply)
    {
        if (awardReply.result == "ok")
        {
            Player.Instance.GetAward(awardReply.getitems, true);
            GetAwardPanel.Instance.ShowAwardPanel();
            Player.Instance.PLAYERSAVEINFO.signinid = awardReply.signinid;
            Player.Instance.PLAYERSAVEINFO.signingroupid = awardReply.signingroupid;
            Player.Instance.PLAYERSAVEINFO.lastsignintime = awardReply.lasttime;
            signindata = DataTableManager.Instance.GetSigninDataByID(Player.Instance.PLAYERSAVEINFO.signingroupid);
            UpdateSignInAwards(signinawards, signindata);
            UpdateSigninDays();
            UpdatePrefabInfo();

            BoonActivePanel.Instance.UpdateChildPanelState(BOONACTIVETYPE.BoonBegin, BOONACTIVETYPE.BoonEnd);
        }
        else if (NoticePanel.Instance)
        {
            NoticePanel.Instance.ShowNotice(awardReply.result);
        }
    }

    /// <summary>
    /// Returns true under the same calendar-day test that makes the current slot claimable; it does
    /// not check the VIP level or signinDays.
    /// </summary>
    public bool IsHaveNotGetVipAward()
    {
        DateTime startTime = new DateTime(1970, 1, 1);
        DateTime lastSignInTime = new DateTime(Player.Instance.PLAYERSAVEINFO.lastsignintime * TimeSpan.TicksPerSecond + startTime.Ticks);
        DateTime now = ServersTimeManage.Instance.GetCurServersTime();

        if (lastSignInTime.Year < now.Year || (lastSignInTime.Year == now.Year && lastSignInTime.Month < now.Month) || (lastSignInTime.Year == now.Year && lastSignInTime.Month == now.Month && lastSignInTime.Day < now.Day))
        {
            return true;
        }

        return false;
    }
}
