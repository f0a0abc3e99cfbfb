// What the scene files held: for each scene the code loads, its root objects and scripts (the engine stand-in builds them on load).
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
        "BadWordManage", "CampaignManager", "BossComeOnManager", "OneChallengeController", "EffectManager", "ArtEffectManage", "ObjectPool", "SceneTalkManager", "UIAssetManage",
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
            {
                part.AddComponent<TweenPosition>();
                part.AddComponent<TweenAlpha>();
            }
            // the name and the portrait fade on their own panels
            head.nameObj.AddComponent<UIPanel>();
            head.headObj.AddComponent<UIPanel>();
        });
        Engine.RegisterPrefab("SuperSkillHeadPanel", go =>
        {
            SuperCardSkillHeadPanel head = go.GetComponent<SuperCardSkillHeadPanel>();
            foreach (GameObject part in new[] { head.bkObj, head.partL, head.partR })
                part.AddComponent<TweenPosition>();
            // the two halves and the whole fade in
            foreach (GameObject part in new[] { head.partL, head.partR, go })
                part.AddComponent<TweenAlpha>();
        });
        // a floating battle notice carries its own script
        Engine.RegisterPrefab("BattleNoticePanel", go => go.GetComponent<BattleNoticePanel>().upNoticePrefab = (GameObject)Resources.Load("BattleNotice2Panel"));
        Engine.RegisterPrefab("BattleNotice2Panel", "BattleNotice2Panel", "TweenPosition");
        // the escort's health bar shows only where the stage has one (the opening battle's panel is the same)
        Engine.RegisterPrefab("BattlePanel", BattlePanelParts);
        Engine.RegisterPrefab("GuidBattlePanel", BattlePanelParts);
        Engine.RegisterPrefab("TopPanel", "TopPanel", "PlayerInfo");
        // the battle points' digits are sprites
        Engine.RegisterPrefab("TopPanel", go => System.Array.ForEach(go.GetComponent<PlayerInfo>().zhandoulinums, d => d.AddComponent<UISprite>()));
        Engine.RegisterPrefab("chatCell", "ChatCell/UISprite", "ChatCell/ChatCellPrefab", "ChatCell/myInfo/UILabel", "ChatCell/otherInfo/UILabel", "ChatCell/systemLabel/UILabel");
        // panels' children that the code finds by path or expects on its widget fields (the prefabs held them)
        Engine.RegisterPrefab("FakeLoadingPanel", "FakeLoadingPanel", "Loading/UITexture");
        Engine.RegisterPrefab("rankingBnPrefab", "RankingListBNCell/RankingListBNPrefab");
        Engine.RegisterPrefab("CardInfoPanel", go =>
        {
            CardInfoPanel p = go.GetComponent<CardInfoPanel>();
            foreach (GameObject b in new[] { p.attrButton, p.giftButton, p.patrnerButton })
                b.AddComponent<UIButton>();
            CardAttrLists(p.attrShow);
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
            // its award cells show items
            go.GetComponent<BountyTaskPanel>().awardPrefab = (GameObject)Resources.Load("ShowItemInfo");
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
        // the award window's rows: the cell under "ActiveGetAwardCell", its awards shown as items
        Engine.RegisterPrefab("activeGetAwardCell", "ActiveGetAwardCell/ActiveGetAwardCellPrefab");
        Engine.RegisterPrefab("activeGetAwardCell", go => go.GetComponentInChildren<ActiveGetAwardCellPrefab>().showItemPrefab = (GameObject)Resources.Load("ShowItemInfo"));
        Engine.RegisterPrefab("lkkAwardCell", "ActiveGetAwardCell/ActiveLkkGetAwardCellPrefab");
        Engine.RegisterPrefab("lkkAwardCell", go => go.GetComponentInChildren<ActiveLkkGetAwardCellPrefab>().showItemPrefab = (GameObject)Resources.Load("ShowItemInfo"));
        // the duel's opponent (a player's copy run by the PK AI)
        Engine.RegisterPrefab("playerPrefab", "PlayerPK", "PlayerPKAIState", "PlayerShapSetting", "PlayerPKAI", "PlayerAniHashID", "PlayerAnimatorEvent");
        Engine.RegisterPrefab("playerPrefab", go =>
        {
            go.AddComponent<Animator>();
            go.AddComponent<CharacterController>();
            go.AddComponent<NavMeshAgent>();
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
        // the campaign's chapter arc (its stops carry CamSceneNodeEvent) and its stage frames
        Engine.RegisterPrefab("CampaignPanel", go =>
        {
            CampaignPanel p = go.GetComponent<CampaignPanel>();
            p.uiCL.gameObject.AddComponent<BoxCollider>();
            p.uiCL.animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.25f, 0.7f), new Keyframe(0.5f, 1f), new Keyframe(0.75f, 0.7f), new Keyframe(1f, 0f));
            p.uiCL.nodeTemple.AddComponent<UISprite>();
            p.uiCL.nodeTemple.AddComponent<TweenScale>();
            p.uiCL.nodeTemple.AddComponent<CamSceneNodeEvent>();
            p.FramePrefab = (GameObject)Resources.Load("CampaignFrame");
            p.showItem = (GameObject)Resources.Load("ShowItemInfo");
        });
        // the daily dungeon's four difficulties, six battle-point digits each
        Engine.RegisterPrefab("SelectDailyHardPanel", go =>
        {
            SelectDailyHardPanel p = go.GetComponent<SelectDailyHardPanel>();
            p.battlePointNum = new UISprite[24];
            for (int i = 0; i < 24; i++)
                p.battlePointNum[i] = Child(go, "battlePointNum" + i).AddComponent<UISprite>();
        });
        Engine.RegisterPrefab("OneChallengePanel", go => go.GetComponent<OneChallengePanel>().OneChallengePrefab = (GameObject)Resources.Load("OCInfoPrefab"));
        // the equipment details' attribute rows: three of each
        Engine.RegisterPrefab("EquipInfoPanel", go =>
        {
            NewEquipAttr attr = go.GetComponent<EquipInfoPanel>().attrShow;
            foreach (FieldInfo f in typeof(NewEquipAttr).GetFields())
                if (f.FieldType == typeof(List<UILabel>))
                {
                    List<UILabel> labels = new List<UILabel>();
                    for (int i = 0; i < 3; i++)
                        labels.Add(Child(attr.gameObject, f.Name + i).AddComponent<UILabel>());
                    f.SetValue(attr, labels);
                }
        });
        // the bag window: its slot storage "Backpack" shown through the item container's scroll view (the container
        // wakes first, while the window is still on)
        Engine.RegisterPrefab("ItemPanel", "ItemContainer", "ItemPanel");
        Engine.RegisterPrefab("ItemPanel", go =>
        {
            go.GetComponent<ItemPanel>().itemStorage.gameObject.name = "Backpack";
            Template(go.GetComponent<ItemPanel>().itemStorage.slotPrefab);
            GameObject view = Child(go, "scrollview");
            view.AddComponent<UIPanel>();
            view.AddComponent<UIScrollView>();
        });
        // the card list: its scroll bar, and a cell holding the card under "Card"; the card's four partners, named grey
        // until they join
        Engine.RegisterPrefab("CardPanel", go =>
        {
            CardPanel p = go.GetComponent<CardPanel>();
            for (int i = 4; i < p.cardPatrner.Length; i++)
                Object.DestroyImmediate(p.cardPatrner[i].gameObject);
            System.Array.Resize(ref p.cardPatrner, 4);
            p.cardPatrnerColor = new[] { new Color(0.5f, 0.5f, 0.5f), Color.green };
            Child(go, "cardScrollBar").AddComponent<UIScrollBar>();
            GameObject card = Child(p.cardPrefab, "Card");
            card.AddComponent<UIDragScrollView>();
            card.AddComponent<SGUIPlaySound>();
            card.AddComponent<CardPrefab>();
        });
        // an item cell of the compose window's bag: its frame is the button that picks it
        Engine.RegisterPrefab("composeItem", "UIDragScrollView", "ComposeItemPrefab");
        Engine.RegisterPrefab("composeItem", go => go.GetComponent<ComposeItemPrefab>().iconBK.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(go.GetComponent<ComposeItemPrefab>(), "ClickMe")));
        // a card cell of its rebirth and decompose pages
        Engine.RegisterPrefab("cardRebirthItem", "CardRebirthIconPrefab");
        // a row of the sweep results
        Engine.RegisterPrefab("quickPassResultCell", "QuickPassSceneResult/QuickPassSceneResultCell");
        // a card's row in the exp-book window
        Engine.RegisterPrefab("useExpPrefab", "UseExpBookCell/UseExpBookPrefab");
        // a bag or equipment slot: its background, flag and item icon
        Engine.RegisterPrefab("slotPrefab", "ItemSlot");
        // a locked stage's post shows the lock sprite; a stage box's post its chest sprite
        Engine.RegisterPrefab("ScenePostInfo", go =>
        {
            go.GetComponent<ScenePostInfo>().lockScene.AddComponent<UISprite>();
            // the lock turns and fades when a won stage opens the next (PlayLockEffect)
            go.GetComponent<ScenePostInfo>().lockScene.AddComponent<TweenRotation>();
            go.GetComponent<ScenePostInfo>().lockScene.AddComponent<TweenAlpha>();
            go.GetComponent<ScenePostInfo>().baoXiang.AddComponent<UISprite>();
        });
        Engine.RegisterPrefab("boonActiveCellPrefab", "BoonActiveCell/BoonActiveCellPrefab");
        // the rebate pages' rows: each row template is its cell prefab with its script
        Engine.RegisterPrefab("BuyGoldSingleAwardPanel", go => go.GetComponent<BuyGoldSingleAwardPanel>().cellPrefab = (GameObject)Resources.Load("BuyGoldSingleAwardCellPrefab"));
        Engine.RegisterPrefab("BuyGoldAccumulateAwardPanel", go => go.GetComponent<BuyGoldAccumulateAwardPanel>().cellPrefab = (GameObject)Resources.Load("BuyGoldAccumulateAwardCellPrefab"));
        Engine.RegisterPrefab("CostGoldDailyAwardPanel", go => go.GetComponent<CostGoldDailyAwardPanel>().cellPrefab = (GameObject)Resources.Load("CostGoldDailyAwardCellPrefab"));
        Engine.RegisterPrefab("CostGoldAccumulateAwardPanel", go => go.GetComponent<CostGoldAccumulateAwardPanel>().cellPrefab = (GameObject)Resources.Load("CostGoldAccumulateAwardCellPrefab"));
        Engine.RegisterPrefab("LoopSignPanel", go => go.GetComponent<LoopSignPanel>().cellPrefab = (GameObject)Resources.Load("LoopSignCellPrefab"));
        // the battle-score race's tab (a hub cell) and its rank rows with their award items
        Engine.RegisterPrefab("BattlePointRacePanel", go =>
        {
            BattlePointRacePanel p = go.GetComponent<BattlePointRacePanel>();
            p.bnPrefab = (GameObject)Resources.Load("boonActiveCellPrefab");
            p.infoPrefab = (GameObject)Resources.Load("BattlePointRacePrefab");
            p.infoPrefab.GetComponent<BattlePointRacePrefab>().showItem = (GameObject)Resources.Load("ShowItemInfo");
        });
        // the welfare hub's cell opens its event's window (wired in the inspector)
        Engine.RegisterPrefab("boonActiveCellPrefab", go =>
        {
            BoonActiveCellPrefab cell = go.GetComponentInChildren<BoonActiveCellPrefab>();
            cell.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(cell, "GoMyPanel"));
        });
        Engine.RegisterPrefab("OneVSThousandPanel", go =>
        {
            GameObject cell = go.GetComponent<OneVSThousandPanel>().cellPrefab;
            cell.AddComponent<UIPanel>();
            cell.AddComponent<OneVSThousandPrefab>();
        });
        // the join window's six reward slots
        Engine.RegisterPrefab("JoinOneVSThousandPanel", go =>
        {
            JoinOneVSThousandPanel p = go.GetComponent<JoinOneVSThousandPanel>();
            p.showItem = new GameObject[6];
            for (int i = 0; i < p.showItem.Length; i++)
                (p.showItem[i] = Child(go, "showItem" + i)).AddComponent<ShowItemInfo>();
        });
        // the quick-pass window's two row prefabs: a bout's row and a reward row showing items
        Engine.RegisterPrefab("QuickPassOneVSThousandResultPanel", go =>
        {
            QuickPassOneVSThousandResultPanel p = go.GetComponent<QuickPassOneVSThousandResultPanel>();
            p.quickPassOvsTCell = Child(go, "quickPassOvsTCell");
            Child(p.quickPassOvsTCell, "QuickPassOneVSThousandResult").AddComponent<QuickPassOneVSThousandResultCell>();
            p.quickPassOvsTItemCell = Child(go, "quickPassOvsTItemCell");
            QuickPassOneVSThousandResultItemCell cell = Child(p.quickPassOvsTItemCell, "QuickPassOneVSThousandResult").AddComponent<QuickPassOneVSThousandResultItemCell>();
            (cell.showItem = Child(cell.gameObject, "showItem")).AddComponent<ShowItemInfo>();
        });
        Engine.RegisterPrefab("OtherSiegePanel", go => FourCities(ref go.GetComponent<OtherSiegePanel>().cities));
        // the siege map's four cities, and the robbery view's four cities to rob
        Engine.RegisterPrefab("SiegePanel", go =>
        {
            FourCities(ref go.GetComponent<SiegePanel>().cities);
            FourCities(ref go.GetComponent<SiegePanel>().robberyCities);
        });
        // the duel side (right health bar, skills, fight tips) and the escort bar show only where the fight has them
        Engine.RegisterPrefab("SiegeBattlePanel", go =>
        {
            SiegeBattlePanel p = go.GetComponent<SiegeBattlePanel>();
            p.playerBloodL.friendStat.SetActive(false);
            p.playerBloodR.friendStat.SetActive(false);
            foreach (GameObject part in new[] { p.playerBloodR.gameObject, p.playerSkillR, p.fightTips })
                part.SetActive(false);
            // the twelve awake points and their effects
            for (int i = 0; i < 12; i++)
            {
                p.usAwakePoint[i] = Child(go, "usAwakePoint" + i).AddComponent<UISprite>();
                p.poseEffect[i] = Child(go, "poseEffect" + i).AddComponent<AddUIEffect>();
            }
            // the defender's health bars: three bar layers, one per health pot
            foreach (UIProgressBar bar in p.bossHP)
                Object.DestroyImmediate(bar.gameObject);
            foreach (UIProgressBar bar in p.bossHPBk)
                Object.DestroyImmediate(bar.gameObject);
            p.bossHP = new UIProgressBar[3];
            p.bossHPBk = new UIProgressBar[3];
            for (int i = 0; i < 3; i++)
            {
                p.bossHP[i] = Child(p.bossHPGO, "bossHP" + i).AddComponent<UIProgressBar>();
                p.bossHP[i].gameObject.AddComponent<UISprite>();
                p.bossHPBk[i] = Child(p.bossHPGO, "bossHPBk" + i).AddComponent<UIProgressBar>();
                p.bossHPBk[i].gameObject.AddComponent<UISprite>();
            }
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
        // the friends' city rows and the siege point shop's rows
        Engine.RegisterPrefab("citySiegeFriendCell", "CitySiegeFriendInfoCellPrefab/CitySiegeFriendInfoPrefab");
        Engine.RegisterPrefab("citySiegeFriendCell", go => go.GetComponentInChildren<CitySiegeFriendInfoPrefab>().myIcon.gameObject.AddComponent<PlayerIconSetting>());
        Engine.RegisterPrefab("CitySiegeFriendInfoPanel", go => go.GetComponent<CitySiegeFriendInfoPanel>().rankingInfoPrefab = (GameObject)Resources.Load("citySiegeFriendCell"));
        Engine.RegisterPrefab("siegeExchangePrefab", "SiegeExchange/SiegeExchangePrefab", "SiegeExchange/UIDragScrollView");
        Engine.RegisterPrefab("EquipComposePanel", go =>
        {
            EquipComposePanel p = go.GetComponent<EquipComposePanel>();
            for (int i = 0; i < 8; i++)
                p.ComposeEffectElement.Add(Child(go, "ComposeEffectElement" + i).AddComponent<AddUIEffect>());
            // its buttons are switched off by their colliders while an effect plays
            foreach (GameObject b in new[] { p.putBN, p.composeBN, p.recastBN, p.rebirthBN, p.smeltBN, p.decomposeBN })
                b.AddComponent<BoxCollider>();
            // the bag's item and card cells it clones
            Template(p.composeItem);
            Template(p.cardRebirthItem);
        });
        // the arena's opponent card: it slides and turns on a won place; its flag drops, its head shows the player's icon
        Engine.RegisterPrefab("arenaPrefab", "TweenPosition", "TweenRotation", "Arena/ArenaPrefab");
        Engine.RegisterPrefab("arenaPrefab", go =>
        {
            ArenaPrefab card = go.GetComponentInChildren<ArenaPrefab>();
            card.texture.gameObject.AddComponent<PlayerIconSetting>();
            card.title.gameObject.AddComponent<TweenPosition>();
            // its quick-challenge button
            card.quickBn.AddComponent<UIButton>().onClick.Add(new EventDelegate(card, "StartQuickChallenge"));
        });
        // (the arena's card is a template of its eleven cards)
        Engine.RegisterPrefab("ArenaPanel", go => Template(go.GetComponent<ArenaPanel>().arenaPrefab));
        // the cross ladder's rows: the row slides and its card scales on a won place; the head shows the player's icon
        Engine.RegisterPrefab("CrossRankInfoPrefab", "TweenPosition", "CrossRankInfo/CrossRankInfoPrefab", "CrossRankInfo/TweenScale");
        Engine.RegisterPrefab("CrossRankInfoPrefab", go => go.GetComponentInChildren<CrossRankInfoPrefab>().myIcon.gameObject.AddComponent<PlayerIconSetting>());
        // the fight talk's two speakers belong to the talk panel itself
        Engine.RegisterPrefab("NewSceneTalkPanel", go =>
        {
            NewSceneTalkPanel p = go.GetComponent<NewSceneTalkPanel>();
            foreach (NewTalkSubPanel sub in new[] { p.leftSub, p.rightSub })
            {
                Object.DestroyImmediate(sub.parentPanel.gameObject);
                sub.parentPanel = p;
            }
        });
        // the weapon contest's map: ten opponent cells, the eighteen path lines between them, award rows, the opponent's head
        Engine.RegisterPrefab("VieWeaponCell", "PlayerIcon/VieWeaponPlayerInfo");
        Engine.RegisterPrefab("VieWeaponCell", go =>
        {
            VieWeaponPlayerInfo cell = go.GetComponentInChildren<VieWeaponPlayerInfo>();
            cell.playerIcon.gameObject.AddComponent<PlayerIconSetting>();
            cell.iconCollider.AddComponent<BoxCollider>();
        });
        Engine.RegisterPrefab("VieWeaponPanel", go =>
        {
            VieWeaponPanel p = go.GetComponent<VieWeaponPanel>();
            p.cellPrefab = (GameObject)Resources.Load("VieWeaponCell");
            p.showItem = (GameObject)Resources.Load("ShowItemInfo");
            p.enemyPic.gameObject.AddComponent<PlayerIconSetting>();
            foreach (UISprite line in p.lines)
                Object.DestroyImmediate(line.gameObject);
            p.lines = new UISprite[18];
            for (int i = 0; i < 18; i++)
                p.lines[i] = Child(go, "line" + i).AddComponent<UISprite>();
        });
        // the quick challenge's result rows
        Engine.RegisterPrefab("QuickArenaResultCell", "QuickAreanaCellPrefab/QuickArenaCell");
        Engine.RegisterPrefab("QuickArenaPanel", go =>
        {
            // (its field is named as the sweep's row, whose placeholder is not its row)
            QuickArenaPanel p = go.GetComponent<QuickArenaPanel>();
            Object.DestroyImmediate(p.quickPassResultCell);
            p.quickPassResultCell = (GameObject)Resources.Load("QuickArenaResultCell");
        });
        // the duel panel: both sides' card skills; their health bars have no escort bar; the weapon buttons slide, their icons fade and scale
        Engine.RegisterPrefab("JjcBattlePanel", go =>
        {
            JjcBattlePanel p = go.GetComponent<JjcBattlePanel>();
            p.playerBloodL.friendStat.SetActive(false);
            p.playerBloodR.friendStat.SetActive(false);
            p.cardSkillPrefab = (GameObject)Resources.Load("BattleCardSkill");
            // the 3v3's two teams of three: head, icon, name, killed mark
            for (int i = 0; i < 3; i++)
            {
                GameObject l = Child(p.crossPKTeamL, "head" + i), r = Child(p.crossPKTeamR, "head" + i);
                p.teamHeadL.Add(l.AddComponent<PlayerIconSetting>());
                p.teamHeadR.Add(r.AddComponent<PlayerIconSetting>());
                p.teamHeadIconL.Add(l.AddComponent<UITexture>());
                p.teamHeadIconR.Add(r.AddComponent<UITexture>());
                p.teamNameL.Add(Child(l, "name").AddComponent<UILabel>());
                p.teamNameR.Add(Child(r, "name").AddComponent<UILabel>());
                p.teamKilledL.Add(Child(l, "killed"));
                p.teamKilledR.Add(Child(r, "killed"));
            }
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
        // the result window's item rows; the beaten player's head shows the player's icon
        Engine.RegisterPrefab("JjcResultPanel", go =>
        {
            JjcResultPanel p = go.GetComponent<JjcResultPanel>();
            p.itemPrefab = (GameObject)Resources.Load("ShowItemInfo");
            p.otherIcon.AddComponent<PlayerIconSetting>();
            // the 3v3's three rows of the player's team: name, kills
            for (int i = 0; i < 3; i++)
            {
                GameObject row = Child(p.crossPKInfo, "member" + i);
                p.crossName.Add(Child(row, "name").AddComponent<UILabel>());
                p.crossKillTip.Add(Child(row, "killTip").AddComponent<UILabel>());
                p.crossKillNum.Add(Child(row, "killNum").AddComponent<UILabel>());
            }
        });
        // a duel fighter: the saved player it is built from, its AI, state, looks, animation events, animator and weapons
        Engine.RegisterPrefab("PlayerPK", go =>
        {
            FighterParts(go);
            go.AddComponent<PlayerShapSetting>();
            go.AddComponent<PlayerPKAIState>();
            go.AddComponent<PlayerPKAI>();
        });
        // a 3v3 match's player card: title frame, head icon
        Engine.RegisterPrefab("crossPKPlayerInfoPrefab", "CrossPKPlayerInfoPrefab");
        Engine.RegisterPrefab("crossPKPlayerInfoPrefab", go =>
        {
            CrossPKPlayerInfoPrefab p = go.GetComponent<CrossPKPlayerInfoPrefab>();
            p.title.AddComponent<UIWidget>();
            p.playerIcon.AddComponent<PlayerIconSetting>();
        });
        // a KOF shop row
        Engine.RegisterPrefab("crossPKExchangePrefab", "CrossPKExchange/CrossPKExchangePrefab", "CrossPKExchange/UIDragScrollView");
        // the holiday window's award and discount rows
        Engine.RegisterPrefab("HolidayWelfarePanel", go =>
        {
            HolidayWelfarePanel p = go.GetComponent<HolidayWelfarePanel>();
            p.welfarePrefab.AddComponent<HolidayWelfarePrefab>();
            p.discountPrefab.AddComponent<HolidayExchangePrefab>();
        });
        // the ranking's five heads and its list rows
        Engine.RegisterPrefab("rankingPlayerShow", "PlayerIcon/RankingPlayerShow");
        Engine.RegisterPrefab("rankingListInfoCell", "RankingListInfoCell/RankingListInfoPrefab");
        Engine.RegisterPrefab("rankingListInfoCell", go => go.GetComponentInChildren<RankingListInfoPrefab>().myIcon.gameObject.AddComponent<PlayerIconSetting>());
        Engine.RegisterPrefab("RankingListPanel", go => go.GetComponent<RankingListPanel>().rankingInfoPrefab = (GameObject)Resources.Load("rankingListInfoCell"));
        Settings();
        TaskMailParts();
        ArmyRows();
        ArmyWarRows();
        Shops();
        ContestAndGroupShops();
        AuctionRows();
        SlotAndCardRowTemplates();
        HubCellTemplate();
        Engine.RegisterScene(First, () => { Spawn("HealthGameTipPanel"); Spawn("LogoFlash", null, "Logo"); });
        Engine.RegisterScene("StartGame", StartGame);
        Engine.RegisterScene("Login", Login);
        Engine.RegisterScene("Capital", () => { Scene("PanelManage", new[] { "BGMController" }); GmConsoles(); });
        Engine.RegisterScene("GuanQia_Guide", () => { Scene("GuidPanelmanage", battle); Guide(); });
        Engine.RegisterPrefab("GuideSceneController", GuideScene);
        Engine.RegisterScene("Scene_PK", () => { Scene("PKPanelManage", null); PK(); });
        // a spar with a friend runs as the siege's duel (LogicManage.DoFriendPKMode: ChangeToSiege, SiegeManager): the player's fighter
        // against the friend's copy
        Engine.RegisterScene("Scene_FriendPK", () => { Scene("SiegePanelManage", battle); Siege(); });
        Engine.RegisterScene("Scene_Siege", () => { Scene("SiegePanelManage", battle); Siege(); });
        Engine.RegisterScene("Scene_GrabGrain", () => { Scene("GrabGrainPanelManage", battle); GrabGrain(); });
        Engine.RegisterScene("Scene_WorldBoss_01", () => { Scene("BossHuntingPanelManage", battle); BossHunting(); });
        // one-vs-thousand and army war share this scene; the army war's camp ends in its boss (MelleBossAI: the damage it takes
        // is the war's kill count); the gauntlet's counter (SceneEventLkkitousenCount) takes each of the player's kills: the result
        // window's kills, a lost stage's bouts
        Engine.RegisterScene("Scene_YiQiDangQian_01", () =>
        {
            Scene("BattlePanelManage", battle, "ArmyWarController");
            GameObject player = Stage(LogicManage.Instance.m_eMode == LOGICMODE.ArmyWarScene);
            SceneEventLkkitousenCount count = Spawn("SceneEventLkkitousenCount").GetComponent<SceneEventLkkitousenCount>();
            player.GetComponent<PlayerController>().OnKillEnemy += excelid => count.ExecuteTrigger(null);
        });
        Engine.RegisterScene("Scene_3V3", () => { Scene("CrossPKPanelManage", null); CrossPK(); });

        // what the fighters' prefabs hold: the player's fighter, and each enemy of PersonData (name ending "Boss": a boss)
        Engine.RegisterPrefab("PlayerController", Fighter);
        // the drops fly on their controller and are picked up through their trigger
        Engine.RegisterPrefab("HpBall", go => { go.AddComponent<CharacterController>(); go.AddComponent<BoxCollider>(); });
        Engine.RegisterPrefab("SceneDropItem", go => { go.AddComponent<CharacterController>(); go.AddComponent<BoxCollider>(); });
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
        RegisterBattle("DailySceneData", "DailySceneManage", "DailySceneController");
        RegisterBattle("LkkBossData", null);

        // the grain map's transports (and the revenge map's plunderers): a cell under the map carrying GrabGrainCellPrefab
        Engine.RegisterPrefab("GrabGrainPanel", go => GrainCell(go.GetComponent<GrabGrainPanel>().cellPrefab));
        Engine.RegisterPrefab("GrabGrainRevengePanel", go => GrainCell(go.GetComponent<GrabGrainRevengePanel>().cellPrefab));
        // the fight result's award row shows items
        Engine.RegisterPrefab("SiegeResultPanel", go => go.GetComponent<SiegeResultPanel>().showItemPrefab = (GameObject)Resources.Load("ShowItemInfo"));
        // the hunted wealth god: an enemy whose AI climbs the boss levels as it is hurt
        Engine.RegisterPrefab("HuntedBoss", go =>
        {
            Enemy(go);
            Object.DestroyImmediate(go.GetComponent<EnemyAIBase>());
            HuntedBossAI ai = go.AddComponent<HuntedBossAI>();
            ai.searchDistance = 15f;
            ai.stopDistance = ai.startMoveDistance = 1.5f;
            ai.navAgentSpeed = 3f;
        });
        CardPrefabs();
        BattleModeParts();
        EquipParts();
        BeginningParts();
        RatingParts();
        ScriptPanelParts();
        MazeParts();
        TurntableParts();
        GroupPurchaseParts();
        SaleParts();
        DailyChecklistParts();
    }

    // the rating and download reward windows: their award items shown with ShowItemInfo
    static void RatingParts()
    {
        Engine.RegisterPrefab("StarRateAwardPanel", go => go.GetComponent<StarRateAwardPanel>().itemPrefab = (GameObject)Resources.Load("ShowItemInfo"));
        Engine.RegisterPrefab("DownloadGuideAwardPanel", go => go.GetComponent<DownloadGuideAwardPanel>().itemPrefab = (GameObject)Resources.Load("ShowItemInfo"));
    }

    // the two windows whose logic ran in the script layer (stubs/LuaScript): the point exchange's point labels, its grid and
    // its row template (the item, its name, price, second price and count left, the exchange button); the VIP welfare's row
    // template under the window's grid (its items' panel and grid, the received mark, the level label, its two buttons)
    static void ScriptPanelParts()
    {
        Engine.RegisterPrefab("AnyExchangePanel", go =>
        {
            AnyExchangePanel p = go.GetComponent<AnyExchangePanel>();
            foreach (GameObject label in new[] { p.conchNum, p.conch2Num, p.tipsText })
                label.AddComponent<UILabel>();
            p.conchIcon.AddComponent<UISprite>();
            p.conch2Icon.AddComponent<UISprite>();
            p.itemGrid.AddComponent<UIGrid>();
            p.anyExchangePrefab.SetActive(false);
            Child(p.anyExchangePrefab, "item").AddComponent<ShowItemInfo>();
            foreach (string label in new[] { "itemName", "cost", "cost2", "leftTimes" })
                Child(p.anyExchangePrefab, label).AddComponent<UILabel>();
            Child(p.anyExchangePrefab, "exchangeBN");
        });
        Engine.RegisterPrefab("VipWelfarePanel", go =>
        {
            GameObject row = go.GetComponent<VipWelfarePanel>().welfarePrefab;
            row.transform.parent = Child(go, "welfareGrid").AddComponent<UIGrid>().transform;
            row.SetActive(false);
            Child(Child(row, "itemPanel").AddComponent<UIPanel>().gameObject, "itemGrid").AddComponent<UIGrid>();
            Child(row, "Received");
            Child(row, "vipLabel").AddComponent<UILabel>();
            VipWelfarePrefab cell = row.AddComponent<VipWelfarePrefab>();
            cell.showItem = (GameObject)Resources.Load("ShowItemInfo");
            foreach (string button in new[] { "getBN", "goBN" })
                Child(row, button).AddComponent<UIButton>().onClick.Add(new EventDelegate(cell, "ClickBtn"));
            cell.getBN = row.transform.Find("getBN").gameObject;
            cell.goBN = row.transform.Find("goBN").gameObject;
        });
    }

    // the maze's board of 22 cells and its ten dice (each with its rolling animation), the ten rolls' item cells; the
    // rank and award window's tab (a cell under "BountyRankingBnCell") and its row templates: an award row, the rankings'
    // rows (the first five's, the others'), a rank award row, their items shown as ShowItemInfo
    static void MazeParts()
    {
        Engine.RegisterPrefab("SurpriseOfMazePanel", go =>
        {
            SurpriseOfMazePanel p = go.GetComponent<SurpriseOfMazePanel>();
            Parts(p, 22, "cells");
            // (its ten dice and their animations are the stand-in's ten blank children of each array)
            foreach (GameObject cube in p.cubes)
                cube.AddComponent<UISprite>();
            Object.DestroyImmediate(p.itemPrefab);
            p.itemPrefab = (GameObject)Resources.Load("LuckyDrawItemPrefab");
        });
        Engine.RegisterPrefab("RankAndAwardPanel", go =>
        {
            RankAndAwardPanel p = go.GetComponent<RankAndAwardPanel>();
            foreach (GameObject blank in new[] { p.bnPrefab, p.awardPrefab, p.SOMRankPrefab1, p.SOMRankPrefab2, p.rankAwardPrefab, p.CrossRankPrefab })
                Object.DestroyImmediate(blank);
            p.CrossRankPrefab = (GameObject)Resources.Load("CrossRankBoardRow");
            p.bnPrefab = (GameObject)Resources.Load("RankAndAwardTab");
            p.awardPrefab = (GameObject)Resources.Load("MazeAwardRow");
            p.SOMRankPrefab1 = (GameObject)Resources.Load("MazeRankRow1");
            p.SOMRankPrefab2 = (GameObject)Resources.Load("MazeRankRow2");
            p.rankAwardPrefab = (GameObject)Resources.Load("MazeRankAwardRow");
        });
        Engine.RegisterPrefab("RankAndAwardTab", "BountyRankingBnCell/RankAndAwardBnPrefab");
        Engine.RegisterPrefab("MazeAwardRow", "AwardPrefab/AwardPrefab");
        // an award row's take button, wired to its script
        Engine.RegisterPrefab("MazeAwardRow", go =>
        {
            AwardPrefab award = go.transform.Find("AwardPrefab").GetComponent<AwardPrefab>();
            award.getBN.AddComponent<UIButton>().onClick.Add(new EventDelegate(award, "SendGetAwardMsg"));
        });
        Engine.RegisterPrefab("MazeRankRow1", "SOMRankingPrefab1/SOMRankingPrefab1");
        Engine.RegisterPrefab("MazeRankRow1", go =>
        {
            SOMRankingPrefab1 row = go.transform.Find("SOMRankingPrefab1").GetComponent<SOMRankingPrefab1>();
            row.itemPrefab = (GameObject)Resources.Load("ShowItemInfo");
            row.myIcon.gameObject.AddComponent<PlayerIconSetting>();
        });
        Engine.RegisterPrefab("MazeRankRow2", "SOMRankingPrefab2/SOMRankingPrefab2");
        Engine.RegisterPrefab("MazeRankAwardRow", "RankAwardPrefab/RankAwardPrefab");
        // a cross ladder tier's row: its place, name, power in six digits and the player's icon
        Engine.RegisterPrefab("CrossRankBoardRow", "CrossRankingListInfoCell/CrossRankingInfoPrefab");
        Engine.RegisterPrefab("CrossRankBoardRow", go =>
        {
            CrossRankingInfoPrefab row = go.transform.Find("CrossRankingListInfoCell").GetComponent<CrossRankingInfoPrefab>();
            Parts(row, 6, "rankingNumSprite");
            row.myIcon.gameObject.AddComponent<PlayerIconSetting>();
        });
        Engine.RegisterPrefab("MazeRankAwardRow", go => go.transform.Find("RankAwardPrefab").GetComponent<RankAwardPrefab>().showItemPrefab = (GameObject)Resources.Load("ShowItemInfo"));
    }

    // the flash sale's and the discount packs' group rows (a flash row shows its four items)
    static void SaleParts()
    {
        Engine.RegisterPrefab("TreasureShopPanel", go => go.GetComponent<TreasureShopPanel>().subPanel = (GameObject)Resources.Load("TreasureShopSubPanel"));
        Engine.RegisterPrefab("TreasureShopSubPanel", go => Parts(go.GetComponent<TreasureShopSubPanel>(), 4, "commoditylist"));
        Engine.RegisterPrefab("DiscountShopPanel", go => go.GetComponent<DiscountShopPanel>().discountPrefab = (GameObject)Resources.Load("DiscountShopPrefab"));
    }

    // the group purchase window: its goods' tabs (a cell under "MultiServerPurchaseBNCell"), the goods shown as items;
    // the coupon exchange's rows with their three award items
    static void GroupPurchaseParts()
    {
        Engine.RegisterPrefab("MultiServerPurchaseBNRow", "MultiServerPurchaseBNCell/MultiServerPurchaseBNPrefab");
        Engine.RegisterPrefab("MultiServerPurchasePanel", go =>
        {
            MultiServerPurchasePanel p = go.GetComponent<MultiServerPurchasePanel>();
            p.buyVoucherBN.gameObject.AddComponent<UIButton>();
            p.showitemcell = (GameObject)Resources.Load("ShowItemInfo");
            p.bnCell = (GameObject)Resources.Load("MultiServerPurchaseBNRow");
        });
        Engine.RegisterPrefab("ExchangeVoucherPanel", go =>
        {
            ExchangeVoucherPanel p = go.GetComponent<ExchangeVoucherPanel>();
            p.showitemcell = (GameObject)Resources.Load("ShowItemInfo");
            p.goodsCell = (GameObject)Resources.Load("ExchangeVoucherPrefab");
        });
        Engine.RegisterPrefab("ExchangeVoucherPrefab", go => System.Array.Resize(ref go.GetComponent<ExchangeVoucherPrefab>().awardItemPos, 3));
    }

    // the daily checklist's row template (a DailyBehaviorPrefab whose awards show as items), kept out of the rows
    static void DailyChecklistParts()
    {
        Engine.RegisterPrefab("dailyPrefab", "DailyBehaviorPrefab");
        Engine.RegisterPrefab("dailyPrefab", go => go.GetComponent<DailyBehaviorPrefab>().showItem = (GameObject)Resources.Load("ShowItemInfo"));
        Engine.RegisterPrefab("DailyBehaviorPanel", go => Template(go.GetComponent<DailyBehaviorPanel>().dailyPrefab));
    }

    // the new-server days' window: the 14 day tabs (7 of them the second week's) and its award rows with their items
    static void BeginningParts()
    {
        Engine.RegisterPrefab("BeginningAwardPanel", go =>
        {
            BeginningAwardPanel p = go.GetComponent<BeginningAwardPanel>();
            Parts(p, 14, "dayBkL", "dayBkR", "dayTips", "dayLights", "newAwardFlags");
            Parts(p, 7, "dayPrefab");
            p.awardPrefab = (GameObject)Resources.Load("BeginningAwardPrefab");
        });
        Engine.RegisterPrefab("BeginningAwardPrefab", go => Parts(go.GetComponent<BeginningAwardPrefab>(), 4, "showItems"));
    }

    // the lucky turntable: its award cells show items (the jackpot's with its effect), the ten spins' results are draw cells,
    // and the final ranking's rows hold their rank row under "SurpriseOfMazeRankPrefab"
    static void TurntableParts()
    {
        Engine.RegisterPrefab("LuckyturntablePanel", go =>
        {
            LuckyturntablePanel p = go.GetComponent<LuckyturntablePanel>();
            p.awardCell = (GameObject)Resources.Load("ShowItemInfo");
            // the jackpot's cell lights its gold effect
            Child(p.awardCell.GetComponent<ShowItemInfo>().effect, "EF_UI_JiangCi_YuanBao_01");
            p.tenItemCell = (GameObject)Resources.Load("LuckyDrawItemPrefab");
            Child(p.endShowRankPrefab, "SurpriseOfMazeRankPrefab").AddComponent<SurpriseOfMazeRankPrefab>();
        });
    }

    // the card windows' parts (cards, god weapons, destiny, titles)
    static void CardPrefabs()
    {
        // the train button is switched off by its collider while a kept roll shows
        Engine.RegisterPrefab("CardTrainPanel", go => go.GetComponent<CardTrainPanel>().train.AddComponent<BoxCollider>());
        // the awakening window: six awake stars, two materials (pills, stones), its attribute rows
        Engine.RegisterPrefab("CardAwakePanel", go =>
        {
            CardAwakePanel p = go.GetComponent<CardAwakePanel>();
            Parts(p, 6, "awakeStar");
            Parts(p, 2, "material", "materialBK", "materialBg", "materialScrap", "materialIcon", "materialName", "materialNum", "materialNeed");
            p.attrInfoPrefab = (GameObject)Resources.Load("AttrInfoPrefab");
        });
        // the gallery: a row of one star's cards under "CardAppreciatePrefab", each card a cell under "Card"
        Engine.RegisterPrefab("CardAppreciatePanel", go => go.GetComponent<CardAppreciatePanel>().cardPrefab = (GameObject)Resources.Load("CardAppreciateRow"));
        Engine.RegisterPrefab("CardAppreciateRow", "CardAppreciatePrefab/CardAppreciatePrefab");
        Engine.RegisterPrefab("CardAppreciateRow", go => go.transform.Find("CardAppreciatePrefab").GetComponent<CardAppreciatePrefab>().cardPrefab = (GameObject)Resources.Load("CardAppreciateCell"));
        Engine.RegisterPrefab("CardAppreciateCell", "Card/CardAppreciate");
        // the ways to get a card: a row with its cell under "GetCardWayInfoCell"
        Engine.RegisterPrefab("GetCardWayPanel", go => go.GetComponent<GetCardWayPanel>().getCardWayPrefab = (GameObject)Resources.Load("GetCardWayRow"));
        Engine.RegisterPrefab("GetCardWayRow", "GetCardWayInfoCell/GetCardWayInfoPrefab");
        // (a way open to the player shows its go button, wired to GetCardWayInfoPrefab.GoGet)
        Engine.RegisterPrefab("GetCardWayRow", go =>
        {
            GetCardWayInfoPrefab cell = go.GetComponentInChildren<GetCardWayInfoPrefab>();
            cell.haveInfo.AddComponent<UIButton>().onClick.Add(new EventDelegate(cell, "GoGet"));
        });
        // destiny: the three kinds' buttons, links and tabs, four rows of skill cells (DestinyPrefab)
        Engine.RegisterPrefab("DestinyPanel", go =>
        {
            DestinyPanel p = go.GetComponent<DestinyPanel>();
            Parts(p, 4, "grids");
            Parts(p, 3, "destinyBn", "DSBn", "BNLink");
            p.destinyPrefab = (GameObject)Resources.Load("DestinyPrefab");
        });
        // a skill cell's study button
        Engine.RegisterPrefab("DestinyPrefab", go =>
        {
            DestinyPrefab cell = go.GetComponent<DestinyPrefab>();
            cell.studyIcon = Child(go, "studyIcon").AddComponent<UISprite>();
            cell.studyIcon.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(cell, "StudySkill"));
        });
        // the titles: a row with its cell under "TitlePrefabCell"
        Engine.RegisterPrefab("TitlePanel", go => go.GetComponent<TitlePanel>().titleInfoPrefab = (GameObject)Resources.Load("TitleRow"));
        Engine.RegisterPrefab("TitleRow", "TitlePrefabCell/TitleInfoPrefab");
        // the god weapon window: six stars (and the star page's), four attribute rows of each list (the star page's eight),
        // five stone slots; what a recast gives back shown as items
        Engine.RegisterPrefab("GodWeaponPanel", go =>
        {
            GodWeaponPanel p = go.GetComponent<GodWeaponPanel>();
            Parts(p, 6, "star", "nowStar", "nextStar");
            Parts(p, 5, "itemIcons", "itemIconBks", "itemIconBgs", "noItems");
            Parts(p, 4, "baseAttrLable", "baseAttrVLable", "starAttrLable", "starAttrVLable", "advBaseAttrLable", "advBaseAttrVLable", "nextAdvBaseAttrVLable",
                "advStarAttrLable", "advStarAttrVLable");
            Parts(p, 8, "starBaseAttrLable", "starBaseAttrVLable", "nextStarBaseAttrVLable");
            p.showItem = (GameObject)Resources.Load("ShowItemInfo");
        });
        // an attribute row fades its label in
        Engine.RegisterPrefab("AttrInfoPrefab", go =>
        {
            AttrInfoPrefab row = go.GetComponent<AttrInfoPrefab>();
            row.attrLabel = Child(go, "attrLabel").AddComponent<UILabel>();
            row.attrLabel.gameObject.AddComponent<TweenAlpha>();
        });
    }

    // the equipment windows' parts: the intensify window's three base attribute rows, the refine window's three
    // advanced ones and the god attribute rows, the star window's two star attribute rows and its buttons' colliders;
    // the compose result's items
    static void EquipParts()
    {
        Engine.RegisterPrefab("EquipIntensifyPanel", go => Parts(go.GetComponent<EquipIntensifyPanel>(), 3, "baseAttrLable", "baseAttrVLable", "upBaseAttrALable"));
        Engine.RegisterPrefab("EquipRefineInfoPanel", go => Parts(go.GetComponent<EquipRefineInfoPanel>(), 3, "advAttrLable", "advAttrVLable", "upAdvAttrVLable"));
        // the god attribute list's row
        Engine.RegisterPrefab("GodAttrPanel", go => go.GetComponent<GodAttrPanel>().godAttrPrefab.AddComponent<GodAttrLabelPrefab>());
        Engine.RegisterPrefab("EquipAddStarPanel", go =>
        {
            EquipAddStarPanel p = go.GetComponent<EquipAddStarPanel>();
            Parts(p, 2, "starAttrLable", "starAttrVLable", "upStarAttrVLable");
            p.startBn.AddComponent<BoxCollider>();
            p.addStarBn.AddComponent<BoxCollider>();
        });
        // the compose result's piece made (or the pieces and points of a failure)
        Engine.RegisterPrefab("EquipComposeResultPanel", go =>
        {
            EquipComposeResultPanel p = go.GetComponent<EquipComposeResultPanel>();
            foreach (GameObject item in new[] { p.successItem, p.failItem1, p.failItem2 })
                item.AddComponent<ShowItemInfo>();
        });
    }

    // array (or list) fields of a panel, each of `count` children named after the field carrying the element's component
    static void Parts(Component panel, int count, params string[] fields)
    {
        foreach (string name in fields)
        {
            FieldInfo f = panel.GetType().GetField(name);
            System.Type t = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
            System.Array parts = System.Array.CreateInstance(t, count);
            for (int i = 0; i < count; i++)
            {
                GameObject child = Child(panel.gameObject, name + i);
                parts.SetValue(t == typeof(GameObject) ? child : child.AddComponent(t), i);
            }
            f.SetValue(panel, f.FieldType.IsArray ? parts : System.Activator.CreateInstance(f.FieldType, parts));
        }
    }

    // a card's details: three base attributes, four advanced attributes with their values, the attribute and gift pages'
    // scroll views; a partner's cell
    static void CardAttrLists(CardAttrShow show)
    {
        show.baseAttrV = Labels(show.gameObject, "baseAttrV", 3);
        show.advAttr = Labels(show.gameObject, "advAttr", 4);
        show.advAttrV = Labels(show.gameObject, "advAttrV", 4);
        show.cardPatrnerPrefab = (GameObject)Resources.Load("CardPatrnerShow");
        show.attr.AddComponent<UIScrollView>();
        show.gift.AddComponent<UIScrollView>();
    }

    static List<UILabel> Labels(GameObject parent, string name, int count)
    {
        List<UILabel> labels = new List<UILabel>();
        for (int i = 0; i < count; i++)
            labels.Add(Child(parent, name + i).AddComponent<UILabel>());
        return labels;
    }

    // the army windows' rows (templates, as prefabs are): the army list's, the members', the join requests', the shop's
    static void ArmyRows()
    {
        Engine.RegisterPrefab("ArmyPrefab", go => go.AddComponent<UIDragScrollView>());
        Engine.RegisterPrefab("JoinArmyPanel", go => go.GetComponent<JoinArmyPanel>().armyPrefab = (GameObject)Resources.Load("ArmyPrefab"));
        Engine.RegisterPrefab("ArmyMemberInfo", go => { go.AddComponent<UIDragScrollView>(); go.GetComponent<ArmyMemberInfo>().headIcon.gameObject.AddComponent<PlayerIconSetting>(); });
        Engine.RegisterPrefab("ArmyMemberManagePanel", go => go.GetComponent<ArmyMemberManagePanel>().armyMemberInfo = (GameObject)Resources.Load("ArmyMemberInfo"));
        Engine.RegisterPrefab("ArmyRequestPrefab", go => { go.AddComponent<UIDragScrollView>(); go.GetComponent<ArmyRequestPrefab>().headIcon.gameObject.AddComponent<PlayerIconSetting>(); });
        Engine.RegisterPrefab("ArmyRequestInfopanel", go => go.GetComponent<ArmyRequestInfopanel>().armyRequestPrefab = (GameObject)Resources.Load("ArmyRequestPrefab"));
        // the offering award window's three items
        Engine.RegisterPrefab("ArmyHeavenAwardPanel", go => { foreach (GameObject item in go.GetComponent<ArmyHeavenAwardPanel>().showItem) item.AddComponent<ShowItemInfo>(); });
        // the army shop's tabs and rows: each script on a child the panel finds by name
        Engine.RegisterPrefab("ArmyShopBnRow", "ArmyShopBnCell/ArmyShopBNPrefab");
        Engine.RegisterPrefab("ArmyExchangeRow", "ArmyExchange/ArmyExchangePrefab");
        Engine.RegisterPrefab("ArmyShopPanel", go =>
        {
            ArmyShopPanel p = go.GetComponent<ArmyShopPanel>();
            p.armyShopBNPrefab = (GameObject)Resources.Load("ArmyShopBnRow");
            p.armyExchangePrefab = (GameObject)Resources.Load("ArmyExchangeRow");
        });
    }

    // the army war's windows' rows: a beaten enemy's award (its three items) and a member's day of war
    static void ArmyWarRows()
    {
        Engine.RegisterPrefab("ArmyAwardPrefab", go => Parts(go.GetComponent<ArmyAwardPrefab>(), 3, "itemList"));
        Engine.RegisterPrefab("ArmyAwardPanel", go => go.GetComponent<ArmyAwardPanel>().awardPrefabInfo = (GameObject)Resources.Load("ArmyAwardPrefab"));
        Engine.RegisterPrefab("ArmyBattleMemberInfoPrefab", go => { go.AddComponent<UIDragScrollView>(); go.GetComponent<ArmyBattleMemberInfoPrefab>().headIcon.gameObject.AddComponent<PlayerIconSetting>(); });
        Engine.RegisterPrefab("ArmyBattleMemberInfoPanel", go => go.GetComponent<ArmyBattleMemberInfoPanel>().armyWarInfoPrefab = (GameObject)Resources.Load("ArmyBattleMemberInfoPrefab"));
    }

    // the battle modes' panel parts: the ranking windows' tab buttons (a cell under "BountyRankingBnCell")
    static void BattleModeParts()
    {
        Engine.RegisterPrefab("BountyRankingPanel", go =>
        {
            BountyRankingPanel p = go.GetComponent<BountyRankingPanel>();
            Child(p.rankingBnPrefab, "BountyRankingBnCell").AddComponent<BountyRankingBnPrefab>();
            // its rows: the bounty rankings' and the one-vs-thousand ranking's
            BountyRankingInfoPrefab cell = Child(p.rankingInfoPrefab, "BountyRankingInfoCell").AddComponent<BountyRankingInfoPrefab>();
            cell.myIcon = Child(cell.gameObject, "myIcon").AddComponent<UISprite>();
            cell.myIcon.gameObject.AddComponent<PlayerIconSetting>();
            BountyLkkRankingPrefab lkk = Child(p.lkkRankPrefab, "BountyRankingInfoCell").AddComponent<BountyLkkRankingPrefab>();
            lkk.myIcon = Child(lkk.gameObject, "myIcon").AddComponent<UISprite>();
            lkk.myIcon.gameObject.AddComponent<PlayerIconSetting>();
            lkk.battlePointPosition = Child(lkk.gameObject, "battlePointPosition");
            lkk.battlePointSprite = new UISprite[6];
            for (int i = 0; i < 6; i++)
                lkk.battlePointSprite[i] = Child(lkk.battlePointPosition, "battlePoint" + i).AddComponent<UISprite>();
            // the wealth-god hunt's renown and kill award rows, each with its item
            Child(p.bossAwardPrefab, "ActiveGetAwardCell").AddComponent<BossHuntingAwardPrefab>().showItemprefab = (GameObject)Resources.Load("ShowItemInfo");
            // the KOF contest's rows: three kill digits, six battle-point digits
            CrossPKRankingInfoPrefab kof = Child(p.crossPKRankPrefab, "CrossPKRankingInfoCell").AddComponent<CrossPKRankingInfoPrefab>();
            kof.myIcon = Child(kof.gameObject, "myIcon").AddComponent<UISprite>();
            kof.myIcon.gameObject.AddComponent<PlayerIconSetting>();
            Parts(kof, 3, "killNum", "killNumBK");
            Parts(kof, 6, "battlePointNum");
        });
    }

    static void RegisterBattle(string table, params string[] controllers)
    {
        foreach (JsonElement row in Rows(table))
            if (row.TryGetProperty("sceneName", out JsonElement name) && name.ValueKind == JsonValueKind.String)
                Engine.RegisterScene(name.GetString(), () => { Scene("BattlePanelManage", battle, controllers ?? new string[0]); Stage(table == "SceneData"); });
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

    // a stage's objects: camera, HUD, the player's fighter (returned), the auto-fight path, a trigger on the way that brings out
    // three enemies (then, in a story stage, the boss) and, all killed, the victory; the player's death ends in failure
    static GameObject Stage(bool boss = false)
    {
        Ground();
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
        // in SceneData's order: star0 kill the enemies, star1 lose no life, star2 clear it within 60 seconds
        Spawn("StarEventPassSuccess", stars);
        Spawn("StarEventPlayerLimitHp", stars);
        Spawn("StarEventPassInLimitTime", stars).GetComponent<StarEventPassInLimitTime>().limitTime = 60;

        SceneEventTrigger trigger = Box("SceneEventTrigger", null, new Vector3(0f, 0f, 5f)).AddComponent<SceneEventTrigger>();
        SceneEventBirthEnemy birth = Birth(trigger, 10001, 3);
        List<EventInfo> events = new List<EventInfo> { new EventInfo { triggercondition = EventTriggerCondition.unconditionally, sceneEvent = birth, waitForEventsStop = new SceneEventBase[0] } };
        if (boss)
        {
            // the boss (PersonData 10003: three health pots on the battle panel's bar) comes when the three are killed
            SceneEventBirthEnemy bossBirth = Birth(trigger, 10003, 1);
            EnemyBirthPos bossPos = bossBirth.GetComponentInChildren<EnemyBirthPos>();
            bossPos.isBoss = true;
            // its death ends the fight: the rest fall and it drops what the stage still holds
            bossPos.killAllEnemy = true;
            events.Add(new EventInfo { triggercondition = EventTriggerCondition.killAllEnemy, sceneEvent = bossBirth, waitForEventsStop = new SceneEventBase[] { birth } });
            birth = bossBirth;
        }
        SceneEventVictory victory = Spawn("SceneEventVictory", trigger.gameObject).GetComponent<SceneEventVictory>();
        events.Add(new EventInfo { triggercondition = EventTriggerCondition.killAllEnemy, sceneEvent = victory, waitForEventsStop = new SceneEventBase[] { birth } });
        trigger.eventInfos = events.ToArray();

        OperaEventTrigger opera = Spawn("OperaEventTrigger").GetComponent<OperaEventTrigger>();
        OperaEventPlayerDead dead = Spawn("OperaEventPlayerDead", opera.gameObject).GetComponent<OperaEventPlayerDead>();
        dead.eventInfos = new[] { new EventInfo { sceneEvent = Spawn("SceneEventFail", dead.gameObject).GetComponent<SceneEventFail>(), waitForEventsStop = new SceneEventBase[0] } };
        opera.eventList = new List<OperaEventBase> { dead };
        return player;
    }

    // an event bringing out `count` enemies of PersonData `excelid`, a second apart, a few steps ahead
    static SceneEventBirthEnemy Birth(SceneEventTrigger trigger, int excelid, int count)
    {
        SceneEventBirthEnemy birth = Spawn("SceneEventBirthEnemy", trigger.gameObject).GetComponent<SceneEventBirthEnemy>();
        EnemyBirthPos pos = new GameObject("EnemyBirthPos").AddComponent<EnemyBirthPos>();
        pos.transform.parent = birth.transform;
        pos.transform.position = new Vector3(0f, 0f, 14f);
        pos.enemyExcelids = new[] { excelid };
        pos.maxEnemyNum = count;
        pos.maxBirthNum = count;
        pos.birthDaltTime = 1f;
        pos.birthRandomDis = 2f;
        return birth;
    }

    // the siege ground: camera, HUD, the player's fighter; the defender comes out a few steps ahead
    static void Siege()
    {
        Ground();
        Spawn("PlayerController", null, "Player").tag = ObjectTags.player;
        SiegePKController pk = Spawn("SiegePKController").GetComponent<SiegePKController>();
        pk.playerOnePos = Child(pk.gameObject, "playerOnePos").transform;
        pk.playerTwoPos = Child(pk.gameObject, "playerTwoPos").transform;
        pk.playerTwoPos.position = new Vector3(0f, 0f, 6f);
    }

    // the duel ground: camera, HUD, the two places facing each other a few steps apart, the fighters' prefab
    static void PK()
    {
        Ground();
        PKController pk = Spawn("PKController").GetComponent<PKController>();
        pk.playerTwoPos.position = new Vector3(0f, 0f, 6f);
        pk.playerTwoPos.rotation = Quaternion.Euler(0f, 180f, 0f);
        pk.playerPrefab = pk.playerPrefabNv = (GameObject)Resources.Load("PlayerPK");
    }

    // the 3v3 ground: as the duel's, the teams' fighters coming out one by one at the two places
    static void CrossPK()
    {
        Ground();
        CrossPKController pk = Spawn("CrossPKController").GetComponent<CrossPKController>();
        pk.playerTwoPos.position = new Vector3(0f, 0f, 6f);
        pk.playerTwoPos.rotation = Quaternion.Euler(0f, 180f, 0f);
        pk.playerPrefab = pk.playerPrefabNv = (GameObject)Resources.Load("PlayerPK");
    }

    static void BattlePanelParts(GameObject go)
    {
        BattlePanel p = go.GetComponent<BattlePanel>();
        p.playerBlood.friendStat.SetActive(false);
        // the card skill button the grid holds four of: its five power slots, each with its effect
        BattleCardSkill skill = p.prefab.AddComponent<BattleCardSkill>();
        for (int i = 0; i < 5; i++)
        {
            skill.skillSlider[i] = Child(p.prefab, "skillSlider" + i);
            skill.skillSlider[i].AddComponent<UISlider>();
            skill.sliderEffect[i] = Child(p.prefab, "sliderEffect" + i).AddComponent<UISpriteAnimation>();
        }
        // the twelve awake points and their effects
        for (int i = 0; i < 12; i++)
        {
            p.usAwakePoint[i] = Child(go, "usAwakePoint" + i).AddComponent<UISprite>();
            p.poseEffect[i] = Child(go, "poseEffect" + i).AddComponent<AddUIEffect>();
        }
        // the boss's health bar (shown when a boss comes out): three bar layers, one per health pot
        BossBars(ref p.bossHP, ref p.bossHPBk, p.bossHPGO);
        p.bossHPGO.SetActive(false);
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
    }

    // the opening battle: camera, HUD, the player standing at the scripted scene's birth point
    static void Guide()
    {
        Ground();
        // the controller's player field points at the scene's player, not at a stand-in of its own
        GuideSceneController guide = Spawn("GuideSceneController").GetComponent<GuideSceneController>();
        Object.DestroyImmediate(guide.playerController.gameObject);
        GameObject player = Spawn("PlayerController", null, "Player");
        player.tag = ObjectTags.player;
        guide.playerController = player.GetComponent<PlayerController>();
        player.transform.parent = guide.playerBirthPos.transform;
        player.transform.localPosition = Vector3.zero;
        // the villagers' stats (PersonData 10900) for the raiders' strikes
        foreach (PopulaceAI villager in guide.populaces)
            villager.gameObject.AddComponent<Monster>().PERSONDATA = DataTableManager.Instance.GetPersonDataByExcelID(10900);
        // the birth points hold nothing but the enemies they bring out
        guide.enemyBirths = new[] { GuideBirth(guide.gameObject, "meleeBirth", 10901, 3), GuideBirth(guide.gameObject, "bossBirth", 10902, 1) };
    }

    // the scripted scene along +x: four villagers walking on, three raiders and the boss (born idle, JuQing rows of
    // PersonData), the boss's trigger the villagers walk into, the player's trigger just ahead of the birth point,
    // the heroes and the horse of the closing scene
    static void GuideScene(GameObject go)
    {
        GuideSceneController c = go.GetComponent<GuideSceneController>();
        c.playerBirthPos = Child(go, "playerBirthPos");
        c.populaces = new PopulaceAI[4];
        for (int i = 0; i < c.populaces.Length; i++)
        {
            GameObject p = Child(go, "populace" + i);
            p.tag = "Friend";
            p.transform.position = new Vector3(3f + 2f * i, 0f, 2f * (i % 2));
            c.populaces[i] = p.AddComponent<PopulaceAI>();
            c.populaces[i].populaceID = i;
            c.populaces[i].stopDistance = 0.5f;
            p.AddComponent<EnemyAniHashID>();
            p.AddComponent<NavMeshAgent>().speed = 1f;
            p.AddComponent<CharacterController>();
            Child(p, "myBody").AddComponent<Animator>();
        }
        c.followPos = Child(go, "followPos").transform;
        c.trigger1 = Box("trigger1", go, new Vector3(40f, 0f, 0f));
        c.trigger1.AddComponent<GuideSceneTrigger>().triggerID = 1;
        c.trigger2 = Box("trigger2", go, new Vector3(1.5f, 0f, 0f));
        c.trigger2.AddComponent<GuideSceneTrigger>().triggerID = 2;
        c.trigger1.GetComponent<BoxCollider>().size = c.trigger2.GetComponent<BoxCollider>().size = new Vector3(1f, 4f, 20f);
        c.endScenePos = Child(go, "endScenePos");
        c.endScenePos.transform.position = new Vector3(25f, 0f, 0f);
        c.guideNanZhuJue = GuideActor(go, "guideNanZhuJue").AddComponent<JuQingZhuJueAI>().gameObject;
        c.guideNvZhuJue = GuideActor(go, "guideNvZhuJue").AddComponent<JuQingZhuJueAI>().gameObject;
        c.guideNanZhuJue.GetComponent<JuQingZhuJueAI>().runSpeed = c.guideNvZhuJue.GetComponent<JuQingZhuJueAI>().runSpeed = 3f;
        c.guideMa = GuideActor(go, "guideMa");
        c.guideMa.AddComponent<JuQingMaAI>().runSpeed = 8f;
    }

    static EnemyBirthPos GuideBirth(GameObject go, string name, int excelid, int count)
    {
        EnemyBirthPos birth = new GameObject(name).AddComponent<EnemyBirthPos>();
        birth.transform.parent = go.transform;
        birth.transform.position = new Vector3(-10f, 0f, 0f);
        birth.enemyExcelids = new[] { excelid };
        birth.maxEnemyNum = birth.maxBirthNum = count;
        birth.unActiveAI = true;
        return birth;
    }

    static GameObject GuideActor(GameObject go, string name)
    {
        GameObject actor = Child(go, name);
        actor.AddComponent<Animator>();
        actor.AddComponent<CharacterController>();
        return actor;
    }

    // the grain fight's ground: camera, HUD, the player's fighter; the transport's owner a few steps ahead, facing the player
    static void GrabGrain()
    {
        Ground();
        Spawn("PlayerController", null, "Player").tag = ObjectTags.player;
        GrabGrainPKController pk = Spawn("GrabGrainPKController").GetComponent<GrabGrainPKController>();
        pk.playerTwoPos.position = new Vector3(0f, 0f, 6f);
        pk.playerTwoPos.rotation = Quaternion.Euler(0f, 180f, 0f);
        pk.playerPrefab = pk.playerPrefabNv = (GameObject)Resources.Load("PlayerPK");
    }

    // the hunting ground: camera, HUD, the player's fighter; the boss (PersonData 10003) a few steps ahead
    static void BossHunting()
    {
        Ground();
        Spawn("PlayerController", null, "Player").tag = ObjectTags.player;
        Spawn("AutoFight").GetComponent<AutoFight>().pathTriggers = new List<PathPointTrigger>();
        BossHuntingPKController hunt = Spawn("BossHuntingPKController").GetComponent<BossHuntingPKController>();
        hunt.bossPos.position = new Vector3(0f, 0f, 6f);
        hunt.bossPos.rotation = Quaternion.Euler(0f, 180f, 0f);
        hunt.enemyExcelid = 10003;
        hunt.bossPrefab = (GameObject)Resources.Load("HuntedBoss");
    }

    static void GrainCell(GameObject cell)
    {
        GrabGrainCellPrefab c = Child(cell, "GrabGrainCell").AddComponent<GrabGrainCellPrefab>();
        c.playerIcon = Child(c.gameObject, "playerIcon");
        c.playerIcon.AddComponent<PlayerIconSetting>();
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

    // a boss health bar's three layers (and their backs) under its holder, each with its sprite
    static void BossBars(ref UIProgressBar[] bars, ref UIProgressBar[] backs, GameObject holder)
    {
        foreach (UIProgressBar bar in bars.Concat(backs))
            Object.DestroyImmediate(bar.gameObject);
        bars = new UIProgressBar[3];
        backs = new UIProgressBar[3];
        for (int i = 0; i < 3; i++)
        {
            bars[i] = Child(holder, "bossHP" + i).AddComponent<UIProgressBar>();
            bars[i].gameObject.AddComponent<UISprite>();
            backs[i] = Child(holder, "bossHPBk" + i).AddComponent<UIProgressBar>();
            backs[i].gameObject.AddComponent<UISprite>();
        }
    }

    // the siege map holds four cities
    static void FourCities(ref SiegeCityInfo[] cities)
    {
        for (int i = 4; i < cities.Length; i++)
            Object.DestroyImmediate(cities[i].gameObject);
        System.Array.Resize(ref cities, 4);
    }

    // the settings window's four on/off pairs (music, sound, talk, power saving), each toggle calling its Click0..7;
    // the city's background music player with its audio source
    static void Settings()
    {
        Engine.RegisterPrefab("SettingPanel", go =>
        {
            SettingPanel p = go.GetComponent<SettingPanel>();
            for (int i = 0; i < 8; i++)
            {
                p.toggle[i].group = i / 2 + 1;
                p.toggle[i].startsActive = i % 2 == 0;
                p.toggle[i].gameObject.AddComponent<BoxCollider>();
                p.toggle[i].gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(p, "Click" + i));
            }
        });
        Engine.RegisterPrefab("BGMController", go => Child(go, "BackGroundMusic").AddComponent<AudioSource>());
    }

    // the task list's row, the mail list's row, the VIP window's rows and gift slots, the GM consoles
    static void TaskMailParts()
    {
        Engine.RegisterPrefab("taskCellPrefab", "TaskCell/TaskCellPrefab");
        Engine.RegisterPrefab("taskCellPrefab", go =>
        {
            TaskCellPrefab cell = go.GetComponentInChildren<TaskCellPrefab>();
            cell.showItem = new GameObject[3];
            for (int i = 0; i < 3; i++)
                (cell.showItem[i] = Child(cell.gameObject, "showItem" + i)).AddComponent<ShowItemInfo>();
        });
        Engine.RegisterPrefab("emailcellPrefab", "EmailCell/EmailCellPrefab");
        Engine.RegisterPrefab("emailcellPrefab", go =>
        {
            EmailCellPrefab cell = go.GetComponentInChildren<EmailCellPrefab>();
            cell.showItem = new GameObject[3];
            for (int i = 0; i < 3; i++)
                (cell.showItem[i] = Child(cell.gameObject, "showItem" + i)).AddComponent<ShowItemInfo>();
        });
        // the VIP window: its privilege rows, and its tweens (0-15 the gift slots' glows by star, 16 the head's frame)
        Engine.RegisterPrefab("rightsPrefab", "VIPRightsPrefab");
        Engine.RegisterPrefab("VIPPanel", go =>
        {
            VIPPanel p = go.GetComponent<VIPPanel>();
            p.effects = new TweenAlpha[17];
            for (int i = 0; i < p.effects.Length; i++)
                p.effects[i] = Child(go, "effect" + i).AddComponent<TweenAlpha>();
        });
        // the use window's count row sits in its own group (a box or a card chest hides the group, not the window)
        Engine.RegisterPrefab("ItemInfoPanel", go =>
        {
            ConsumePanel p = go.transform.Find("ConsumePanel").GetComponent<ConsumePanel>();
            p.inputNum.transform.parent = Child(p.gameObject, "inputGroup").transform;
        });
        // the gain's falling/rising item: a shown item under each part's "Info", the middle part's sprite fades
        Engine.RegisterPrefab("ExchangeItemEffectPanel", go =>
        {
            ExchangeItemEffectPanel p = go.GetComponent<ExchangeItemEffectPanel>();
            p.showItemPrefab = (GameObject)Resources.Load("ShowItemInfo");
            p.itemPanel.AddComponent<UISprite>();
            foreach (GameObject part in new[] { p.itemPanelTPDown.gameObject, p.itemPanel, p.itemPanelTPUp.gameObject })
                Child(part, "Info");
        });
        Engine.RegisterPrefab("DailyTaskScoreAwardPanel", go =>
        {
            DailyTaskScoreAwardPanel p = go.GetComponent<DailyTaskScoreAwardPanel>();
            p.showItem = new GameObject[3];
            for (int i = 0; i < 3; i++)
                (p.showItem[i] = Child(go, "showItem" + i)).AddComponent<ShowItemInfo>();
        });
    }

    // the city's GM consoles: TestPanel shows itself (its Start), its commond object is the CommandPanel it opens
    static void GmConsoles()
    {
        Engine.RegisterPrefab("commond", "CommandPanel");
        Spawn("TestPanel", GameObject.Find("UI Root"));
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
        FighterParts(go);
    }

    // what every fighter holds: animation ids and events, animator, weapons and their switching, controller
    static void FighterParts(GameObject go)
    {
        go.AddComponent<PlayerAniHashID>();
        go.AddComponent<PlayerAnimatorEvent>();
        PlayerChangeAnimator weapons = go.AddComponent<PlayerChangeAnimator>();
        weapons.daoAttackMax = weapons.qiangAttackMax = weapons.yuShanAttackMax = 3;
        weapons.daoAttackDis = weapons.qiangAttackDis = weapons.yuShanAttackDis = 2.5f;
        go.AddComponent<PlayerChangeWeapon>();
        go.AddComponent<Animator>();
        go.AddComponent<CharacterController>();
    }

    // a battle ground's camera and HUD
    static void Ground()
    {
        GameObject camera = Spawn("CameraController", null, "Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Spawn("HUDRoot");
    }

    static void Enemy(GameObject go)
    {
        EnemyAIBase ai = go.name.StartsWith("JuQing") ? (go.name.EndsWith("Boss") ? go.AddComponent<JuQingMelleBossAI>() : go.AddComponent<JuQingMeleeAI>())
            : go.name.EndsWith("Boss") ? go.AddComponent<MelleBossAI>() : go.AddComponent<MeleeAI>();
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

    // the shops' windows: the pay and silver-note rows, the exchange show's item cells and tweens, the point shops' row templates
    static void Shops()
    {
        // a pay row: the row object with its MoneyExchange cell (MoneyBuyGoldPanel.moneyPrefab, MoneyExchangePanel.moneyExchangePrefab)
        Engine.RegisterPrefab("moneyPrefab", "MoneyExchange/MoneyExchangePrefab");
        Engine.RegisterPrefab("moneyExchangePrefab", "MoneyExchange/MoneyExchangePrefab");
        Engine.RegisterPrefab("moneyPrefab", go => go.transform.Find("MoneyExchange").gameObject.AddComponent<BoxCollider>());
        Engine.RegisterPrefab("moneyExchangePrefab", go => go.transform.Find("MoneyExchange").gameObject.AddComponent<BoxCollider>());
        Engine.RegisterPrefab("MoneyBuyGoldPanel", go => Template(go.GetComponent<MoneyBuyGoldPanel>().moneyPrefab));
        Engine.RegisterPrefab("MoneyExchangePanel", go => Template(go.GetComponent<MoneyExchangePanel>().moneyExchangePrefab));
        // a wandering merchant's row: the row object with its WanderShopCell
        Engine.RegisterPrefab("wanderShopCell", "WanderShopCell/WanderShopCellPrefab");
        Engine.RegisterPrefab("WanderShopPanel", go => Template(go.GetComponent<WanderShopPanel>().wanderShopCell));
        Engine.RegisterPrefab("SiegeExchangePanel", go => Template(go.GetComponent<SiegeExchangePanel>().siegeExchangePrefab));
        Engine.RegisterPrefab("CrossPKExchangePanel", go => Template(go.GetComponent<CrossPKExchangePanel>().crossPKExchangePrefab));
        // the draw result's item cells (one single, twelve for the ten draws)
        Engine.RegisterPrefab("LuckyDrawResultPanel", go =>
        {
            LuckyDrawResultPanel p = go.GetComponent<LuckyDrawResultPanel>();
            Object.DestroyImmediate(p.itemPrefab);
            p.itemPrefab = (GameObject)Resources.Load("LuckyDrawItemPrefab");
        });
        Engine.RegisterPrefab("LuckyDrawItemPrefab", go =>
        {
            go.AddComponent<UISprite>();
            go.GetComponent<LuckyDrawItemPrefab>().bk.AddComponent<UISprite>();
        });
        // the point exchange's item cells
        Engine.RegisterPrefab("LuckyDrawExchangePanel", go =>
        {
            LuckyDrawExchangePanel p = go.GetComponent<LuckyDrawExchangePanel>();
            Object.DestroyImmediate(p.itemPrefab);
            p.itemPrefab = (GameObject)Resources.Load("ExchangeItemPrefab");
        });
        Engine.RegisterPrefab("ExchangeItemPrefab", go => { go.AddComponent<UISprite>(); go.AddComponent<UIDragScrollView>(); });
        // the money tree's end show: the shaken money's sprites, whose alpha its rising tweens start from
        Engine.RegisterPrefab("ShakeMoneyPanel", go =>
        {
            ShakeMoneyPanel p = go.GetComponent<ShakeMoneyPanel>();
            p.endShow.AddComponent<UISprite>();
            p.endShow_Ex.AddComponent<UISprite>();
        });
    }

    // the auction house's rows: a lot on the shelf, a lot of one's own, an item of one's bag (each dragging the list)
    static void AuctionRows()
    {
        Engine.RegisterPrefab("auctionPrefab", "UIDragScrollView", "AuctionPrefab");
        Engine.RegisterPrefab("myAuctionPrefab", "UIDragScrollView", "MyAuctionPrefab");
        Engine.RegisterPrefab("myAuctionBagPrefab", "MyAuctionBagPrefab");
        Engine.RegisterPrefab("AuctionPanel", go =>
        {
            AuctionPanel p = go.GetComponent<AuctionPanel>();
            Template(p.auctionPrefab);
            Template(p.myAuctionPrefab);
            Template(p.myAuctionBagPrefab);
        });
    }

    // the weapon-contest shop's row template: its field (named as the merchant's) holds a VieWeaponShopCell instead
    static void ContestAndGroupShops()
    {
        Engine.RegisterPrefab("vieWeaponShopCell", "VieWeaponShopCell/VieWeaponShopPrefab");
        Engine.RegisterPrefab("VieWeaponShopPanel", go =>
        {
            VieWeaponShopPanel p = go.GetComponent<VieWeaponShopPanel>();
            Object.DestroyImmediate(p.wanderShopCell);
            p.wanderShopCell = (GameObject)Resources.Load("vieWeaponShopCell");
        });
    }

    // the equipment slots' and the exp-book window's card row templates (cloned by ItemStorage.AddSlot, UseExpBookPanel.AddPrefabToGrid)
    static void SlotAndCardRowTemplates()
    {
        Engine.RegisterPrefab("NewEquipPanel", go => Template(go.GetComponent<NewEquipPanel>().itemStorage.slotPrefab));
        Engine.RegisterPrefab("UseExpBookPanel", go => Template(go.GetComponent<UseExpBookPanel>().useExpPrefab));
    }

    // the welfare hub's cell template (BoonActivePanel.boonActiveCellPrefab): a prefab asset, not a cell beside its cells
    static void HubCellTemplate()
    {
        Engine.RegisterPrefab("BoonActivePanel", go => Template(go.GetComponent<BoonActivePanel>().boonActiveCellPrefab));
    }

    // a row template that a panel instantiates: a prefab asset outside the scene, not a row among its rows
    static void Template(GameObject row)
    {
        row.transform.parent = null;
    }
}
