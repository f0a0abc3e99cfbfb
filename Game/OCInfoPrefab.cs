/*
 * Renders one boss/scene cell in a scrolling challenge list and starts a challenge from it. OnInit
 * fills the cell from a LkkBossData row. That covers the boss picture, the reward icon and count,
 * the scene name, and a locked or unlocked look chosen by comparing the row id with the player's
 * saved lkkBossProgerss. GoOneChallenge then checks bag space, the same unlock rule and the
 * remaining daily attempts. Buying extra attempts goes through OneChallengePanel.Instance, and
 * when an attempt is left the row id goes to OneChallengeController.
 */
using UnityEngine;

public class OCInfoPrefab : MonoBehaviour
{
    public GameObject lockScene;
    public UITexture bossPic;
    public UITexture panelBk;
    public UITexture panelPic;
    public UISprite goButton;

    /// <summary>
    /// Row from the last OnInit call; InitBossPic and GoOneChallenge read it, so OnInit must run
    /// first.
    /// </summary>
    private LkkBossData myLkkBossData;
    /// <summary>
    /// Row with the preceding id, used only to name the scene to clear first in the locked text and
    /// the locked notice; it is looked up only when id is above 1.
    /// </summary>
    private LkkBossData finalLkkBossData;

    public UILabel unLockLevel;
    public UILabel sceneName;
    public UILabel firstWinTips;
    public UISprite firstSprite;
    public UISprite awardSprite;
    public UILabel firsrNum;
    public UILabel awardNum;
    public UILabel txtLabel1;
    public UILabel txtLabel2;
    public UILabel txtLabel3;

    /// <summary>
    /// Both are copied in OnInit: sceneNum from the row id, index from the position the list passes
    /// in.
    /// </summary>
    [HideInInspector]
    public int sceneNum;
    [HideInInspector]
    public int index;

    private int needScene;
    private LkkBossData needScenedata;

    void Awake()
    {
        txtLabel1.text = DataTableManager.Instance.GetTxtDataByID(80690) + ":";
        txtLabel2.text = DataTableManager.Instance.GetTxtDataByID(81692) + ":";
        txtLabel3.text = DataTableManager.Instance.GetTxtDataByID(80701);
    }

    /// <summary>
    /// OneChallengePanel calls this each time a pooled cell is bound to a list position, so the
    /// cell's whole visual state is set here; the first-win tip is hidden first and shown again
    /// only for the next boss.
    /// </summary>
    public void OnInit(int inIndex, LkkBossData tempData)
    {
        firstWinTips.gameObject.SetActive(false);
        myLkkBossData = tempData;
        sceneNum = myLkkBossData.id;
        index = inIndex;
        // Id 1 has no predecessor, so no previous row is looked up for it.
        if (myLkkBossData.id > 1)
        {
            finalLkkBossData = DataTableManager.Instance.GetLkkBossDataByID(myLkkBossData.id - 1);
        }
        needScenedata = myLkkBossData;
        IconData bossPicIconData = DataTableManager.Instance.GetIconDataByID(myLkkBossData.bossPic);
        if (bossPicIconData != null)
        {
            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(bossPicIconData.texture, bossPic, bossPicIconData.name));
            IconManage.instance.SetIcon(bossPicIconData.texture, bossPic, bossPicIconData.name);
        }
        else
        {
            Debug.LogError("LKKBoss图片错乱：" + DataTableManager.Instance.GetTxtDataByID(myLkkBossData.sceneShowName));
        }
        bossPic.gameObject.SetActive(true);

        IconData iconIconData = DataTableManager.Instance.GetIconDataByID(tempData.iconID);
        if (iconIconData != null)
        {
            StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(iconIconData.atlas, awardSprite, iconIconData.name, false));
        }
        awardNum.text = tempData.passItemNum.ToString();

        float sceneNamePosX = sceneName.gameObject.transform.localPosition.x;
        float awardNumPy = awardNum.gameObject.transform.localPosition.y;
        // The count label moves left as the number gets wider: below 10000 it sits 23 units right
        // of the scene name's x, from 10000 to 99999 at 13, from 100000 at 3; e.g. passItemNum
        // 50000 gives sceneName x + 13.
        if (tempData.passItemNum >= 10000)
        {
            if (tempData.passItemNum >= 100000)
            {
                awardNum.gameObject.transform.localPosition = new Vector3(sceneNamePosX + 3, awardNumPy);
            }
            else
            {
                awardNum.gameObject.transform.localPosition = new Vector3(sceneNamePosX + 13, awardNumPy);
            }
        }
        else
        {
            awardNum.gameObject.transform.localPosition = new Vector3(sceneNamePosX + 23, awardNumPy);
        }

        sceneName.text = string.Empty + DataTableManager.Instance.GetTxtDataByID(myLkkBossData.sceneShowName);

        // A row is playable when its id is at most one past progress: with lkkBossProgerss 4, ids
        // 1 to 5 are unlocked, and id 5, the next uncleared boss, also shows its first-clear
        // reward amount.
        if (myLkkBossData.id <= Player.Instance.PLAYERSAVEINFO.lkkBossProgerss + 1)
        {
            lockScene.SetActive(false);
            bossPic.color = Color.white;
            panelBk.color = Color.white;
            panelPic.color = Color.white;
            goButton.gameObject.SetActive(true);
            if (myLkkBossData.id == Player.Instance.PLAYERSAVEINFO.lkkBossProgerss + 1)
            {
                firstWinTips.gameObject.SetActive(true);
                firstWinTips.text = myLkkBossData.firstItemNum.ToString();
            }
        }
        else
        {
            if (Player.Instance.PLAYERSAVEINFO.lkkBossProgerss < myLkkBossData.id)
            {
                if (finalLkkBossData != null)
                {
                    unLockLevel.text = string.Format(DataTableManager.Instance.GetTxtDataByID(81391), DataTableManager.Instance.GetTxtDataByID(finalLkkBossData.sceneShowName));
                }
            }
            // Locked rows are darkened and lose the go button.
            lockScene.SetActive(true);
            bossPic.color = Color.black;
            panelBk.color = Color.black;
            panelPic.color = Color.black;
            goButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reloads only the boss texture, from the row set by OnInit.
    /// </summary>
    public void InitBossPic()
    {
        IconData bossPicIconData = DataTableManager.Instance.GetIconDataByID(myLkkBossData.bossPic);
        StaticInstance.Instance.StartCoroutine(IconManage.instance.SetIcon(bossPicIconData.texture, bossPic));
    }

    /// <summary>
    /// Go button handler; each failed check returns early, so one press shows at most one message.
    /// </summary>
    public void GoOneChallenge()
    {
        if (Player.Instance.BagFull())
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        // Same unlock rule as in OnInit, checked again before entering.
        if (Player.Instance.PLAYERSAVEINFO.lkkBossProgerss + 1 < myLkkBossData.id)
        {
            if (NoticePanel.Instance != null)
            {
                if (finalLkkBossData != null)
                {
                    NoticePanel.Instance.ShowNotice(string.Format(DataTableManager.Instance.GetTxtDataByID(81392), DataTableManager.Instance.GetTxtDataByID(finalLkkBossData.sceneShowName)), 0);
                }
            }
            return;
        }

        VIPAward vipAward = DataTableManager.Instance.GetVipDataByLevel(Player.Instance.VipLevel);
        // Daily attempts are the configured base plus attempts bought today, minus attempts used:
        // base 3, bought 1 and used 4 leaves 0.
        var sumCount = GameConfigManager.gameConfig.dailyLkkBossNum + Player.Instance.GetdailyLimitTimes("buyLkkBossNum");
        var leftCount = sumCount - Player.Instance.GetdailyLimitTimes("lkkBossNum");
        if (leftCount <= 0)
        {
            var haveBuyCount = Player.Instance.GetdailyLimitTimes("buyLkkBossNum");
            // Still under today's VIP purchase cap, so the purchase confirmation is opened through
            // the panel.
            if (haveBuyCount < vipAward.buyLkkBossNum)
            {
                OneChallengePanel.Instance.BuyLkkBossCount();
            }
            else
            {
                int nextCouldBuyCountNeedVipLevel = -1;
                int nextCouldBuyCountNum = 0;
                int nextNeedExp = 0;
                // Finds the lowest higher VIP level, up to 15, whose purchase cap exceeds the
                // current one, and reports that level, the VIP exp still needed and the new cap.
                // If the current cap is 2 and level 5 is the first with 3, level 5 is reported.
                for (var lv = Player.Instance.VipLevel + 1; lv <= 15; lv++)
                {
                    var nextVipAward = DataTableManager.Instance.GetVipDataByLevel(lv);
                    if (nextVipAward.buyLkkBossNum > vipAward.buyLkkBossNum)
                    {
                        nextCouldBuyCountNeedVipLevel = lv;
                        nextCouldBuyCountNum = nextVipAward.buyLkkBossNum;
                        nextNeedExp = nextVipAward.needExp - Player.Instance.VipExp;
                        break;
                    }
                }
                if (nextCouldBuyCountNeedVipLevel != -1)
                {
                    if (ShowPanel.Inst)
                    {
                        ShowPanel.Inst.ShowGoPayPanel(string.Format(DataTableManager.Instance.GetTxtDataByID(81393), nextCouldBuyCountNeedVipLevel, nextNeedExp, nextCouldBuyCountNum));
                    }
                }
                else
                {
                    NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80145), 0);
                }
            }
            return;
        }
        // Reached only with attempts left; the controller receives the row id.
        if (OneChallengeController.Instance != null)
        {
            OneChallengeController.Instance.BeginLkkBoss(myLkkBossData.id);
        }
    }
}
