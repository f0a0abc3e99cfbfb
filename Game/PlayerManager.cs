/*
 * Keeps one persistent player object. The manager survives scene loads, and CreatePlayerPrefab
 * instantiates Resources/Prefabs/Player at most once. DeletePlayerPrefab destroys it so that a
 * later call creates a fresh one.
 */
using UnityEngine;

/// <summary>
/// 玩家对象管理：进入登录场景时创建玩家对象（跨场景保留），退出登录时删除
/// </summary>
public class PlayerManager : MonoBehaviour
{
    public static PlayerManager instance;

    private GameObject playerGO;

    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void CreatePlayerPrefab()
    {
        if (playerGO != null)
            return;
        playerGO = GameObject.Instantiate(Resources.Load("Prefabs/Player")) as GameObject;
        playerGO.name = "Player";
        DontDestroyOnLoad(playerGO);
    }

    public void DeletePlayerPrefab()
    {
        if (playerGO != null)
            GameObject.Destroy(playerGO);
        playerGO = null;
    }
}
