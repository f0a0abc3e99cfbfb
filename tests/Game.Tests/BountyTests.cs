/*
 * Follows one role through the bounty panel. The first task is drawn on opening, a low-quality
 * task is redrawn for gold, and an accept is refused while saved tokens are short. An accept then
 * pays money, items and conch tokens, and with no tokens left a buy window opens instead. Tokens
 * are changed by rewriting the saved role file, so the server sees the change while the client
 * keeps its own count. The star award is claimed once, then refused both as a repeat and as an
 * unreached step.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Bounty tasks from the city: the first task drawn, a refresh for gold, a task done for tokens and paid, too few tokens.
public class BountyTests
{
    [Fact]
    public void BountyPanel_FirstTaskFree_RefreshForGold_AcceptPaysForTokens_NoTokensLeftOpensTheBuyWindow()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("bounty1", "张文远");
            // need is the day's bounty count, halved with integer division between 12:00 and 13:59
            // UTC. For example, 10 gives 5 at hour 12 and 10 at hour 9.
            int hour = DateTime.UtcNow.Hour, need = GameConfigManager.gameConfig.bountyTimesDaily / (hour >= 12 && hour < 14 ? 2 : 1);
            // Setting the recovery moment to now means no tokens are regained during the test.
            client.SetRole("张文远", r => { r["gold"] = 50; r["bountytokencount"] = need; r["bountyrecovertime"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(); });
            client.Do("click MainWindow.ShowBountyTaskPanel");
            BountyTaskPanel panel = BountyTaskPanel.Instance;
            // Opening the panel draws the first task. BountyTask above 0 shows it arrived, and it
            // must match the saved bountytask.
            Assert.True(client.Until(() => panel.IsShow() && Player.Instance.BountyTask > 0, 5), client.ToString());
            Assert.Equal(Player.Instance.BountyTask, (int)client.Role("张文远")["bountytask"]);
            Assert.Equal(50, Player.Instance.GOLD);
            // The title is the text looked up by the task row's name id.
            Assert.Equal(DataTableManager.Instance.GetTxtDataByID(DataTableManager.Instance.GetBountyTaskData(Player.Instance.BountyTask).name), panel.ulTitleName.text);

            // a task below five stars is drawn again for the shown price
            if (DataTableManager.Instance.GetBountyTaskData(Player.Instance.BountyTask).quality < 5)
            {
                // The price is read from the panel before the click, so the check follows whatever
                // the panel shows.
                int cost = panel.nCostGold;
                client.Do("click BountyTaskPanel.RefreshTask");
                Assert.True(client.Until(() => Player.Instance.GOLD == 50 - cost, 5), client.ToString());
                Assert.Equal(50 - cost, (int)client.Role("张文远")["gold"]);
            }

            // tokens spent elsewhere: the server refuses the task, and the panel lets it be accepted again
            JObject held = client.Role("张文远");
            // One token short in the saved file only. The server refuses with notice 81028, while
            // the accept button stays active.
            held["bountytokencount"] = need - 1;
            Client.WriteWhole(client.RoleFile(held), held.ToString());
            client.Do("click BountyTaskPanel.AcceptTask");
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(81028), 5), client.ToString());
            Assert.True(panel.ubAccept.gameObject.activeSelf);
            client.Do("click NoticePanel.ClickOK");
            // The count is restored before the real accept.
            held["bountytokencount"] = need;
            Client.WriteWhole(client.RoleFile(held), held.ToString());

            BountyTaskData task = DataTableManager.Instance.GetBountyTaskData(Player.Instance.BountyTask);
            // Expected money is the current money plus the scene drop money times the task's
            // moneyCoefficient, truncated by the int cast.
            int money = Player.Instance.MONEY + (int)(Player.Instance.GetSceneDropMoney() * task.moneyCoefficient);
            int items = Player.Instance.GetItemNumByExcelID(task.item) + task.itemNum;
            client.Do("click BountyTaskPanel.AcceptTask");
            Assert.True(client.Until(() => Player.Instance.BountyMoney == task.conch && panel.ulConchCount.text == task.conch.ToString(), 10), client.ToString());
            JObject role = client.Role("张文远");
            Assert.Equal(task.conch, (int)role["bountyMoney"]);
            Assert.Equal(money, (int)role["money"]);
            Assert.Equal(money, Player.Instance.MONEY);
            Assert.True(money > 0);
            Assert.Equal(items, (int)((JArray)role["items"]).Single(i => (int)i["id"] == task.item)["curNum"]);
            Assert.Equal(items, Player.Instance.GetItemNumByExcelID(task.item));
            // This accept spends the whole count set above, leaving 0 both saved and on the
            // client.
            Assert.Equal(0, (int)role["bountytokencount"]);
            Assert.Equal(0, Player.Instance.BountyCount);
            Assert.Equal((int)role["bountytask"], Player.Instance.BountyTask);

            // no tokens left: the client offers to buy them and the server keeps the task
            client.Do("click BountyTaskPanel.AcceptTask");
            // With no tokens, the client opens the buy window instead of sending. After 30 frames
            // the saved bountyMoney is unchanged, so no second payout happened.
            Assert.True(client.Until(() => ExchangeOrUseMakeSurePanel.Instance != null && ExchangeOrUseMakeSurePanel.Instance.IsShow(), 5), client.ToString());
            client.Frames(30);
            Assert.Equal(task.conch, (int)client.Role("张文远")["bountyMoney"]);

            // the day's stars (the task's quality) reach the first star step (BountyTaskData starAward 2: 2000 money), once
            client.Do("click BountyTaskPanel.ShowActiveGetAwardPanel");
            ActiveGetAwardCellPrefab cell = null;
            // Picks the first active award cell whose get button is showing and whose description
            // is not empty.
            Assert.True(client.Until(() => (cell = UnityEngine.Object.FindObjectsOfType<ActiveGetAwardCellPrefab>().FirstOrDefault(c => c.gameObject.activeInHierarchy && c.getBN.activeSelf && c.describe.text != "")) != null, 5), client.ToString());
            cell.GetAward();
            Assert.True(client.Until(() => Player.Instance.MONEY == money + 2000, 5), client.ToString());
            role = client.Role("张文远");
            Assert.Equal(money + 2000, (int)role["money"]);
            // The day's limit list records step 2 as claimed.
            Assert.Equal(new[] { 2 }, ((JArray)role["dailyLimitList"]).Single(a => (string)a["behaviorName"] == "bountyStarAward")["content"].Select(c => (int)c));
            // Claiming step 2 again brings notice 80864.
            ActiveGetAwardPanel.Instance.SendGetBountyAwardMsg(2);
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(80864), 5), client.ToString());
            // twenty stars are not reached with one task
            ActiveGetAwardPanel.Instance.SendGetBountyAwardMsg(20);
            // Asking for step 20 brings notice 80863, and the saved money stays at money + 2000.
            Assert.True(client.Until(() => NoticePanel.Instance.IsShow() && NoticePanel.Instance.label.text == DataTableManager.Instance.GetTxtDataByID(80863), 5), client.ToString());
            Assert.Equal(money + 2000, (int)client.Role("张文远")["money"]);
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
