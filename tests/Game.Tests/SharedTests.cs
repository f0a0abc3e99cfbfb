/*
 * Covers behaviour many features share. It loads a role at the level and VIP caps and checks that
 * the chosen server is remembered between starts. It checks that a changed table file is served as
 * an update on the next boot and that settings toggles are kept in PlayerPrefs. It also checks
 * that a request the server has no handler for leaves the client's window shut. Each test boots a
 * Client, drives it by click commands or direct calls, and most end by checking Engine.Exceptions.
 */
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

// Parts many jobs share: the level and VIP tables at their caps, the remembered server, the version server's update
// files, the stand-in's answer to requests it has no handler for, the settings window.
public class SharedTests
{
    [Fact]
    public void RoleAtTheLevelAndVipCaps_LogsIn()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("capped1", "满级");
            JObject role = client.Role();
            // The level comes from the config's maximum, which the next check expects to be 100.
            role["level"] = GameConfigManager.gameConfig.player_max_level;
            role["vipLevel"] = 15;
            Client.WriteWhole(client.RoleFile(), role.ToString());
            client.LoginToCity();
            Assert.Equal(100, Player.Instance.LEVEL);
            // Max HP is the level-100 table HP plus the advance level's HP, so subtracting the
            // latter must leave the table value.
            Assert.Equal(DataTableManager.Instance.GetPlayerLevel(100).hp, Player.Instance.PERSONDATA.hpmax - DataTableManager.Instance.GetPlayerAdvLevel(Player.Instance.AdvLevel).hp);
            Assert.Empty(Engine.Exceptions);
        }
    }

    [Fact]
    public void ChosenServer_IsShownOnTheNextStart()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.RegisterAndEnter("server1", "secret1");
            Assert.True(client.Until(() => Login_CreatePlayer.Instance != null && Login_CreatePlayer.Instance.IsShow()), client.ToString());
            // GetInt returns -1 when the key is absent, so 1 shows the chosen server was stored.
            Assert.Equal(1, PlayerPrefs.GetInt("RecentlyServer", -1));
            // A second Boot starts the client again, and the server list must still show the
            // stored server.
            client.Boot();
            Assert.True(client.Until(client.AtLogin), client.ToString());
            Assert.True(client.Until(() => LoginBase.Instance.serverinfo != null, 5), client.ToString());
            Assert.Contains("1服", client.Do("list"));
            client.Do("click LoginPanel.ClickLogin");
            Assert.True(client.Until(() => Login_CreatePlayer.Instance != null && Login_CreatePlayer.Instance.IsShow()), client.ToString());
        }
    }

    [Fact]
    public void ChangedServerTable_IsServedAsUpdate_AndReachesTheClient()
    {
        using (Client client = new Client())
        {
            client.Boot();
            Assert.True(client.Until(client.AtLogin), client.ToString());
            // The first row's text0 in the table file is changed before the next boot serves it.
            string txtFile = Path.Combine(client.Assets, "Tables", "TxtResData.json");
            JArray rows = JArray.Parse(File.ReadAllText(txtFile));
            rows[0]["text0"] = "服务器改过的文字";
            Client.WriteWhole(txtFile, rows.ToString());

            bool fromServer = false;
            client.Boot();
            // The update type may read NeedUpdateFromServer only for part of the boot, so the |=
            // keeps the flag once seen while the && waits for the login screen as well.
            Assert.True(client.Until(() => (fromServer |= VersionUpdater.Instance.Type == VersionUpdater.UpdateType.NeedUpdateFromServer) && client.AtLogin()), client.ToString());
            Assert.Equal("服务器改过的文字", DataTableManager.Instance.GetTxtDataByID((int)rows[0]["id"]));
            // No UpdateFileInfo file is left in the version folder after the update.
            Assert.DoesNotContain("UpdateFileInfo", string.Join(" ", Directory.GetFiles(client.VersionFolder)));
        }
    }

    [Fact]
    public void SettingsToggles_TurnMusicOffAndPowerSavingOn_KeptForTheNextStart()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("setting1", "设置");
            client.Do("click MainWindow.ShowSetting");
            Assert.True(client.Until(() => SettingPanel.Instance != null && SettingPanel.Instance.IsShow(), 5), client.ToString());
            Assert.Equal("背景音乐", SettingPanel.Instance.txtLabel1.text);
            // The .audio property reaches the music object's AudioSource.
            AudioSource music = BGMController.Instance.transform.Find("BackGroundMusic").audio;
            Assert.True(music.isPlaying);
            client.Do("click SettingPanel/toggle1");
            client.Do("click SettingPanel/toggle6");
            Assert.False(music.isPlaying);
            // After the clicks, toggle index 1 is on and index 0 is off.
            Assert.True(SettingPanel.Instance.toggle[1].value && !SettingPanel.Instance.toggle[0].value);
            client.Do("click SettingPanel.ShowMainWindow");
            // The defaults passed to GetInt are the opposite of the expected values, so the checks
            // pass only if the window wrote both keys.
            Assert.Equal(0, PlayerPrefs.GetInt("SoundBack", 1));
            Assert.Equal(1, PlayerPrefs.GetInt("PowerSaving", 0));

            // After a new login, the music is still off and both toggles are still set.
            client.LoginToCity();
            Assert.False(BGMController.Instance.transform.Find("BackGroundMusic").audio.isPlaying);
            client.Do("click MainWindow.ShowSetting");
            Assert.True(client.Until(() => SettingPanel.Instance != null && SettingPanel.Instance.IsShow(), 5), client.ToString());
            Assert.True(SettingPanel.Instance.toggle[1].value && SettingPanel.Instance.toggle[6].value);
            Assert.Empty(Engine.Exceptions);
        }
    }

    // a request the stand-in has no handler for (the maze's end ranking) is refused: the client keeps the maze window
    // shut, instead of taking the empty reply as a success and opening it on the missing list
    [Fact]
    public void RequestWithoutHandler_IsRefused_AndReadAsTheClientsFailure()
    {
        using (Client client = new Client())
        {
            client.Boot();
            client.EnterCity("redbag1", "红包");
            // The request is made by direct call, and 30 frames give the reply time to arrive.
            client.Do("click Player.RequestSOMPanelRank");
            client.Frames(30);
            // The maze window either was never created or stays hidden; both count as kept shut.
            Assert.True(SurpriseOfMazePanel.Instance == null || !SurpriseOfMazePanel.Instance.IsShow());
            Assert.True(Engine.Exceptions.Count == 0, string.Join("\n", Engine.Exceptions));
        }
    }
}
