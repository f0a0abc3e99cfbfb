using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// The fight of a story stage: the card skill of the card in the first card slot, the boss with its health bar, the drops.
public class CombatTests
{
    static void EnterStage1(Client client)
    {
        client.Do("click MainWindow.ShowScenePanel");
        ScenePostInfo post = null;
        Assert.True(client.Until(() => (post = Array.Find(UnityEngine.Object.FindObjectsOfType<ScenePostInfo>(), p => p.sceneNum == 1)) != null, 5), client.ToString());
        post.OnMyClick();
        Assert.True(client.Until(() => JoinBattlePanel.Instance != null && JoinBattlePanel.Instance.IsShow(), 5), client.ToString());
        client.Do("click JoinBattlePanel.JoinBattleNormal");
        Assert.True(client.Until(() => Application.loadedLevelName == "GuanQia_01" && BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
        client.Frames(30);
    }

    [Fact]
    public void Stage1_CardSkillCharged_UsedOnBoss_BossTakesSkillDamage()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("combat1", "魏文长");
            // card 20001 (skill 1001: DamageData 2, 150 attack) in the first card slot
            client.EditRoles(role => role["equipItems"] = new JArray(new JObject { ["id"] = 20001, ["mongodbID"] = "card1", ["curNum"] = 1, ["panelPos"] = 6, ["cardLevel"] = 1 }));
            client.LoginToCity();
            EnterStage1(client);
            Assert.True(client.Until(() => BattlePanel.Instance.battleCardSkills.Length == 1, 5), client.ToString());
            BattleCardSkill skill = BattlePanel.Instance.battleCardSkills[0];
            Assert.False(skill.CanUse());

            // auto-fight through the three soldiers until the boss comes out with its health bar, then fight on by hand
            client.Do("click BattlePanel.StartAutoFight");
            Assert.True(client.Until(() => BattlePanel.Instance.bossHPGO.activeSelf, 60), client.ToString());
            client.Do("click BattlePanel.StopAutoFight");
            Monster boss = UnityEngine.Object.FindObjectOfType<MelleBossAI>().GetComponent<Monster>();
            Assert.Equal("3x", BattlePanel.Instance.hpNum.text);
            // the strikes charge the card; the skill's bullet hits the boss in reach
            Assert.True(client.Until(() => skill.CanUse() && PlayerController.instance.AttackList.Contains(boss.gameObject), 60), client.ToString());
            long hp = boss.HP;
            client.Do("click BattlePanel.UseSkill0");
            Assert.Equal(Player.Instance.PERSONDATA.atk + 150 - boss.PERSONDATA.pdef / 2, hp - boss.HP);
            Assert.False(skill.CanUse());
            Assert.True(CardSkillHeadPanel.instance.IsShow());

            Assert.True(client.Until(() => VictoryPanel.Instance != null && VictoryPanel.Instance.IsShow(), 60), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }

    [Fact]
    public void Stage1_EnemiesDropStageItems_VictoryPutsThemInBag_Saved()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("combat2", "魏文长");
            EnterStage1(client);
            // the stage's drop bag (SceneInfoData 1 -> DropBagData 1: two of item 30003) falls from the enemies
            client.Do("click BattlePanel.StartAutoFight");
            bool dropped = false;
            Assert.True(client.Until(() => (dropped |= UnityEngine.Object.FindObjectOfType<SceneDropItem>() != null) && VictoryPanel.Instance != null && VictoryPanel.Instance.IsShow(), 60), client.ToString());
            Assert.Equal(2, Player.Instance.GetItemByExcelID(30003).Sum(i => i.itemSaveInfo.curNum));
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            JObject role = client.Role();
            Assert.Equal(2, (int)role["items"].Single(i => (int)i["id"] == 30003)["curNum"]);
        }
    }
}
