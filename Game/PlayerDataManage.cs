/*
 * Saves and restores the player's local info as JSON in PlayerPrefs. The key is built from the
 * player's MongodbID, so each character has its own entry. LoadPlayerData marks the player as
 * loaded even when nothing was stored.
 */
using UnityEngine;

//玩家本地数据(PLAYERLOCALINFO)按角色保存在 PlayerPrefs
public class PlayerDataManage : MonoBehaviour {

    public static PlayerDataManage Instance;

    void Awake()
    {
        Instance = this;
    }

    string SaveKey()
    {
        return "PlayerLocalInfo_" + Player.Instance.MongodbID;
    }

    public void LoadPlayerData()
    {
        string json = PlayerPrefs.GetString(SaveKey(), string.Empty);
        if (!string.IsNullOrEmpty(json))
        {
            Player.Instance.PLAYERLOCALINFO = Read(json, Player.Instance.PLAYERLOCALINFO);
        }
        Player.Instance.IsLoaded = true;
    }

    public void SavePlayerData()
    {
        if (Player.Instance == null || Player.Instance.PLAYERLOCALINFO == null)
        {
            return;
        }
        PlayerPrefs.SetString(SaveKey(), JsonFx.Json.JsonWriter.Serialize(Player.Instance.PLAYERLOCALINFO));
        PlayerPrefs.Save();
    }

    static T Read<T>(string json, T current)
    {
        T data = JsonFx.Json.JsonReader.Deserialize<T>(json);
        // A null result keeps the existing object instead of replacing it.
        return data != null ? data : current;
    }
}
