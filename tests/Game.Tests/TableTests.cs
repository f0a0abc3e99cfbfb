/*
 * Checks that, after a boot to login, every table named in the client's FileMap can be read, and
 * that DataTableManager's lookups answer both present and missing keys. Expected values come from
 * the first row of each source JSON table under Assets, so the checks follow the data instead of
 * fixed numbers; only the missing-key cases use literal values.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;
using Xunit;

// Data tables: the first-run unpack puts them where FileMap.GetTable reads them; DataTableManager loads them all.
public class TableTests
{
    [Fact]
    public void AfterUnpack_EveryTableLoads_AndLookupsAnswer()
    {
        using (Client client = new Client())
        {
            client.Boot();
            Assert.True(client.Until(client.AtLogin), client.ToString());

            List<string> errors = new List<string>();
            // Any log that is not a plain message or a warning (errors, asserts, exceptions) is
            // collected while the tables reset and are read.
            Application.RegisterLogCallback((text, stack, type) => { if (type != LogType.Log && type != LogType.Warning) errors.Add(text); });
            // ResetTables runs after the callback is registered, so anything it logs is collected.
            Client.ResetTables();
            DataTableManager tables = DataTableManager.Instance;
            foreach (string table in VersionUpdater.Instance.FileMap.Tables.Keys)
                Assert.NotEqual("", VersionUpdater.Instance.FileMap.GetTable(table));
            // The callback is cleared before asserting, so later logs do not reach the list.
            Application.RegisterLogCallback(null);
            Assert.Empty(errors);

            // rows as the files hold them (the first row of each file)
            JsonElement txt = FirstRow(client, "TxtResData"), item = FirstRow(client, "ItemData"), scene = FirstRow(client, "SceneData");
            // The text lookup must return the first row's text0 for that row's id.
            Assert.Equal(txt.GetProperty("text0").GetString(), tables.GetTxtDataByID(txt.GetProperty("id").GetInt32()));
            Assert.Equal(item.GetProperty("quality").GetInt32(), tables.GetItemDataByID(item.GetProperty("id").GetInt32()).quality);
            Assert.Equal(scene.GetProperty("sceneName").GetString(), tables.GetSceneDataByID(scene.GetProperty("id").GetInt32()).sceneName);
            Assert.True(tables.GetSwitchState(SYSSWITCHER.REGISTERID));
            // Level 1 is compared with the exp of the first PlayerLevel row.
            Assert.Equal(FirstRow(client, "PlayerLevel").GetProperty("exp").GetInt32(), tables.GetPlayerLevel(1).exp);

            // missing keys: the text falls back to its id, rows are null, a switch is off
            Assert.Equal("-1", tables.GetTxtDataByID(-1));
            Assert.Null(tables.GetItemDataByID(-1));
            Assert.Null(tables.GetSceneDataByID(-1));
            Assert.Null(tables.GetPlayerLevel(100000));
            // 100000 is cast to SYSSWITCHER as a value with no switch row, so the state reads
            // false.
            Assert.False(tables.GetSwitchState((SYSSWITCHER)100000));
        }
    }

    static JsonElement FirstRow(Client client, string table)
    {
        // Clone lets the element outlive the JsonDocument, which the using disposes before the
        // caller reads the element.
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(client.Assets, "Tables", table + ".json"))))
            return doc.RootElement[0].Clone();
    }
}
