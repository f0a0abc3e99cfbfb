using System;
using UnityEngine;
using Xunit;

// The opening tutorial battle straight after creating a character: the raid on the villagers, the boss's entrance, the
// player's entrance (walking in with the stick) with the battle hint window, the boss's end and the closing ride,
// then the main city without a new login.
public class GuideTests
{
    [Fact]
    public void CreateCharacter_GuideBattle_RunsToItsEnd_ThenCity()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.RegisterAndEnter("guide1", "secret1");
            Assert.True(client.Until(() => Login_CreatePlayer.Instance != null && Login_CreatePlayer.Instance.IsShow()), client.ToString());
            client.Do("type Login_CreatePlayer/nameInput 赵子龙");
            client.Do("click Login_CreatePlayer.OnClickCreate");
            Assert.True(client.Until(() => Application.loadedLevelName == "GuanQia_Guide" && GuideSceneController.instance != null, 10), client.ToString());
            // the player is let go after the boss shows; the stick walks the hero in
            Assert.True(client.Until(() =>
            {
                if (PlayerController.instance != null && !PlayerController.instance.Paused)
                    PlayerController.instance.ChangeDir(Vector3.right);
                return NewPlayerGuidePanel.Instance != null && NewPlayerGuidePanel.Instance.IsShow() || Engine.Exceptions.Count > 0;
            }, 60), client.ToString());
            Assert.True(NewPlayerGuidePanel.Instance.battleGuide.activeSelf, client.ToString());
            Assert.True(GuideSceneController.instance.populaces[0].Death(), "the raiders have struck the first villager down");
            client.Do("click NewPlayerGuidePanel.Click");
            Assert.True(client.Until(() => FirstGuidePanel.Instance != null && FirstGuidePanel.Instance.titleName.activeSelf || Engine.Exceptions.Count > 0, 60), client.ToString());
            Assert.True(client.Until(() => Application.loadedLevelName == "Capital" && MainMenuPanel.Instance != null && MainMenuPanel.Instance.IsShow() || Engine.Exceptions.Count > 0, 60), client.ToString());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
            Assert.Equal("赵子龙", Player.Instance.PLAYERSAVEINFO.name);
            // the new role's day is today's: its next login today keeps the day's counts
            Assert.Equal(DateTimeOffset.UtcNow.ToUnixTimeSeconds() / 86400, (long)client.Role()["dailyDay"]);
        }
    }
}
