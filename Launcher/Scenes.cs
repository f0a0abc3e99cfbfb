// What the scene files held: for each scene the code loads, its root objects and scripts (the engine stand-in builds them on load).
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

public static class Scenes
{
    public const string First = "HealthGameTip";

    // StaticInstance.instanceGO: managers that live for the whole run
    static readonly string[] persistent =
    {
        "SceneManager", "FontManage", "PlayerManager", "ImageDataLoadManage", "LocalInfoManage", "LogMonitor", "AudioManager",
        "PKSceneManager", "ArenaManage", "FriendManager", "CrossRankManage", "VieWeaponManage", "GrabGrainManage",
        "BossHuntingManage", "CrossPKManage", "SiegeManager",
    };

    // battle scene objects: the scene's managers, then its controller
    static readonly string[] battle = { "SceneObjectManager", "SceneInfoManage" };

    public static void Register()
    {
        // the game's scripts: their assembly must be loaded before the stand-in looks them up by name
        System.Reflection.Assembly.Load(typeof(Startgame).Assembly.GetName());
        Engine.RegisterScene(First, () => { Spawn("HealthGameTipPanel"); Spawn("LogoFlash", null, "Logo"); });
        Engine.RegisterScene("StartGame", StartGame);
        Engine.RegisterScene("Login", Login);
        Engine.RegisterScene("Capital", () => Scene("PanelManage", null));
        Engine.RegisterScene("GuanQia_Guide", () => Scene("GuidPanelmanage", battle, "GuideSceneController"));
        Engine.RegisterScene("Scene_PK", () => Scene("PKPanelManage", null, "PKController"));
        Engine.RegisterScene("Scene_FriendPK", () => Scene("PKPanelManage", null, "PKController"));
        Engine.RegisterScene("Scene_Siege", () => Scene("SiegePanelManage", battle, "SiegePKController"));
        Engine.RegisterScene("Scene_GrabGrain", () => Scene("GrabGrainPanelManage", battle, "GrabGrainPKController"));
        Engine.RegisterScene("Scene_WorldBoss_01", () => Scene("BossHuntingPanelManage", battle, "BossHuntingPKController"));
        Engine.RegisterScene("Scene_YiQiDangQian_01", () => Scene("BattlePanelManage", battle, "ArmyWarController"));
        Engine.RegisterScene("Scene_3V3", () => Scene("CrossPKPanelManage", null, "CrossPKController"));

        // table-driven battle scenes (stages, campaign, daily scenes, one-challenge bosses, boss-come-on)
        RegisterBattle("SceneData", null);
        RegisterBattle("CampaignSceneData", null);
        RegisterBattle("BossComeonSceneData", null);
        RegisterBattle("DailySceneData", "DailySceneController");
        RegisterBattle("LkkBossData", "OneChallengeController");
    }

    static void RegisterBattle(string table, string controller)
    {
        string file = Path.Combine(Application.dataPath, "Tables", table + ".json");
        if (!File.Exists(file))
            return;
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
            foreach (JsonElement row in doc.RootElement.EnumerateArray())
                if (row.TryGetProperty("sceneName", out JsonElement name) && name.ValueKind == JsonValueKind.String)
                    Engine.RegisterScene(name.GetString(), () => Scene("BattlePanelManage", battle, controller));
    }

    static void StartGame()
    {
        StaticInstance si = Spawn("StaticInstance").GetComponent<StaticInstance>();
        List<GameObject> prefabs = new List<GameObject>();
        foreach (string name in persistent)
            prefabs.Add((GameObject)Resources.Load(name));
        si.instanceGO = prefabs.ToArray();
        si.staticGO = new GameObject[0];
        si.uiRootGO = new GameObject[0];
        si.UseNetWork = true;

        Spawn("LogicManage").AddComponent<DontDestroy>();
        Spawn("AssetBundleLoadManage");
        GameObject uiRoot = UIRoot();
        Spawn("LoginMsgPanel", uiRoot);
        Spawn("Startgame", uiRoot);
    }

    static void Login()
    {
        GameObject uiRoot = UIRoot();
        Spawn("LoginPanelManage", uiRoot);
        GameObject login = Spawn("LoginPanel", uiRoot);
        Attach(login, "selectServerPanel", "Login_SelectServer");
        Attach(login, "modiUserPanel", "Login_ModiUserPanel");
        Attach(login, "changePassPanel", "Login_ChangePassword");
        Attach(login, "registerUserPanel", "Login_RegUserPanel");
        Spawn("Login_CreatePlayer", uiRoot);
        Spawn("LoginMsgPanel", uiRoot);
        Spawn("UpdateClientVersionPanel", uiRoot);
        Spawn("ReponseServerInfo");
        Spawn("Loading");
    }

    // a later scene: the panel loader under UI Root, the scene's objects, the loading-screen script
    static void Scene(string panelLoader, string[] objects, params string[] controllers)
    {
        Spawn(panelLoader, UIRoot());
        foreach (string name in objects ?? new string[0])
            Spawn(name);
        foreach (string name in controllers)
            if (name != null)
                Spawn(name);
        Spawn("Loading");
    }

    static GameObject UIRoot()
    {
        GameObject root = new GameObject("UI Root");
        root.AddComponent<UIRoot>();
        root.AddComponent<UICamera>();
        root.layer = 5;
        return root;
    }

    /// <summary>An object carrying the script <paramref name="script"/> (the stand-in fills its empty widget fields).</summary>
    public static GameObject Spawn(string script, GameObject parent = null, string name = null)
    {
        GameObject go = (GameObject)Object.Instantiate(Resources.Load(script));
        go.name = name ?? script;
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.layer = parent.layer;
        }
        return go;
    }

    // replaces the blank child behind owner's field with an object carrying the script that sits there
    static void Attach(GameObject owner, string field, string script)
    {
        foreach (MonoBehaviour mb in owner.GetComponents<MonoBehaviour>())
        {
            FieldInfo f = mb.GetType().GetField(field);
            if (f == null)
                continue;
            Transform old = owner.transform.Find(field);
            if (old != null)
                Object.DestroyImmediate(old.gameObject);
            GameObject go = Spawn(script, owner, field);
            if (f.FieldType == typeof(GameObject))
                f.SetValue(mb, go);
            else
                f.SetValue(mb, go.GetComponent(f.FieldType) ?? go.AddComponent(f.FieldType));
            return;
        }
    }
}
