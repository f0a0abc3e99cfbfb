using System.IO;
using UnityEngine;
using Xunit;

// The start: splash -> StartGame (version check, first-run unpack) -> Login.
public class StartTests
{
    [Fact]
    public void Start_ChecksVersionToLoginScreen_AndSecondRunSkipsUnpack()
    {
        using (Client client = new Client())
        {
            bool firstUpdate = false;
            System.Func<bool> atLogin = () =>
            {
                firstUpdate |= VersionUpdater.Instance.Type == VersionUpdater.UpdateType.FirstUpdate;
                return client.AtLogin();
            };
            client.Boot();
            Assert.True(client.Until(atLogin), client.ToString());
            Assert.True(firstUpdate);
            Assert.Contains("[UI Root/LoginPanel] LoginPanel:", client.Do("list"));
            Assert.Empty(Engine.Exceptions);
            string table = Path.Combine(client.Data, VersionUpdater.Instance.FileMap.Tables["TxtResData"] + ".bytes");
            System.DateTime unpacked = File.GetLastWriteTimeUtc(table);

            firstUpdate = false;
            client.Boot();
            Assert.True(client.Until(atLogin), client.ToString());
            Assert.False(firstUpdate);
            Assert.Equal(unpacked, File.GetLastWriteTimeUtc(table));
            Assert.Contains("[UI Root/LoginPanel] LoginPanel:", client.Do("list"));
        }
    }

    [Fact]
    public void Start_WithoutVersionServer_ShowsRetryError_AndRetryGoesOn()
    {
        using (Client client = new Client(server: false))
        {
            client.Boot();
            Assert.True(client.Until(() => LoginMsgPanel.instance != null && LoginMsgPanel.instance.IsShow()));
            Assert.Equal(VersionUpdater.UpdateType.Error, VersionUpdater.Instance.Type);
            Assert.Equal("StartGame", Application.loadedLevelName);
            string screen = client.Do("list");
            Assert.Contains("無法連接版本檢測伺服器", screen);
            Assert.DoesNotContain("LoginPanel]", screen);

            client.StartServer();
            client.Do("click LoginMsgPanel.Click");
            Assert.True(client.Until(client.AtLogin), client.ToString());
        }
    }
}
