/*
 * Displays one daily task or achievement row: name, description, up to three reward icons,
 * progress text, and one of a claim button, go button or finished mark. It also handles that row's
 * buttons. UpdateInfo and UpdateAchInfo store the record and set myType to 1 or 2.
 * SendGetAwardMessage and GoFinish read that stored record, so one of the update methods must run
 * before either of them. Claiming sends a daily or achievement award message through
 * NetworkManager unless the bag is full.
 */
using UnityEngine;

public class TaskCellPrefab : MonoBehaviour
{
    public bool isDailyData;
    public UILabel taskName;
    public UILabel taskDescribe;
    /// <summary>
    /// Reward icon slots. Indices 0 to 2 are accessed, so at least three entries, each with a
    /// ShowItemInfo component, are needed.
    /// </summary>
    public GameObject[] showItem;
    public UILabel scheduleLB;
    public GameObject getBN;
    public GameObject goBN;
    public GameObject finishPic;

    private DailyTaskDataEx myInfo;
    private AchievementDataEx myAchInfo;
    /// <summary>
    /// Set to 1 by UpdateInfo and 2 by UpdateAchInfo. It decides which stored record and which
    /// message SendGetAwardMessage uses.
    /// </summary>
    private int myType;

	/// <summary>
	/// Draws a daily task. A positive score takes the first reward slot and the award columns fill
	/// the rest. The state area is then chosen from schedule, times and awardTimes.
	/// </summary>
	public void UpdateInfo(DailyTaskDataEx taskInfo) {
        myInfo = taskInfo;
        myAchInfo = null;
        myType = 1;
		taskName.text = DataTableManager.Instance.GetTxtDataByID(taskInfo.name);
		taskDescribe.text = DataTableManager.Instance.GetTxtDataByID(taskInfo.describe);
        // The three award columns are packed into arrays so one loop can walk them by index.
        int[] awardTypeList = new int[] { taskInfo.awardType0, taskInfo.awardType1, taskInfo.awardType2 };
        int[] itemList = new int[] { taskInfo.item0, taskInfo.item1, taskInfo.item2 };
        int[] numList = new int[] { taskInfo.num0, taskInfo.num1, taskInfo.num2 };
        int showIndex = 0;
        // Hides all slots first, so slots this record does not use do not keep an earlier row's
        // rewards.
        for (int j = 0; j < 3; j++) {
            showItem[j].SetActive(false);
        }
        // A positive score takes slot 0 as item 30104 with the score as its count, and award
        // columns then start at slot 1.
        if (0 < taskInfo.score) {
            showIndex = 1;
            showItem[0].SetActive(true);
            ShowItemInfo tmpInfo0 = showItem[0].GetComponent<ShowItemInfo>();
            tmpInfo0.showName = true;
            int num = taskInfo.score;
            if(num <= 0) {
                num = 1;
            }
            tmpInfo0.Init(30104, num);
        }
        // i is the display slot and index the award column. i advances only for columns whose type
        // is not -1, so skipped columns leave no gap. Example: score 10 and types {-1, 1, 0} give
        // slot 0 the score, slot 1 money and slot 2 the item from column 2. With a score present,
        // at most two award columns fit.
        for (int i = showIndex, index = 0; i < 3 && index < 3; index++) {
            if (awardTypeList[index] != -1) {
                showItem[i].SetActive(true);
                // Type 0 shows the configured item. Types 1, 2, 3, 5 and 6 map to fixed
                // CommonItemID currencies and ignore the item column.
                if (awardTypeList[index] == 0) {
                    ShowItemInfo tmpInfo = showItem[i].GetComponent<ShowItemInfo>();
                    tmpInfo.showName = true;
                    int num = numList[index];
                    // Counts of zero or less are shown as 1.
                    if (num <= 0) {
                        num = 1;
                    }
                    tmpInfo.Init(itemList[index], num);
                }
                else if (awardTypeList[index] == 1) {
                    ShowItemInfo tmpInfo = showItem[i].GetComponent<ShowItemInfo>();
                    tmpInfo.showName = true;
                    int num = numList[index];
                    if (num <= 0) {
                        num = 1;
                    }
                    tmpInfo.Init(CommonItemID.money, num);
                }
                else if (awardTypeList[index] == 2) {
                    ShowItemInfo tmpInfo = showItem[i].GetComponent<ShowItemInfo>();
                    tmpInfo.showName = true;
                    int num = numList[index];
                    if (num <= 0) {
                        num = 1;
                    }
                    tmpInfo.Init(CommonItemID.gold, num);
                }
                else if (awardTypeList[index] == 3) {
                    ShowItemInfo tmpInfo = showItem[i].GetComponent<ShowItemInfo>();
                    tmpInfo.showName = true;
                    int num = numList[index];
                    if (num <= 0) {
                        num = 1;
                    }
                    tmpInfo.Init(CommonItemID.jjcMoney, num);
                }
                else if (awardTypeList[index] == 5) {
                    ShowItemInfo tmpInfo = showItem[i].GetComponent<ShowItemInfo>();
                    tmpInfo.showName = true;
                    int num = numList[index];
                    if (num <= 0) {
                        num = 1;
                    }
                    tmpInfo.Init(CommonItemID.bountyMoney, num);
                }
                else if (awardTypeList[index] == 6) {
                    ShowItemInfo tmpInfo = showItem[i].GetComponent<ShowItemInfo>();
                    tmpInfo.showName = true;
                    int num = numList[index];
                    if (num <= 0) {
                        num = 1;
                    }
                    tmpInfo.Init(CommonItemID.luckydrawPoint, num);
                }
                i++;
            }
        }
        // Not yet done: shows the progress text and goBN.
        if(taskInfo.schedule < taskInfo.times) {
            scheduleLB.gameObject.SetActive(true);
            scheduleLB.text = DataTableManager.Instance.GetTxtDataByID(81482) + ": " + taskInfo.schedule.ToString() + "/" + taskInfo.times.ToString();
            getBN.gameObject.SetActive(false);
            goBN.gameObject.SetActive(true);
            finishPic.SetActive(false);
        }
        else {
            // Done with awardTimes 0 means the reward is unclaimed, so the claim button shows.
            // Otherwise the finished mark replaces the progress text and buttons.
            if(taskInfo.awardTimes == 0) {
                scheduleLB.gameObject.SetActive(true);
                long tmpNum = 0;
                // Here schedule is already at least times, so the shown count is capped at times.
                // Example: schedule 7 with times 5 shows 5/5.
                if (taskInfo.schedule >= taskInfo.times) {
                    tmpNum = taskInfo.times;
                }
                else {
                    tmpNum = taskInfo.schedule;
                }
                scheduleLB.text = DataTableManager.Instance.GetTxtDataByID(81482) + ": " + tmpNum.ToString() + "/" + taskInfo.times.ToString();
                getBN.gameObject.SetActive(true);
                goBN.gameObject.SetActive(false);
                finishPic.SetActive(false);
            }
            else {
                scheduleLB.gameObject.SetActive(false);
                getBN.gameObject.SetActive(false);
                goBN.gameObject.SetActive(false);
                finishPic.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Draws an achievement like UpdateInfo, but without a score slot. Progress and buttons depend
    /// on behaviorName, schedule, times, taskIndex and awardTimes, and goBN is always hidden.
    /// </summary>
    public void UpdateAchInfo(AchievementDataEx achieveInfo) {
        myInfo = null;
        myAchInfo = achieveInfo;
        myType = 2;
        taskName.text = DataTableManager.Instance.GetTxtDataByID(achieveInfo.name);
        taskDescribe.text = DataTableManager.Instance.GetTxtDataByID(achieveInfo.describe);
        int[] awardTypeList = new int[] { achieveInfo.awardType0, achieveInfo.awardType1, achieveInfo.awardType2 };
        int[] itemList = new int[] { achieveInfo.item0, achieveInfo.item1, achieveInfo.item2 };
        int[] numList = new int[] { achieveInfo.num0, achieveInfo.num1, achieveInfo.num2 };
        int showIndex = 0;
        for (int j = 0; j < 3; j++) {
            showItem[j].SetActive(false);
        }
        for (int i = showIndex, index = 0; i < 3 && index < 3; index++) {
            if (awardTypeList[index] != -1) {
                showItem[i].SetActive(true);
                if (awardTypeList[index] == 0) {
                    ShowItemInfo tmpInfo = showItem[i].GetComponent<ShowItemInfo>();
                    tmpInfo.showName = true;
                    int num = numList[index];
                    if (num <= 0) {
                        num = 1;
                    }
                    tmpInfo.Init(itemList[index], num);
                }
                else if (awardTypeList[index] == 1) {
                    ShowItemInfo tmpInfo = showItem[i].GetComponent<ShowItemInfo>();
                    tmpInfo.showName = true;
                    int num = numList[index];
                    if (num <= 0) {
                        num = 1;
                    }
                    tmpInfo.Init(CommonItemID.money, num);
                }
                else if (awardTypeList[index] == 2) {
                    ShowItemInfo tmpInfo = showItem[i].GetComponent<ShowItemInfo>();
                    tmpInfo.showName = true;
                    int num = numList[index];
                    if (num <= 0) {
                        num = 1;
                    }
                    tmpInfo.Init(CommonItemID.gold, num);
                }
                else if (awardTypeList[index] == 3) {
                    ShowItemInfo tmpInfo = showItem[i].GetComponent<ShowItemInfo>();
                    tmpInfo.showName = true;
                    int num = numList[index];
                    if (num <= 0) {
                        num = 1;
                    }
                    tmpInfo.Init(CommonItemID.jjcMoney, num);
                }
                else if (awardTypeList[index] == 5) {
                    ShowItemInfo tmpInfo = showItem[i].GetComponent<ShowItemInfo>();
                    tmpInfo.showName = true;
                    int num = numList[index];
                    if (num <= 0) {
                        num = 1;
                    }
                    tmpInfo.Init(CommonItemID.bountyMoney, num);
                }
                else if (awardTypeList[index] == 6) {
                    ShowItemInfo tmpInfo = showItem[i].GetComponent<ShowItemInfo>();
                    tmpInfo.showName = true;
                    int num = numList[index];
                    if (num <= 0) {
                        num = 1;
                    }
                    tmpInfo.Init(CommonItemID.luckydrawPoint, num);
                }
                i++;
            }
        }
        // For "jjcPositon" the test is reversed: a schedule from 1 to times counts as reached,
        // while 0 or a value above times counts as not reached.
        if (achieveInfo.behaviorName == "jjcPositon") {
			if (achieveInfo.schedule > achieveInfo.times || achieveInfo.schedule == 0) {
                scheduleLB.gameObject.SetActive(true);
                // Targets of 1000 or more are shown as a fixed 0/1 or 1/1 instead of the raw
                // numbers.
                if(achieveInfo.times < 1000) {
					scheduleLB.text = DataTableManager.Instance.GetTxtDataByID(81482) + ": " + (achieveInfo.schedule).ToString() + "/" + achieveInfo.times.ToString();
                }
                else {
                    scheduleLB.text = DataTableManager.Instance.GetTxtDataByID(81482) + ": 0/1";
                }
                getBN.gameObject.SetActive(false);
                goBN.gameObject.SetActive(false);
                finishPic.SetActive(false);
            }
            else {
                // When reached and taskIndex equals awardTimes, the reward can be claimed.
                // Otherwise the finished mark shows.
                if (achieveInfo.taskIndex == achieveInfo.awardTimes) {
                    scheduleLB.gameObject.SetActive(true);
                    long tmpNum = 0;
					// In this branch schedule never exceeds times, so the text reads times/times.
					// Example: schedule 3 with times 10 shows 10/10.
					if (achieveInfo.schedule <= achieveInfo.times) {
                        tmpNum = achieveInfo.times;
                    }
                    else {
                        tmpNum = achieveInfo.schedule;
                    }
                    if(achieveInfo.times < 1000) {
                        scheduleLB.text = DataTableManager.Instance.GetTxtDataByID(81482) + ": " + (tmpNum).ToString() + "/" + achieveInfo.times.ToString();
                    }
                    else {
                        scheduleLB.text = DataTableManager.Instance.GetTxtDataByID(81482) + ": 1/1";
                    }
                    getBN.gameObject.SetActive(true);
                    goBN.gameObject.SetActive(false);
                    finishPic.SetActive(false);
                }
                else {
                    scheduleLB.gameObject.SetActive(false);
                    getBN.gameObject.SetActive(false);
                    goBN.gameObject.SetActive(false);
                    finishPic.SetActive(true);
                }
            }
            // Returns so the general progress rules below are not applied on top of this result.
            return;
        }
        // General rule: a schedule below times is in progress, shown as text with no button.
        if (achieveInfo.schedule < achieveInfo.times) {
            scheduleLB.gameObject.SetActive(true);
            // "equip4CardAwakeLevel" also uses the fixed 0/1 and 1/1 text, the same as targets of
            // 1000 or more.
            if (achieveInfo.times < 1000 && achieveInfo.behaviorName != "equip4CardAwakeLevel") {
                scheduleLB.text = DataTableManager.Instance.GetTxtDataByID(81482) + ": " + (achieveInfo.schedule).ToString() + "/" + achieveInfo.times.ToString();
            }
            else {
				scheduleLB.text = DataTableManager.Instance.GetTxtDataByID(81482) + ": 0/1";
            }
            getBN.gameObject.SetActive(false);
            goBN.gameObject.SetActive(false);
            finishPic.SetActive(false);
        }
        else {
            // Once reached, the reward is claimable when taskIndex equals awardTimes. Otherwise
            // the row is marked finished.
            if (achieveInfo.taskIndex == achieveInfo.awardTimes) {
                scheduleLB.gameObject.SetActive(true);
                long tmpNum = 0;
                if (achieveInfo.schedule >= achieveInfo.times) {
                    tmpNum = achieveInfo.times;
                }
                else {
                    tmpNum = achieveInfo.schedule;
                }
                if (achieveInfo.times < 1000 && achieveInfo.behaviorName != "equip4CardAwakeLevel") {
                    scheduleLB.text = DataTableManager.Instance.GetTxtDataByID(81482) + ": " + (tmpNum).ToString() + "/" + achieveInfo.times.ToString();
                }
                else {
                    scheduleLB.text = DataTableManager.Instance.GetTxtDataByID(81482) + ": 1/1";
                }
                getBN.gameObject.SetActive(true);
                goBN.gameObject.SetActive(false);
                finishPic.SetActive(false);
            }
            else {
                scheduleLB.gameObject.SetActive(false);
                getBN.gameObject.SetActive(false);
                goBN.gameObject.SetActive(false);
                finishPic.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Claims the reward for the record stored by the last update call.
    /// </summary>
    public void SendGetAwardMessage() {
        // A full bag opens the bag-full panel and sends nothing.
        if (Player.Instance.BagFull()) //扩展背包
        {
            ShowPanel.Inst.ShowBagFullPanel();
            return;
        }
        // myType 1 claims the daily task by its id. Any other value takes the achievement path
        // using myAchInfo.
        if (myType == 1) {
            Messages.DailyLimitAwardMsg msg = new Messages.DailyLimitAwardMsg();
            msg.id = myInfo.id;
            NetworkManager.Instance.dailyAward.SendMessage(msg);
        }
        else {
            Messages.GetAchievementMsg msg = new Messages.GetAchievementMsg();
            msg.id = myAchInfo.id;
            NetworkManager.Instance.achievementAward.SendMessage(msg);
        }
    }

    /// <summary>
    /// Opens the panel given by the daily task's finishPanel value. For achievements it does
    /// nothing.
    /// </summary>
    public void GoFinish() {
        if (myType == 1) {
            PANELTYPE finishPanel = (PANELTYPE)myInfo.finishPanel;
            MainMenuPanel.Instance.OpenPanel(finishPanel);
        }
    }
}
