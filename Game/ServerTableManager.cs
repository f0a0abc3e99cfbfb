/*
 * Downloads server-side data tables on request and stores them in DataTableManager. The instance
 * property creates a persistent host object on first use. RequestServerTable starts a coroutine
 * that fetches the table's .txt file from the update file server, deserializes the JSON array into
 * the matching table and records the name so that IsLoadServerTable reports it.
 */
using System.Collections;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// 服务器下发的数据表（节日表）：从更新文件服务器取 ServerTables/&lt;表名&gt;.txt（JSON 行数组），
/// 读入后交给 DataTableManager.
/// </summary>
public class ServerTableManager : MonoBehaviour
{
    private static ServerTableManager _instance;
    public static ServerTableManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("ServerTableManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<ServerTableManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Holds the names whose download finished. A failed download is never added, so
    /// IsLoadServerTable stays false and a new request can try again. A repeated request adds the
    /// name a second time.
    /// </summary>
    private List<string> loadedTables = new List<string>();

    public bool IsLoadServerTable(string tableName)
    {
        return loadedTables.Contains(tableName);
    }

    public void RequestServerTable(string tableName)
    {
        StartCoroutine(LoadServerTable(tableName));
    }

    IEnumerator LoadServerTable(string tableName)
    {
        WWW www = new WWW(VersionUpdater.Instance.LocalVersionInfo.updateFileServer + "/ServerTables/" + tableName + ".txt");
        yield return www;
        // On a network error the log names the table, and none of the table data or the loaded
        // list changes.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.LogError("ServerTable " + tableName + " : " + www.error);
            yield break;
        }
        DataTableManager tables = DataTableManager.Instance;
        switch (tableName)
        {
            case "holidaydate":
                // The map is cleared first, so entries missing from the new download do not
                // remain. A later row with the same id overwrites an earlier one.
                tables.holidayDateData.Clear();
                foreach (HolidayDateData data in JsonReader.Deserialize<HolidayDateData[]>(www.text))
                {
                    tables.holidayDateData[data.id] = data;
                }
                break;
            case "holidayAwardDate":
                // The two award tables are replaced wholesale with new lists rather than updated
                // in place.
                tables.holidayAwardDataList = new List<HolidayAwardData>(JsonReader.Deserialize<HolidayAwardData[]>(www.text));
                break;
            case "holidayexchangeAwardDate":
                tables.holidayExchangeAwardData = new List<HolidayExchangeAwardData>(JsonReader.Deserialize<HolidayExchangeAwardData[]>(www.text));
                break;
        }
        // Any name that reaches this line is recorded, including one that matches no case and
        // loads nothing.
        loadedTables.Add(tableName);
    }
}
