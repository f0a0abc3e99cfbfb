/*
 * Drives the client from a cold boot to the login panel against a local version server and checks
 * what the version step does: the first-run unpack and its skip on a second boot, an unreachable
 * server and its retry, newer tables pulled before login, and a damaged download that is refused.
 * Two tests change a table, export it and copy the export into the server's folder through
 * ExportChangedText, then boot the same client again.
 */
using System.IO;
using System.Text.Json.Nodes;
using JsonFx.Json;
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
            // Set if any poll of atLogin sees the first-run update; the second boot clears it to
            // prove the unpack is skipped.
            bool firstUpdate = false;
            System.Func<bool> atLogin = () =>
            {
                // The |= keeps a true from an earlier poll, so a Type that moves on before the
                // login panel shows is still counted.
                firstUpdate |= VersionUpdater.Instance.Type == VersionUpdater.UpdateType.FirstUpdate;
                return client.AtLogin();
            };
            client.Boot();
            Assert.True(client.Until(atLogin), client.ToString());
            Assert.True(firstUpdate);
            Assert.Contains("[UI Root/LoginPanel] LoginPanel:", client.Do("list"));
            Assert.Empty(Engine.Exceptions);
            // FileMap.Tables maps a table name to the name its unpacked file takes, so this is the
            // TxtResData file the first run wrote; its write time is compared after the second
            // boot.
            string table = Path.Combine(client.Data, VersionUpdater.Instance.FileMap.Tables["TxtResData"] + ".bytes");
            System.DateTime unpacked = File.GetLastWriteTimeUtc(table);

            firstUpdate = false;
            // Same Client and data folder: the second boot finds the unpacked files, so it must
            // not report FirstUpdate or rewrite the table.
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
        // With server: false the version check fails, so the start stays in the StartGame level
        // behind an error message.
        using (Client client = new Client(server: false))
        {
            client.Boot();
            Assert.True(client.Until(() => LoginMsgPanel.instance != null && LoginMsgPanel.instance.IsShow()));
            Assert.Equal(VersionUpdater.UpdateType.Error, VersionUpdater.Instance.Type);
            Assert.Equal("StartGame", Application.loadedLevelName);
            string screen = client.Do("list");
            // The connection error text must be listed, and the login panel must not be listed
            // yet.
            Assert.Contains("無法連接版本檢測伺服器", screen);
            Assert.DoesNotContain("LoginPanel]", screen);

            // The server is started before the retry click, so the same client goes on to login
            // without another Boot.
            client.StartServer();
            client.Do("click LoginMsgPanel.Click");
            Assert.True(client.Until(client.AtLogin), client.ToString());
        }
    }

    [Fact]
    public void Start_NewerTablesOnServer_AreDownloadedBeforeLogin()
    {
        using (Client client = new Client())
        {
            client.Boot();
            Assert.True(client.Until(client.AtLogin), client.ToString());
            // The first boot already unpacked the tables; the server now gets a version whose
            // first text row differs, and id is that row's id.
            int id = ExportChangedText(client, "更新後的文字");

            bool fromServer = false;
            client.Boot();
            // fromServer is ORed on every poll, so a NeedUpdateFromServer seen on any frame
            // counts, and the loop ends only once login is also reached.
            Assert.True(client.Until(() => (fromServer |= VersionUpdater.Instance.Type == VersionUpdater.UpdateType.NeedUpdateFromServer) && client.AtLogin()), client.ToString());
            // The loaded table answers the new text, so the downloaded file was installed before
            // login.
            Assert.Equal("更新後的文字", DataTableManager.Instance.GetTxtDataByID(id));
        }
    }

    [Fact]
    public void Start_DamagedDownload_IsNotInstalled_AndAsksToRetry()
    {
        using (Client client = new Client())
        {
            client.Boot();
            Assert.True(client.Until(client.AtLogin), client.ToString());
            ExportChangedText(client, "更新後的文字");
            // The new export's file name for TxtResData comes from FileMap.txt in the server's
            // folder.
            string md5 = JsonReader.Deserialize<FileMap>(File.ReadAllText(Path.Combine(client.VersionFolder, "FileMap.txt"))).Tables["TxtResData"];
            string served = Path.Combine(client.VersionFolder, md5 + ".bytes");
            // The good bytes are kept so they can be put back before the retry.
            byte[] good = File.ReadAllBytes(served);
            // Overwrites the served file with three arbitrary bytes, so the next boot downloads a
            // damaged table.
            File.WriteAllBytes(served, new byte[] { 1, 2, 3 });

            client.Boot();
            Assert.True(client.Until(() => LoginMsgPanel.instance != null && LoginMsgPanel.instance.IsShow()), client.ToString());
            Assert.Equal(VersionUpdater.UpdateType.Error, VersionUpdater.Instance.Type);
            // The damaged download must not appear under its name in the client's data folder.
            Assert.False(File.Exists(Path.Combine(client.Data, md5 + ".bytes")));

            // With the good bytes back, the retry click lets the download succeed, and the
            // client's FileMap then names the new file.
            File.WriteAllBytes(served, good);
            client.Do("click LoginMsgPanel.Click");
            Assert.True(client.Until(client.AtLogin), client.ToString());
            Assert.Equal(md5, VersionUpdater.Instance.FileMap.Tables["TxtResData"]);
        }
    }

    // changes the first text row, exports the version as the editor tools do (CardSkillHeadEdit, SceneTalkTool)
    // and puts it on the version server; returns the row's id
    static int ExportChangedText(Client client, string text)
    {
        // Edits the source JSON table under Assets, not the unpacked copy in the client's data
        // folder.
        string txtFile = Path.Combine(client.Assets, "Tables", "TxtResData.json");
        JsonNode rows = JsonNode.Parse(File.ReadAllText(txtFile));
        rows[0]["text0"] = text;
        Client.WriteWhole(txtFile, rows.ToJsonString());
        // ExportVersion(false) writes the exported tables into StreamingAssets/Tables, which the
        // loop copies to the server's folder, overwriting older copies.
        VersionUpdater.ExportVersion(false);
        foreach (string file in Directory.GetFiles(Path.Combine(client.Assets, "StreamingAssets", "Tables")))
            File.Copy(file, Path.Combine(client.VersionFolder, Path.GetFileName(file)), true);
        // The id is read from the same parsed rows, so it is the edited row's id.
        return (int)rows[0]["id"];
    }
}
