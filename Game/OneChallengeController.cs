/*
 * Runs a boss challenge stage as a round trip with the server. BeginLkkBoss sends a start request.
 * BeginLkkBossReply, registered in Start as the network callback, stores the stage id in
 * LogicManage, switches the logic mode, keeps the server token and clears the last battle's map
 * and enemy data. EndLkkBoss later sends the result with that stage id and token, so it relies on
 * an earlier successful begin reply. EndLkkBossReply applies the first-clear reward, the daily
 * counters and the stage reward to Player, collects gained items in myItems, then opens the result
 * panel after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;

public class OneChallengeController : MonoBehaviour
{


    /// <summary>
    /// Singleton, set by the first instance to wake; later copies destroy their own GameObject in
    /// Awake.
    /// </summary>
    public static OneChallengeController Instance;
    public bool isFirstWin = false;
    /// <summary>
    /// Check value from the begin reply, sent back unchanged in EndLkkBoss.
    /// </summary>
    private int token;
    /// <summary>
    /// Holds the server's isVictory; 1 means cleared, which drives the daily counters and is passed
    /// to the result panel.
    /// </summary>
    private int isVictory;
    /// <summary>
    /// Copied from LogicManage only when a first-clear reward arrives; otherwise it keeps its
    /// previous value, starting at -1.
    /// </summary>
    public int LkkBossNum = -1;
    /// <summary>
    /// Items gained from the last end reply, shown in the result panel; cleared at the start of
    /// each successful reply.
    /// </summary>
    List<BaseItem> myItems = new List<BaseItem>();

    void Awake()
    {
        if (Instance == null)
            Instance = this;
           else
        {
            DestroyObject(gameObject);
            return;
        }
    }

    void Start()
    {
        // Routes server replies for both requests to the handlers below, so it has to run before
        // either request is sent.
        NetworkManager.Instance.beginLkkBoss.OnTRCallBack = BeginLkkBossReply;
        NetworkManager.Instance.endLkkBoss.OnTRCallBack = EndLkkBossReply;
    }
    #region 开启lkkboss
    public void BeginLkkBoss(int lkkbossID)
    {
        Messages.BeginLkkBoss message = new Messages.BeginLkkBoss();
        // Carries the boss stage id; the reply echoes it back as requestId.
        message.requestId = lkkbossID;
        NetworkManager.Instance.beginLkkBoss.SendMessage(message);
    }

    public void BeginLkkBossReply(Messages.BeginLkkBossReply reply)
    {
        if (reply.result == "ok")
        {    
             // EndLkkBoss later reads this stage id back from LogicManage.
             LogicManage.Instance.LkkBossNum = reply.requestId;//当前流客卡boss关数id boss关编号
            LogicManage.Instance.ChangeLogic(LOGICMODE.OneChallenge);
            Player.Instance.LastLkkBossID = reply.requestId;
            token = reply.token;//验证通关时的校验码
            //切下一场战斗把上一场战斗地图数据清空
            if (SceneInfoManage.Instance != null)
            {
                SceneInfoManage.Instance.ClearArr();
            }
            if (SceneObjectManager.Instance != null)
            {
                SceneObjectManager.Instance.enemyList.Clear();
            }
        }
        else if (reply.result == "errorid")
        {
            // Each error result maps to a fixed text table id; any unlisted result string shows
            // nothing.
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80144), 0);
        }
        else if (reply.result == "errornum")
		{
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80145), 0);
		}
        else if (reply.result == "errorlevel")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80129), 0);
        }
        else if (reply.result == "nodata")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80146), 0);
        }
        else if (reply.result == "surpassBagHaveItem")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(905), 0);
        }
    }
    #endregion
    #region
    /// <summary>
    /// pass is sent as isVictory; the cleared flag used later comes from the server's reply.
    /// </summary>
    public void EndLkkBoss(int pass)
    {
        Messages.EndLkkBoss message = new Messages.EndLkkBoss();
        // Stage id and token come from the last successful BeginLkkBossReply.
        message.requestId = LogicManage.Instance.LkkBossNum;
        message.isVictory = pass;
        message.token = this.token;
        NetworkManager.Instance.endLkkBoss.SendMessage(message);
    }

    public void EndLkkBossReply(Messages.EndLkkBossReply reply)
    {
        if (reply.result == "ok")
        {
            myItems.Clear();//清空背包物品
            isVictory = reply.isVictory; //当前是否通关
            
            // firstType of -1 means no first-clear reward; otherwise the reward is money of that
            // type plus a JSON item list in firstItem.
            if (reply.firstType != -1)//获取首次通关奖励
            {
                isFirstWin = true;
                Player.Instance.PLAYERSAVEINFO.lkkBossProgerss = reply.requestId; //玩家流客卡最新进度
                LkkBossNum = LogicManage.Instance.LkkBossNum;
                int ItemID = FakeItem.GetTrueItemID(reply.firstType);
                Player.Instance.AddMoneyNum(reply.firstType, reply.firstNum);
                Messages.TempItemInfos firstAwardInfos = new Messages.TempItemInfos();
                // First-clear items go straight into the bag and are not added to myItems, so the
                // result panel does not list them.
                firstAwardInfos = JsonReader.Deserialize<Messages.TempItemInfos>(reply.firstItem);
                if (firstAwardInfos != null)
                {
                    
                    for (int j = 0; j < firstAwardInfos.items.Length; j++)
                    {
                        if (firstAwardInfos.items[j] != null)
                        {
                            int preNum3 = Player.Instance.GetItemNumByExcelID(firstAwardInfos.items[j].id);
                            Player.Instance.AddItem(firstAwardInfos.items[j]);
                        }
                    }
                }
            }
                if (isVictory == 1)//通关
                {
                    // Only a cleared run raises the daily count by one and records the stage id.
                    Player.Instance.SetdailyLimitTimes("lkkBossNum", Player.Instance.GetdailyLimitTimes("lkkBossNum")+1, -1);
                    Player.Instance.AddDailyLimitContent("lkkBossNum", reply.requestId);
                }
                // 0 means no stage reward; types 1 to 10 are paid as money, and any larger type
                // means an item list in awardItem.
                if(reply.awardType != 0)
                {
                    if (reply.awardType <=10)
                    {
                        int ItemID = FakeItem.GetTrueItemID(reply.awardType);
                        BaseItem item = Player.Instance.CreateItem(ItemID);
                        // Worked before AddMoneyNum runs: with awardNum 500 and 300 already held,
                        // the listed amount is 500 - 300 = 200.
                        item.itemSaveInfo.curNum = reply.awardNum - Player.Instance.GetMoneyNum(reply.awardType);
                        if (item != null)
                        {
                            myItems.Add(item);
                        }
                        //添加货币奖励
                        Player.Instance.AddMoneyNum(reply.awardType, reply.awardNum);
                    }
                    else
                    {
                        if (reply.awardItem != string.Empty)
                        {
                            int id = -1;
                            int num = 0;
                            Messages.TempItemInfos tempInfo = new Messages.TempItemInfos();
                            // awardItem is a JSON string holding an items array.
                            tempInfo = JsonReader.Deserialize<Messages.TempItemInfos>(reply.awardItem);
                            if (tempInfo.items != null)
                            {
                                //添加道具奖励
                                for (int i = 0; i < tempInfo.items.Length; i++)
                                {
                                    // Reset each pass so an item that adds nothing is not listed
                                    // under the previous id.
                                    id = -1;
                                    ItemSaveInfo tempItem = tempInfo.items[i];
                                    int preNum = Player.Instance.GetItemNumByExcelID(tempItem.id);
                                    Player.Instance.AddItem(tempInfo.items[i]);
                                    int aftNum = Player.Instance.GetItemNumByExcelID(tempItem.id);
                                    // For example, 3 held before and 8 after gives num 5; if the
                                    // count does not rise, num is 0 or less and the item is not
                                    // listed.
                                    num = aftNum - preNum; //增加数量等于，当前数量减之前数量
                                    if (num > 0)
                                    {
                                        id = tempItem.id;
                                    }
                                    if (id > 0)
                                    {
                                        BaseItem tempload = Player.Instance.CreateItem(id);
                                        tempload.itemSaveInfo.curNum = num;//默认是获取道具的数量
                                        if (tempload != null)
                                        {
                                            myItems.Add(tempload);
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
            // The panel opens 1.5 seconds later in the coroutine and reads myItems and isVictory
            // as they are at that moment.
            StartCoroutine(OpenJjcResultPanel());
            
        }
        else if (reply.result == "errorid")
        {
            // Looks up the stage just before the requested id; its name is placed between two
            // fixed texts in the notice.
            LkkBossData lkkdata = DataTableManager.Instance.GetLkkBossDataByID(reply.requestId - 1);
            if (NoticePanel.Instance != null && lkkdata != null)
            {
                NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80148) + DataTableManager.Instance.GetTxtDataByID(lkkdata.sceneShowName) + DataTableManager.Instance.GetTxtDataByID(80149), 0);//您还未进入" + lkkdata.sceneShowName + "进入副本
            }
            

        }
        else if (reply.result == "errornum")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80145), 0);
        }
        else if (reply.result == "noinfo")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80150), 0);
        }
        else if (reply.result == "errortoken")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80141), 0);//玩家战斗校验失败
        }
    }

    IEnumerator OpenJjcResultPanel()  //延迟打开结算界面
    {
        yield return new WaitForSeconds(1.5f);
        // Shows the result panel with the collected items and the cleared flag.
        ShowPanel.Inst.ShowJjcResultPanel(myItems, isVictory);

    }
    #endregion
}
