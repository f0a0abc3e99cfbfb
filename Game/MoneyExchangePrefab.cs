/*
 * Fills one recharge cell from a PayData record and sends the purchase when its button is pressed.
 * UpdateInfo stores the record in myInfo, picks the description text and first-pay badge, then
 * branches on myInfo.type to set the icon, price, corner badge and which button groups show.
 * OnExchange and StartExchange later read that same myInfo, so UpdateInfo must run before any
 * click. Prices for types 1, 4 and 5 come from the player's Google SKU dictionary when the product
 * identifier is found there, otherwise from cost.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 充值界面单个cell脚本
public class MoneyExchangePrefab : MonoBehaviour
{
    public UILabel exchageNum;//获取到的钻石
    public UILabel needMoney;//需要充值的钱
    public UILabel info;//描述
    public UISprite firstPayIcon; //首充描写
    public UISprite itemBacks;//钻石贴图
    public GameObject vipFlag;//vip标记
    public UISprite commendBacks;//推荐贴图
    public GameObject exchangeBN;//兑换按钮组
    public GameObject silverCost;//白银消耗
    public UILabel needSilver;//所需白银
    public UILabel buttonTxt;//按钮上的描述
    /// <summary>
    /// Record last passed to UpdateInfo; the click handlers read id, type, cost and num from it.
    /// </summary>
    private PayData myInfo;
    
    //推荐样式贴图名字策划有可能需要添加其他样式
    private static string[] commendNames = { "Main_TuiJian"};
    /// <summary>
    /// Index 0 is used for the normal first-pay badge and index 1 when
    /// Player.Instance.isTrebleCharge is set.
    /// </summary>
    private static string[] firstPayIconName = { "Main_ShouChong", "Main_XianShiShouChong" };

	public void UpdateInfo(PayData payInfo)
    {
        myInfo = payInfo;
        string text = string.Empty;
        // The first-pay badge and text apply only when this record's id is in the configured list
        // and the player has no first-pay flag for it yet; otherwise haveId stays false and the
        // plain info text is used.
        List<int> firstPayAwardIds = GameConfigManager.gameConfig.firstpayawardids;
        bool haveId = false;
        for (int i = 0; i < firstPayAwardIds.Count; i++)
        {
            if (myInfo.id == firstPayAwardIds[i])
            {
                if (!Player.Instance.ContainsFirstPayFlag(myInfo.id))
                {
                    firstPayIcon.gameObject.SetActive(true);
                    if (Player.Instance.isTrebleCharge)
                    {
                        text = DataTableManager.Instance.GetTxtDataByID(myInfo.trebleChargeInfo);
                        firstPayIcon.spriteName = firstPayIconName[1];
                    }
                    else
                    {
                        text = DataTableManager.Instance.GetTxtDataByID(myInfo.firstPayInfo);
                        firstPayIcon.spriteName = firstPayIconName[0];
                    }
                    firstPayIcon.MakePixelPerfect();
                    haveId = true;
                }
                // Ids are matched at most once; the loop stops on the first match whether or not
                // the badge was shown.
                break;
            }
        }

        if (!haveId)
        {
            text = DataTableManager.Instance.GetTxtDataByID(myInfo.info);
            firstPayIcon.gameObject.SetActive(false);
        }
        if (myInfo.type == 1 || myInfo.type == 4 || myInfo.type == 5)//条件为月卡或者钻石兑换
        {
            itemBacks.spriteName = myInfo.iconName;
            itemBacks.MakePixelPerfect();
            if (myInfo.type == 1)//月卡
            {
                vipFlag.SetActive(true);
                vipFlag.transform.localPosition = GetVipFlagPosition(myInfo.iconName);
                exchageNum.text = payInfo.num.ToString() + DataTableManager.Instance.GetTxtDataByID(70740);//"钻石";
                needMoney.enabled = true;

                GPSkuInfo skuInfo = new GPSkuInfo();
                // The store price string is used when the product identifier is in the SKU
                // dictionary; with no entry the label becomes "US$" followed by cost.
                if (Player.Instance.PPTL.lannevikGoogleSkus.TryGetValue(myInfo.productIdentifier, out skuInfo))
                {
                    needMoney.text = skuInfo.priceString;
                }
                else
                {
                    needMoney.text = "US$" + myInfo.cost;
                }
            }
            else
            {
                vipFlag.SetActive(false);
                needMoney.enabled = true;
                
                // productIdentifierxy must hold an integer text id here; int.Parse throws
                // FormatException on anything else, and the rest of the cell is then left unset.
                exchageNum.text = DataTableManager.Instance.GetTxtDataByID(int.Parse(payInfo.productIdentifierxy));

                GPSkuInfo skuInfo = new GPSkuInfo();
                if (Player.Instance.PPTL.lannevikGoogleSkus.TryGetValue(myInfo.productIdentifier, out skuInfo))
                {
                    needMoney.text = skuInfo.priceString;
                }
                else
                {
                    needMoney.text = "US$" + myInfo.cost;
                }
            }
            
			info.text = text;
            //推荐角标处理
            if (payInfo.commendStyle == 1)
            {
				commendBacks.enabled = true;
                commendBacks.spriteName = commendNames[0];
            }
            else
            {
                commendBacks.enabled = false;
            }

            buttonTxt.text = DataTableManager.Instance.GetTxtDataByID(80486); //"兑换";
            exchangeBN.SetActive(true);
            silverCost.SetActive(false);
        }
        else if(myInfo.type == 2)//计费点
        {
            vipFlag.SetActive(false);
            itemBacks.spriteName = myInfo.iconName;
            itemBacks.MakePixelPerfect();
            exchageNum.text = payInfo.num.ToString()+DataTableManager.Instance.GetTxtDataByID(70758);//"金币";
            needMoney.enabled = true;
            // Type 2 is priced in in-game currency, so needMoney shows cost plus a text-table
            // suffix instead of a store price, and the exchange button group is hidden below.
            needMoney.text = payInfo.cost.ToString() + DataTableManager.Instance.GetTxtDataByID(80540);//"钻石";
            info.width = 290;
            info.text = text;
            //推荐角标处理
            if (payInfo.commendStyle == 1)
            {
                commendBacks.enabled = true;
                commendBacks.spriteName = commendNames[0];
            }
            else
            {
                commendBacks.enabled = false;
            }

            buttonTxt.text = DataTableManager.Instance.GetTxtDataByID(80486); //"兑换";
            exchangeBN.SetActive(false);
            silverCost.SetActive(false);
        }
        else if (myInfo.type == 3)//白银兑换
        {
            vipFlag.SetActive(false);
            itemBacks.spriteName = myInfo.iconName;
            itemBacks.MakePixelPerfect();
            exchageNum.text = payInfo.num.ToString() + DataTableManager.Instance.GetTxtDataByID(70740);//"钻石";
            needMoney.enabled = false;
            // Type 3 overrides the first-pay choice made above: it shows the plain info text,
            // hides the badge, and the price moves to needSilver.
            info.text = DataTableManager.Instance.GetTxtDataByID(myInfo.info);
			firstPayIcon.gameObject.SetActive(false);
            //推荐角标处理
            if (payInfo.commendStyle == 1)
            {
                commendBacks.enabled = true;
                commendBacks.spriteName = commendNames[0];
            }
            else
            {
                commendBacks.enabled = false;
            }

            buttonTxt.text = DataTableManager.Instance.GetTxtDataByID(80478); //"购买";
            exchangeBN.SetActive(true);
            silverCost.SetActive(true);
            needSilver.text = payInfo.cost.ToString();
        }
    }

    //计算vip显示的位置
    private Vector3 GetVipFlagPosition(string spriteName)
    {
        // Keyed on the icon sprite name so the VIP flag sits on each icon; unknown names fall back
        // to the same offset as Main_YuanBao4.
        switch (spriteName)
        {
            case "Main_YuanBao1" :
                return new Vector3(49,36,0);
            case "Main_YuanBao2":
                return new Vector3(38, 31, 0);
            case "Main_YuanBao3":
                return new Vector3(20, 17, 0);
            case "Main_YuanBao4":
                return new Vector3(40, 14, 0);
            default:
                return new Vector3(40, 14, 0);
        }
    }

    //对应月卡掉落等等计费点对应不太一样
    public void OnExchange()
    {
        // Type 3 cells return here, so the silver confirm branch in StartExchange is reached only
        // when StartExchange is called directly.
        if (myInfo.type == 3)
        {
            return;
        }
        StartExchange();
        // The collider is off for 0.6 s after the request is sent, so taps during that window do
        // not reach the cell.
        StartCoroutine(Delay());    
    }

    //改为统一兑换途径
    public void StartExchange()
    {
        if (myInfo.type == 3)
        {
            // Silver purchases go through MoneyExchangePanel's confirm dialog instead of sending a
            // pay message here.
            MoneyExchangePanel.Instance.ShowMakesurePanel(myInfo.id, myInfo.cost, myInfo.num);
            return;
        }

        Messages.PayMsg msg = new Messages.PayMsg();
        
        msg.id = myInfo.id;
        msg.type = "LANNEVIK_ANDROID";

        NetworkManager.Instance.pay.SendMessage(msg);
    }


    //0.6秒delay
    IEnumerator Delay()
    {
        transform.GetComponent<BoxCollider>().enabled = false;
        yield return new WaitForSeconds(0.6f);
        transform.GetComponent<BoxCollider>().enabled = true;
    }
}
