using System;
using UnityEngine;
using Xunit;

// "One vs Thousand" from the city: the gauntlet panel, the first stage's join panel, the fight to its end,
// the result window, back to the city; the server keeps the progress.
public class OneVsThousandTests
{
    [Fact]
    public void City_FirstStage_FightToWin_ResultShown_ProgressSaved()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("lkk1", "关云长");
            client.Do("click MainWindow.ShowOneVSThousandPanel");
            OneVSThousandPrefab first = null;
            Assert.True(client.Until(() => OneVSThousandPanel.Instance != null && OneVSThousandPanel.Instance.IsShow()
                && (first = Array.Find(UnityEngine.Object.FindObjectsOfType<OneVSThousandPrefab>(), p => p.startShow.activeSelf && !p.lockShow.activeSelf)) != null, 5), client.ToString());
            first.OpenJoinPanel();
            Assert.True(client.Until(() => JoinOneVSThousandPanel.Instance != null && JoinOneVSThousandPanel.Instance.IsShow(), 5), client.ToString());
            client.Do("click JoinOneVSThousandPanel.StartOneVSThousand");
            Assert.True(client.Until(() => Application.loadedLevelName == "Scene_YiQiDangQian_01" && BattlePanel.Instance != null && !LoadingPanel.Inst.IsShow(), 10), client.ToString());
            client.Frames(30);
            client.Do("click BattlePanel.StartAutoFight");
            Assert.True(client.Until(() => OneVSThousandResultPanel.Instance != null && OneVSThousandResultPanel.Instance.IsShow(), 60), client.ToString());
            Assert.True(OneVSThousandResultPanel.Instance.winTitle.activeSelf && !OneVSThousandResultPanel.Instance.failTitle.activeSelf);
            client.Do("click OneVSThousandResultPanel.GotoCaptial");
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow(), 10), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));

            client.LoginToCity();
            Assert.Equal(1, Player.Instance.PLAYERSAVEINFO.lkkitousenProcess);
            Assert.Equal(1, Player.Instance.PLAYERSAVEINFO.lkkitousenMaxProcess);
            Assert.True(Player.Instance.LkkitousenPoint > 0 && Player.Instance.MONEY > 0);
        }
    }
}
