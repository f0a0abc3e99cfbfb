/*
 * Ends a daily-scene run. Start registers the reply handler and sets the battle panel's timer.
 * SendDailySceneEndMsg reports the result with the selected type, difficulty and token, and the
 * reply handler applies money, lucky-draw points and the first award item before showing the
 * result or fail panel after 1.5 s. Award and ItemID read per-difficulty reward values for a scene
 * type and also store them in SelectDailyHardPanel.Instance.num.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Messages;  

public class DailySceneController : MonoBehaviour
{
    public static DailySceneController instance;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        NetworkManager.Instance.dailySceneEndMsg.OnTRCallBack = OnDailySceneEndMsgReply;

        StartCoroutine(InitPanelInfo());
    }

    public void SendDailySceneEndMsg(int IsSuessce)
    {
        DailySceneEndMsg req = new DailySceneEndMsg();
        req.type = LogicManage.Instance.DailySceneType;
        req.difficylty = LogicManage.Instance.DailySceneDifficylty;
        req.victory = IsSuessce;    
        req.token = SelectDailyHardPanel.Instance.token;     
        NetworkManager.Instance.dailySceneEndMsg.SendMessage(req);
    }

    public void OnDailySceneEndMsgReply(DailySceneEndMsgReply reply)
    {
        if (reply.result == "ok")           //成功
        {
            // Battle points are overwritten only by a positive value.
            if (reply.battlePpint > 0) Player.Instance.BATTLESCROE = reply.battlePpint;

            TempItemInfos tmp = new TempItemInfos();
            //add item
            tmp = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.items);

            // Deltas are taken before the new totals are stored, so they show what this run
            // changed.
            int resultmoey = (reply.money - Player.Instance.MONEY);
            Player.Instance.SetMoney(reply.money);

            int resultluckyPoint = (reply.luckydrawPoint - Player.Instance.LuckyDrawPoint);
            Player.Instance.LuckyDrawPoint = reply.luckydrawPoint;

            // The daily-limit entry is recorded only when DailyHitDayByID returns true for this
            // scene type.
            if (Player.Instance.DailyHitDayByID(LogicManage.Instance.DailySceneType))
            {
                Player.Instance.AddDailyLimitContent("dailyScene", reply.type);
            }

            BattlePanel.Instance.rebackBt.SetActive(false);

            // Only the first deserialized item is added and shown, and its shown count comes from
            // reply.itemNum rather than the item.
            if (tmp != null && tmp.items.Length > 0)
            {
                Award itemAward = new Award();
                Player.Instance.AddItem(tmp.items[0]);
                itemAward.id = tmp.items[0].id;
                itemAward.num = reply.itemNum;
                StartCoroutine(DelayShowResule(resultmoey, resultluckyPoint, itemAward, 1.5f));
            }
            else
            {
                StartCoroutine(DelayShowResule(resultmoey, resultluckyPoint, null, 1.5f));
            }
        }
        else if (reply.result == "notvictory")
        {
            StartCoroutine(DelayShowFail(1.5f));
        }
        else if (reply.result == "errortype")
        {
            // Error replies only show a notice and stay in the scene; unknown codes do nothing.
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80140));
            }
        }
        else if (reply.result == "errortoken")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80141));
            }
        }
        else if (reply.result == "errordifficylty")
        {
            if (NoticePanel.Instance)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80142));
            }
        }
    }

    IEnumerator InitPanelInfo()
    {
        // Polls every 0.1 s until the battle panel exists.
        while (BattlePanel.Instance == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        DailySceneData data = DataTableManager.Instance.GetDailySceneDataByID(LogicManage.Instance.DailySceneType);

        if (data != null)
        {
            // Missing data or a time of zero or less leaves the timer unset.
            if (data.time > 0)
            {
                TimePanel.instance.InitTimePanel(data.time, (int)eDamageDest.eReward);
            }
        }

        BattlePanel.Instance.minMap.SetActive(false);
    }

    public void TimeOver()
    {
        //停止战斗 失败界面关闭
        SceneEventFail sef = FindObjectOfType<SceneEventFail>();
        // The fail event runs only if one exists in the scene; the player is killed either way.
        if (sef)
        {
            StartCoroutine(sef.OnEvent());
        }
        PlayerController.instance.DeathNow();
    }

    /// <summary>
    /// Returns the reward amount for difficulty 1 to 4 and stores it in
    /// SelectDailyHardPanel.Instance.num; for example, diffcult 2 returns data.hardAN. Another
    /// difficulty returns whatever num already held, and missing data returns 0 and leaves num
    /// unchanged.
    /// </summary>
    public int Award(int type, int diffcult)
    {
        DailySceneData data = DataTableManager.Instance.GetDailySceneDataByID(type);

        if (data != null)
        {
            if (diffcult == 1) SelectDailyHardPanel.Instance.num = data.normalAN;
            if (diffcult == 2) SelectDailyHardPanel.Instance.num = data.hardAN;
            if (diffcult == 3) SelectDailyHardPanel.Instance.num = data.heroAN;
            if (diffcult == 4) SelectDailyHardPanel.Instance.num = data.epicAN;


            return SelectDailyHardPanel.Instance.num;
        }
        return 0;
    }

    /// <summary>
    /// Same lookup as Award but with the AD fields, and it also writes into num.
    /// </summary>
    public int ItemID(int type, int diffcult)
    {
        DailySceneData data = DataTableManager.Instance.GetDailySceneDataByID(type);

        if (data != null)
        {
           
            if (diffcult == 1) SelectDailyHardPanel.Instance.num = data.normalAD;
            if (diffcult == 2) SelectDailyHardPanel.Instance.num = data.hardAD;
            if (diffcult == 3) SelectDailyHardPanel.Instance.num = data.heroAD;
            if (diffcult == 4) SelectDailyHardPanel.Instance.num = data.epicAD;

            return SelectDailyHardPanel.Instance.num;
        }
        return 0;
    }

    IEnumerator DelayShowResule(int money, int luckyPoint, Award awardItem, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        ShowPanel.Inst.ShowJjcResultPanel(null, money, luckyPoint,null, awardItem);
        // Scene info is released only after the panel is shown.
        SceneInfoManage.Instance.Release();
    }

    IEnumerator DelayShowFail(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        ShowPanel.Inst.ShowFailPanel();
        SceneInfoManage.Instance.Release();
    }
}
