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
        "SceneInfoManage", "ServersTimeManage", "IconManage", "FontColorManager", "PlayerShowManage", "PlayerDataManage",
        "BadWordManage", "CampaignManager", "BossComeOnManager", "EffectManager", "ArtEffectManage", "ObjectPool", "SceneTalkManager", "UIAssetManage",
    };

    // battle scene objects: the scene's managers, then its controller
    static readonly string[] battle = { "SceneObjectManager" };

    public static void Register()
    {
        // the game's scripts: their assembly must be loaded before the stand-in looks them up by name
        System.Reflection.Assembly.Load(typeof(Startgame).Assembly.GetName());
        // bundles whose prefab carries a script of another name (PanelManage, BattlePanelManage, GuidPanelmanage ...)
        Engine.RegisterPrefab("MainWindow", "MainMenuPanel", "menuList/TweenPosition", "menuList2/TweenPosition", "Menu/UISprite", "Menu/UIButton");
        Engine.RegisterPrefab("Announcement", "AnnouncementPanel");
        Engine.RegisterPrefab("SceneTalk", "SceneTalkPanel");
        Engine.RegisterPrefab("SkillHeadPanel", "CardSkillHeadPanel");
        Engine.RegisterPrefab("SuperSkillHeadPanel", "SuperCardSkillHeadPanel");
        Engine.RegisterPrefab("GuidBattlePanel", "BattlePanel");
        Engine.RegisterPrefab("SkillHeadPanel", go =>
        {
            CardSkillHeadPanel head = go.GetComponent<CardSkillHeadPanel>();
            foreach (GameObject part in new[] { head.bkObj, head.nameObj, head.headObj })
                part.AddComponent<TweenPosition>();
        });
        // the escort's health bar shows only where the stage has one
        Engine.RegisterPrefab("BattlePanel", go =>
        {
            BattlePanel p = go.GetComponent<BattlePanel>();
            p.playerBlood.friendStat.SetActive(false);
            // the weapon buttons slide, their two icons fade and scale
            foreach (ChangeWeaponState b in new[] { p.daoButton, p.fuziButton, p.yusanButton })
            {
                b.gameObject.AddComponent<TweenPosition>();
                foreach (ChangeTween icon in new[] { b.ctLiang, b.ctAn })
                {
                    icon.gameObject.AddComponent<TweenAlpha>();
                    icon.gameObject.AddComponent<TweenScale>();
                }
            }
        });
        Engine.RegisterPrefab("TopPanel", "TopPanel", "PlayerInfo");
        Engine.RegisterPrefab("chatCell", "ChatCell/UISprite", "ChatCell/ChatCellPrefab", "ChatCell/myInfo/UILabel", "ChatCell/otherInfo/UILabel", "ChatCell/systemLabel/UILabel");
        // panels' children that the code finds by path or expects on its widget fields (the prefabs held them)
        Engine.RegisterPrefab("FakeLoadingPanel", "FakeLoadingPanel", "Loading/UITexture");
        Engine.RegisterPrefab("rankingBnPrefab", "RankingListBNCell/RankingListBNPrefab");
        Engine.RegisterPrefab("CardInfoPanel", go =>
        {
            CardInfoPanel p = go.GetComponent<CardInfoPanel>();
            foreach (GameObject b in new[] { p.attrButton, p.giftButton, p.patrnerButton })
                b.AddComponent<UIButton>();
        });
        Engine.RegisterPrefab("BountyTaskPanel", go =>
        {
            GameObject[] stars = go.GetComponent<BountyTaskPanel>().goUsStar;
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = Child(go, "goUsStar" + i);
                stars[i].AddComponent<UISprite>();
                stars[i].AddComponent<TweenScale>();
            }
        });
        // the victory window's three stars and three achievements, each achievement with its label
        Engine.RegisterPrefab("VictoryPanel", go =>
        {
            VictoryPanel p = go.GetComponent<VictoryPanel>();
            for (int i = 0; i < 3; i++)
            {
                p.goBigStar[i] = Child(go, "goBigStar" + i);
                p.goBigStar[i].AddComponent<UISprite>();
                p.goBigStar[i].AddComponent<TweenScale>();
                p.goAchieve[i] = Child(go, "goAchieve" + i);
                p.goAchieve[i].AddComponent<UISprite>();
                Child(p.goAchieve[i], "Label").AddComponent<UILabel>();
            }
        });
        // the bag's item windows (PanelManage preloads them as one window)
        Engine.RegisterPrefab("ItemInfoPanel", "NormalPanel/NormalPanel", "ConsumePanel/ConsumePanel", "MaterialPanel/MaterialPanel", "ScrapPanel/ScrapPanel");
        Engine.RegisterPrefab("chatCell", go => go.GetComponentInChildren<ChatCellPrefab>().otherIcon.gameObject.AddComponent<PlayerIconSetting>());
        Engine.RegisterPrefab("friendInfoPrefab", "FriendInfoPrefab");
        Engine.RegisterPrefab("armyIcons", "ArmyIcon");
        // the result window's award cell
        Engine.RegisterPrefab("JjcResultPanel", go => go.GetComponent<JjcResultPanel>().itemPrefab.AddComponent<ShowItemInfo>());
        // the duel's opponent (a player's copy run by the PK AI)
        Engine.RegisterPrefab("playerPrefab", "PlayerPK", "PlayerPKAIState", "PlayerShapSetting", "PlayerPKAI", "PlayerAniHashID", "PlayerAnimatorEvent");
        Engine.RegisterPrefab("playerPrefab", go =>
        {
            go.AddComponent<Animator>();
            go.AddComponent<CharacterController>();
            go.AddComponent<NavMeshAgent>();
        });
        Engine.RegisterPrefab("SiegeBattlePanel", go =>
        {
            SiegeBattlePanel p = go.GetComponent<SiegeBattlePanel>();
            p.playerBloodL.friendStat.SetActive(false);
            p.playerBloodR.friendStat.SetActive(false);
            foreach (ChangeWeaponState b in new[] { p.daoButtonL, p.fuziButtonL, p.yusanButtonL, p.daoButtonR, p.fuziButtonR, p.yusanButtonR })
            {
                b.gameObject.AddComponent<TweenPosition>();
                foreach (ChangeTween icon in new[] { b.ctLiang, b.ctAn })
                {
                    icon.gameObject.AddComponent<TweenAlpha>();
                    icon.gameObject.AddComponent<TweenScale>();
                }
            }
        });
        // the army war's five enemy camps (front, left, right, main, back)
        Engine.RegisterPrefab("ArmyWarPanel", go =>
        {
            ArmyWarPanel p = go.GetComponent<ArmyWarPanel>();
            System.Array.Resize(ref p.attackEffect, 5);
            System.Array.Resize(ref p.brokenState, 5);
            System.Array.Resize(ref p.enemyLevel, 5);
            System.Array.Resize(ref p.leftEnemyNum, 5);
            System.Array.Resize(ref p.progressBar, 5);
            System.Array.Resize(ref p.grayGroup, 5);
            System.Array.Resize(ref p.whiteGroup, 5);
            System.Array.Resize(ref p.awardBN, 5);
        });
        Engine.RegisterPrefab("SignInPanel", go => go.GetComponent<SignInPanel>().signinPrefab.AddComponent<SignInItemPrefab>());
        Engine.RegisterPrefab("ScenePanel", go =>
        {
            UICurveList list = go.GetComponent<ScenePanel>().uiCL;
            list.gameObject.AddComponent<BoxCollider>();
            // the chapter arc: five stops, the middle one on the crest
            list.animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 0.7f), new Keyframe(0.5f, 1f), new Keyframe(0.75f, 0.7f), new Keyframe(1f, 0f));
            GameObject node = list.nodeTemple;
            node.AddComponent<UISprite>();
            node.AddComponent<SceneNodeEvent>();
            go.GetComponent<ScenePanel>().postPrefab = (GameObject)Resources.Load("ScenePostInfo");
        });
        Engine.RegisterPrefab("boonActiveCellPrefab", "BoonActiveCell/BoonActiveCellPrefab");
        Engine.RegisterPrefab("OneVSThousandPanel", go =>
        {
            GameObject cell = go.GetComponent<OneVSThousandPanel>().cellPrefab;
            cell.AddComponent<UIPanel>();
            cell.AddComponent<OneVSThousandPrefab>();
        });
        Engine.RegisterPrefab("SiegePanel", go => FourCities(ref go.GetComponent<SiegePanel>().cities));
        Engine.RegisterPrefab("OtherSiegePanel", go => FourCities(ref go.GetComponent<OtherSiegePanel>().cities));
        Engine.RegisterPrefab("EquipComposePanel", go =>
        {
            EquipComposePanel p = go.GetComponent<EquipComposePanel>();
            for (int i = 0; i < 8; i++)
                p.ComposeEffectElement.Add(Child(go, "ComposeEffectElement" + i).AddComponent<AddUIEffect>());
        });
        Engine.RegisterScene(First, () => { Spawn("HealthGameTipPanel"); Spawn("LogoFlash", null, "Logo"); });
        Engine.RegisterScene("StartGame", StartGame);
        Engine.RegisterScene("Login", Login);
        Engine.RegisterScene("Capital", () => Scene("PanelManage", null));
        Engine.RegisterScene("GuanQia_Guide", () => Scene("GuidPanelmanage", battle, "GuideSceneController"));
        Engine.RegisterScene("Scene_PK", () => Scene("PKPanelManage", null, "PKController"));
        // a spar with a friend runs as the siege's duel (LogicManage.DoFriendPKMode: ChangeToSiege, SiegeManager): the player's fighter
        // against the friend's copy
        Engine.RegisterScene("Scene_FriendPK", () =>
        {
            Scene("SiegePanelManage", battle, "SiegePKController");
            Spawn("CameraController", null, "Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
            Spawn("HUDRoot");
            Spawn("PlayerController", null, "Player").tag = ObjectTags.player;
        });
        Engine.RegisterScene("Scene_Siege", () => Scene("SiegePanelManage", battle, "SiegePKController"));
        Engine.RegisterScene("Scene_GrabGrain", () => Scene("GrabGrainPanelManage", battle, "GrabGrainPKController"));
        Engine.RegisterScene("Scene_WorldBoss_01", () => Scene("BossHuntingPanelManage", battle, "BossHuntingPKController"));
        Engine.RegisterScene("Scene_YiQiDangQian_01", () => { Scene("BattlePanelManage", battle, "ArmyWarController"); Stage(); });
        Engine.RegisterScene("Scene_3V3", () => Scene("CrossPKPanelManage", null, "CrossPKController"));

        // what the fighters' prefabs hold: the player's fighter, and each enemy of PersonData (name ending "Boss": a boss)
        Engine.RegisterPrefab("PlayerController", Fighter);
        Engine.RegisterPrefab("HpBall", go => go.AddComponent<CharacterController>());
        Engine.RegisterPrefab("SceneDropItem", go => go.AddComponent<CharacterController>());
        Engine.RegisterPrefab("SceneInfoManage", go =>
        {
            SceneInfoManage info = go.GetComponent<SceneInfoManage>();
            HUDTextManage hud = info.hudText.AddComponent<HUDTextManage>();
            hud.enemyDamage = HudText(hud, "enemyDamage");
            hud.enemyLuckDamage = HudText(hud, "enemyLuckDamage");
            hud.enemyRemedy = HudText(hud, "enemyRemedy");
            hud.playerDamage = HudText(hud, "playerDamage");
            hud.playerLuckDamage = HudText(hud, "playerLuckDamage");
            hud.playerRemedy = HudText(hud, "playerRemedy");
            new GameObject("icon").AddComponent<UISprite>().transform.parent = info.autoFightIcon.transform;
            info.beAttackEffect.AddComponent<EnemyBeAttackEffect>();
        });
        foreach (JsonElement row in Rows("PersonData"))
            if (row.TryGetProperty("prefabName", out JsonElement prefab) && prefab.ValueKind == JsonValueKind.String)
                Engine.RegisterPrefab(prefab.GetString(), Enemy);

        // table-driven battle scenes (stages, campaign, daily scenes, one-challenge bosses, boss-come-on)
        RegisterBattle("SceneData", null);
        RegisterBattle("CampaignSceneData", null);
        RegisterBattle("BossComeonSceneData", null);
        RegisterBattle("DailySceneData", "DailySceneController");
        RegisterBattle("LkkBossData", "OneChallengeController");
    }

    static void RegisterBattle(string table, string controller)
    {
        foreach (JsonElement row in Rows(table))
            if (row.TryGetProperty("sceneName", out JsonElement name) && name.ValueKind == JsonValueKind.String)
                Engine.RegisterScene(name.GetString(), () => { Scene("BattlePanelManage", battle, controller); Stage(); });
    }

    static JsonElement[] Rows(string table)
    {
        string file = Path.Combine(Application.dataPath, "Tables", table + ".json");
        if (!File.Exists(file))
            return new JsonElement[0];
        using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
        {
            List<JsonElement> rows = new List<JsonElement>();
            foreach (JsonElement row in doc.RootElement.EnumerateArray())
                rows.Add(row.Clone());
            return rows.ToArray();
        }
    }

    // a stage's objects: camera, HUD, the player's fighter, the auto-fight path, a trigger on the way that brings out
    // three enemies and, all killed, the victory; the player's death ends in failure
    static void Stage()
    {
        GameObject camera = Spawn("CameraController", null, "Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Spawn("HUDRoot");
        GameObject player = Spawn("PlayerController", null, "Player");
        player.tag = ObjectTags.player;

        AutoFight auto = Spawn("AutoFight").GetComponent<AutoFight>();
        auto.pathTriggers = new List<PathPointTrigger>();
        for (int i = 0; i < 2; i++)
        {
            PathPointTrigger point = Box("PathPoint" + i, auto.gameObject, new Vector3(0f, 0f, 10f + 10f * i)).AddComponent<PathPointTrigger>();
            point.index = i;
            point.gameObject.SetActive(i == 0);
            auto.pathTriggers.Add(point);
        }

        GameObject stars = Spawn("StarEventTrigger");
        Spawn("StarEventPassSuccess", stars);
        Spawn("StarEventPassInLimitTime", stars).GetComponent<StarEventPassInLimitTime>().limitTime = 120;
        Spawn("StarEventPlayerLimitHp", stars);

        SceneEventTrigger trigger = Box("SceneEventTrigger", null, new Vector3(0f, 0f, 5f)).AddComponent<SceneEventTrigger>();
        SceneEventBirthEnemy birth = Spawn("SceneEventBirthEnemy", trigger.gameObject).GetComponent<SceneEventBirthEnemy>();
        EnemyBirthPos pos = new GameObject("EnemyBirthPos").AddComponent<EnemyBirthPos>();
        pos.transform.parent = birth.transform;
        pos.transform.position = new Vector3(0f, 0f, 14f);
        pos.enemyExcelids = new[] { 10001 };
        pos.maxEnemyNum = 3;
        pos.maxBirthNum = 3;
        pos.birthDaltTime = 1f;
        pos.birthRandomDis = 2f;
        SceneEventVictory victory = Spawn("SceneEventVictory", trigger.gameObject).GetComponent<SceneEventVictory>();
        trigger.eventInfos = new[]
        {
            new EventInfo { triggercondition = EventTriggerCondition.unconditionally, sceneEvent = birth, waitForEventsStop = new SceneEventBase[0] },
            new EventInfo { triggercondition = EventTriggerCondition.killAllEnemy, sceneEvent = victory, waitForEventsStop = new SceneEventBase[] { birth } },
        };

        OperaEventTrigger opera = Spawn("OperaEventTrigger").GetComponent<OperaEventTrigger>();
        OperaEventPlayerDead dead = Spawn("OperaEventPlayerDead", opera.gameObject).GetComponent<OperaEventPlayerDead>();
        dead.eventInfos = new[] { new EventInfo { sceneEvent = Spawn("SceneEventFail", dead.gameObject).GetComponent<SceneEventFail>(), waitForEventsStop = new SceneEventBase[0] } };
        opera.eventList = new List<OperaEventBase> { dead };
    }

    static GameObject Box(string name, GameObject parent, Vector3 position)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = new Vector3(20f, 4f, 2f);
        return go;
    }

    // the siege map holds four cities
    static void FourCities(ref SiegeCityInfo[] cities)
    {
        for (int i = 4; i < cities.Length; i++)
            Object.DestroyImmediate(cities[i].gameObject);
        System.Array.Resize(ref cities, 4);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    static GameObject HudText(HUDTextManage hud, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = hud.transform;
        go.AddComponent<HUDText>();
        return go;
    }

    // the player's fighter: controller, state, animation events, animator and weapon switching
    static void Fighter(GameObject go)
    {
        go.AddComponent<PlayerState>();
        go.AddComponent<PlayerAniHashID>();
        go.AddComponent<PlayerAnimatorEvent>();
        PlayerChangeAnimator weapons = go.AddComponent<PlayerChangeAnimator>();
        weapons.daoAttackMax = weapons.qiangAttackMax = weapons.yuShanAttackMax = 3;
        weapons.daoAttackDis = weapons.qiangAttackDis = weapons.yuShanAttackDis = 2.5f;
        go.AddComponent<PlayerChangeWeapon>();
        go.AddComponent<Animator>();
        go.AddComponent<CharacterController>();
    }

    static void Enemy(GameObject go)
    {
        EnemyAIBase ai = go.name.EndsWith("Boss") ? (EnemyAIBase)go.AddComponent<MelleBossAI>() : go.AddComponent<MeleeAI>();
        ai.searchDistance = 15f;
        ai.stopDistance = ai.startMoveDistance = 1.5f;
        ai.navAgentSpeed = 3f;
        go.AddComponent<Monster>();
        go.AddComponent<EnemyState>();
        go.AddComponent<EnemyAniHashID>();
        go.AddComponent<SkillComponent>();
        go.AddComponent<ShowNameAndBlood>();
        go.AddComponent<NavMeshAgent>();
        go.AddComponent<CharacterController>();
        GameObject body = new GameObject("myBody");
        body.transform.parent = go.transform;
        body.AddComponent<AttackEvent>();
        // the strike (SkillData 100, trigger "attack0") hits half-way through its clip
        AnimationClip strike = new AnimationClip { name = "attack0" };
        strike.AddEvent(new AnimationEvent { functionName = "HitEnemy", time = 0.5f });
        body.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { animationClips = new[] { strike } };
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
