/*
 * Stages an automatic one-on-one fight between the local player, on the left, and an opponent, on
 * the right, for four scene types: Arena, Friend, CrossRank and VieWeapon. It then reports the
 * outcome to the server and shows the rewards. Start checks that the needed managers exist, spawns
 * and initialises both fighters, and attaches head-up bars and title icons. It leaves both AIs
 * paused until InitPanelInfo and StartFight release them once JjcBattlePanel exists. Update sends
 * one end message when either fighter dies and otherwise auto-fires card skills. The reply
 * callbacks registered at the end of Start update Player values, fill myItems with the gains and
 * then open the result panel or return to the capital.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Messages;
using System;

/// <summary>
/// Single scene controller reached through the static instance. Fields ending in L belong to the
/// local fighter at playerOnePos, and fields ending in R belong to the opponent at playerTwoPos.
/// </summary>
public class PKController : MonoBehaviour {

    /// <summary>
    /// Spawned when the fighter's sex field is 0.
    /// </summary>
    public GameObject playerPrefab;
    /// <summary>
    /// Spawned for any non-zero sex value.
    /// </summary>
    public GameObject playerPrefabNv;

    /// <summary>
    /// Spawn points for the two fighters. Each one is also assigned as the lockTarget of the AI
    /// that spawns there.
    /// </summary>
    public Transform playerOnePos;
    public Transform playerTwoPos;

    /// <summary>
    /// Base value copied into both per-side rates in Start, which AfterPlayerHitL and
    /// AfterPlayerHitR then pass to the battle panel.
    /// </summary>
    public int skillPointRate;

    //左边生成概率
    private int skillPointRateL;
    //右边生成概率
    private int skillPointRateR;

    public float[] fixHPPer;

    public int[] fixSkillRate;

    public float[] fixDamage;

    /// <summary>
    /// Set in Awake, so a later PKController that wakes replaces an earlier one.
    /// </summary>
    public static PKController instance;

    /// <summary>
    /// Instantiated fighter objects. They stay null if Start returns before spawning.
    /// </summary>
    private GameObject playerPKL;
    private GameObject playerPKR;

    /// <summary>
    /// PlayerPK components of the fighters. Update checks them for Death and skips everything while
    /// either is null.
    /// </summary>
    private PlayerPK pkPersonL;
    private PlayerPK pkPersonR;

    /// <summary>
    /// AI state components, used here only to call ChangeWeapon(false) on both fighters.
    /// </summary>
    private PlayerPKAIState pkStateL;
    private PlayerPKAIState pkStateR;

    /// <summary>
    /// AI components that hold targets and the paused and locked flags.
    /// </summary>
    private PlayerPKAI pkAIL;
    private PlayerPKAI pkAIR;

    /// <summary>
    /// Latched true by the first frame that sees a death, so the end-of-battle message is sent only
    /// once per scene.
    /// </summary>
    private bool haveDone = false;

    /// <summary>
    /// Time of the last auto-used card skill on each side, in DateTime ticks of 100 ns. The values
    /// are taken when the component is constructed, so the first skill can fire only 0.5 s after
    /// that.
    /// </summary>
    private long skillTickL = System.DateTime.Now.Ticks;
    private long skillTickR = System.DateTime.Now.Ticks;

    /// <summary>
    /// 赢得的道具列表
    /// </summary>
    private List<BaseItem> myItems = new List<BaseItem>();

    /// <summary>
    /// Public parameterless constructor. It does nothing beyond the field initialisers above.
    /// </summary>
    public PKController()
    { }

    /// <summary>
    /// Runs before any Start in the scene, so other scripts can use PKController.instance from
    /// their own Start.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Builds the fight. Any failed check logs an error, switches to the Capital logic and returns
    /// without doing the remaining steps.
    /// </summary>
    void Start()
    {
        // Resets the end latch so Update can report this fight.
        haveDone = false;

        // Both sides start with the same skill point rate.
        skillPointRateL = skillPointRate;
        skillPointRateR = skillPointRate;

        // The mode-specific checks below only test the manager that the current SceneType actually
        // reads from.
        if (PKSceneManager.instance == null)
        {
            Debug.LogError("PK场景管理器丢失！");

            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        if (PKSceneManager.instance.SceneType == PKSceneType.Arena  && ArenaManage.instance == null)
        {
            Debug.LogError("竞技场管理器丢失！");

            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        if (PKSceneManager.instance.SceneType == PKSceneType.Friend && FriendManager.instance == null)
        {
            Debug.LogError("好友管理器丢失！");

            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        if (PKSceneManager.instance.SceneType == PKSceneType.CrossRank && CrossRankManage.instance == null)
        {
            Debug.LogError("跨服天梯管理器丢失！");

            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        if (PKSceneManager.instance.SceneType == PKSceneType.VieWeapon && VieWeaponManage.instance == null)
        {
            Debug.LogError("沙场夺兵管理器丢失！");

            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        #region 生成PK角色

        // For each mode, the left prefab follows the local player's sex and the right prefab
        // follows the opponent's sex. Friend mode reads the local sex from
        // Player.Instance.PLAYERSAVEINFO, and the other modes read it from the mode manager's
        // myPlayer.
        if (PKSceneManager.instance.SceneType == PKSceneType.CrossRank)
        {
            if (CrossRankManage.instance.myPlayer.sex == 0)
            {
                playerPKL = Instantiate(playerPrefab, playerOnePos.position, playerOnePos.rotation) as GameObject;
            }
            else
            {
                playerPKL = Instantiate(playerPrefabNv, playerOnePos.position, playerOnePos.rotation) as GameObject;
            }

            if (CrossRankManage.instance.beattackPlayer.sex == 0)
            {
                playerPKR = Instantiate(playerPrefab, playerTwoPos.position, playerTwoPos.rotation) as GameObject;
            }
            else
            {
                playerPKR = Instantiate(playerPrefabNv, playerTwoPos.position, playerTwoPos.rotation) as GameObject;
            }
        }
        else if (PKSceneManager.instance.SceneType == PKSceneType.Arena)
        {
            if (ArenaManage.instance.myPlayer.sex == 0)
            {
                playerPKL = Instantiate(playerPrefab, playerOnePos.position, playerOnePos.rotation) as GameObject;
            }
            else
            {
                playerPKL = Instantiate(playerPrefabNv, playerOnePos.position, playerOnePos.rotation) as GameObject;
            }

            if (ArenaManage.instance.beattackPlayer.sex == 0)
            {
                playerPKR = Instantiate(playerPrefab, playerTwoPos.position, playerTwoPos.rotation) as GameObject;
            }
            else
            {
                playerPKR = Instantiate(playerPrefabNv, playerTwoPos.position, playerTwoPos.rotation) as GameObject;
            }

        }
        else if (PKSceneManager.instance.SceneType == PKSceneType.VieWeapon)
        {
            if (VieWeaponManage.instance.myPlayer.sex == 0)
            {
                playerPKL = Instantiate(playerPrefab, playerOnePos.position, playerOnePos.rotation) as GameObject;
            }
            else
            {
                playerPKL = Instantiate(playerPrefabNv, playerOnePos.position, playerOnePos.rotation) as GameObject;
            }

            if (VieWeaponManage.instance.beattackPlayer.sex == 0)
            {
                playerPKR = Instantiate(playerPrefab, playerTwoPos.position, playerTwoPos.rotation) as GameObject;
            }
            else
            {
                playerPKR = Instantiate(playerPrefabNv, playerTwoPos.position, playerTwoPos.rotation) as GameObject;
            }
        }
        else if (PKSceneManager.instance.SceneType == PKSceneType.Friend)
        {
            if (Player.Instance.PLAYERSAVEINFO.sex == 0)
            {
                playerPKL = Instantiate(playerPrefab, playerOnePos.position, playerOnePos.rotation) as GameObject;
            }
            else
            {
                playerPKL = Instantiate(playerPrefabNv, playerOnePos.position, playerOnePos.rotation) as GameObject;
            }

            if (FriendManager.instance.pkFriendInfo.sex == 0)
            {
                playerPKR = Instantiate(playerPrefab, playerTwoPos.position, playerTwoPos.rotation) as GameObject;
            }
            else
            {
                playerPKR = Instantiate(playerPrefabNv, playerTwoPos.position, playerTwoPos.rotation) as GameObject;
            }
        }
        // A SceneType outside the four handled above leaves both fighters null, so it also ends up
        // here.
        if (playerPKL == null || playerPKR == null)
        {
            Debug.LogError("生成PK角色失败！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        // Gives the two fighters distinct tags so the left one and the right one can be told
        // apart.
        playerPKL.tag = "PlayerPKOne";
        playerPKR.tag = "PlayerPKTwo";

        // Init and the HUD setup below both need these components, so they are checked before any
        // branch uses them.
        pkPersonL = playerPKL.GetComponent<PlayerPK>();
        pkPersonR = playerPKR.GetComponent<PlayerPK>();

        if (pkPersonL == null || pkPersonR == null)
        {
            Debug.LogError("PK角色缺少Person脚本！");

            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        // Arena copies the local weapon type into myPlayer before Init, so the left fighter starts
        // with the currently chosen weapon.
        if (PKSceneManager.instance.SceneType == PKSceneType.Arena)
        {
            //装备武器
            ArenaManage.instance.myPlayer.weapontype = Player.Instance.PLAYERLOCALINFO.WeaponType;

            pkPersonL.Init(ArenaManage.instance.myPlayer);

            // Overwrites the opponent's battle point with the value from the challenged-player
            // entry before Init reads it.
            ArenaManage.instance.beattackPlayer.battleinfo.battle_point = ArenaManage.instance.attackedPlayer.roleBattlePoint;
            pkPersonR.Init(ArenaManage.instance.beattackPlayer);

            // Takes the id of the first equipped item with panelPos 10, or keeps -1 if there is
            // none. A weapon model is loaded only for an id above 0, and the sex value is cast to
            // ENUM_PROFESSION for the loader.
            int weaponPosL = -1;
            for (int i = 0; i < ArenaManage.instance.myPlayer.equipItems.Count; i++)
            {
                if (ArenaManage.instance.myPlayer.equipItems[i].panelPos == 10)
                {
                    weaponPosL = ArenaManage.instance.myPlayer.equipItems[i].id;
                    break;
                }
            }
            if (weaponPosL > 0)
            {
                playerPKL.GetComponent<PlayerShapSetting>().StartLoadShap((ENUM_PROFESSION)ArenaManage.instance.myPlayer.sex, weaponPosL);
            }

            // Same search on the opponent's equipment list.
            int weaponPosR = -1;
            for (int i = 0; i < ArenaManage.instance.beattackPlayer.equipItems.Count; i++)
            {
                if (ArenaManage.instance.beattackPlayer.equipItems[i].panelPos == 10)
                {
                    weaponPosR = ArenaManage.instance.beattackPlayer.equipItems[i].id;
                    break;
                }
            }
            if (weaponPosR > 0)
            {
                playerPKR.GetComponent<PlayerShapSetting>().StartLoadShap((ENUM_PROFESSION)ArenaManage.instance.beattackPlayer.sex, weaponPosR);
            }
        }
        else if (PKSceneManager.instance.SceneType == PKSceneType.Friend)
        {
            //装备武器
            Player.Instance.PLAYERSAVEINFO.weapontype = Player.Instance.PLAYERLOCALINFO.WeaponType;

            // The Friend branch initialises both fighters but loads no weapon models.
            pkPersonL.Init(Player.Instance.PLAYERSAVEINFO);

            pkPersonR.Init(FriendManager.instance.pkFriendInfo);
        }
        else if (PKSceneManager.instance.SceneType == PKSceneType.CrossRank)
        {
            //装备武器
            CrossRankManage.instance.myPlayer.weapontype = Player.Instance.PLAYERLOCALINFO.WeaponType;
            
            // CrossRank follows the same steps as Arena, using CrossRankManage data.
            pkPersonL.Init(CrossRankManage.instance.myPlayer);

            // Opponent battle point comes from the challenged-player entry before Init.
            CrossRankManage.instance.beattackPlayer.battleinfo.battle_point = CrossRankManage.instance.attackedPlayer.roleBattlePoint;
            pkPersonR.Init(CrossRankManage.instance.beattackPlayer);

            // First equipped item with panelPos 10 gives the weapon id. With no match the id stays
            // -1 and nothing is loaded.
            int weaponPosL = -1;
            for (int i = 0; i < CrossRankManage.instance.myPlayer.equipItems.Count; i++)
            {
                if (CrossRankManage.instance.myPlayer.equipItems[i].panelPos == 10)
                {
                    weaponPosL = CrossRankManage.instance.myPlayer.equipItems[i].id;
                    break;
                }
            }
            if (weaponPosL > 0)
            {
                playerPKL.GetComponent<PlayerShapSetting>().StartLoadShap((ENUM_PROFESSION)CrossRankManage.instance.myPlayer.sex, weaponPosL);
            }

            // Same search for the opponent.
            int weaponPosR = -1;
            for (int i = 0; i < CrossRankManage.instance.beattackPlayer.equipItems.Count; i++)
            {
                if (CrossRankManage.instance.beattackPlayer.equipItems[i].panelPos == 10)
                {
                    weaponPosR = CrossRankManage.instance.beattackPlayer.equipItems[i].id;
                    break;
                }
            }
            if (weaponPosR > 0)
            {
                playerPKR.GetComponent<PlayerShapSetting>().StartLoadShap((ENUM_PROFESSION)CrossRankManage.instance.beattackPlayer.sex, weaponPosR);
            }
        }
        else if (PKSceneManager.instance.SceneType == PKSceneType.VieWeapon)
        {
            //装备武器
            VieWeaponManage.instance.myPlayer.weapontype = Player.Instance.PLAYERLOCALINFO.WeaponType;
            //更新自己的战斗力（打1开始打的时候直接查询，后面的不查询）
            VieWeaponManage.instance.myPlayer.battleinfo.battle_point = Player.Instance.BATTLESCROE;

            // VieWeapon first stores the player's current BATTLESCROE as the left battle point,
            // then initialises the left fighter.
            pkPersonL.Init(VieWeaponManage.instance.myPlayer);

            // Here the opponent's battle point comes from attackedPlayer.battlePoint rather than
            // roleBattlePoint.
            VieWeaponManage.instance.beattackPlayer.battleinfo.battle_point = VieWeaponManage.instance.attackedPlayer.battlePoint;
            pkPersonR.Init(VieWeaponManage.instance.beattackPlayer);

            // Starts the opponent at a carried-over percentage of full HP. For example, HPMax 5000
            // with beAttackPlayerHP 40 gives 5000 * 40 / 100 = 2000.
            pkPersonR.HP = pkPersonR.HPMax * VieWeaponManage.instance.beAttackPlayerHP / 100;

            // Weapon id search for the left fighter, as in the other modes.
            int weaponPosL = -1;
            for (int i = 0; i < VieWeaponManage.instance.myPlayer.equipItems.Count; i++)
            {
                if (VieWeaponManage.instance.myPlayer.equipItems[i].panelPos == 10)
                {
                    weaponPosL = VieWeaponManage.instance.myPlayer.equipItems[i].id;
                    break;
                }
            }
            if (weaponPosL > 0)
            {
                playerPKL.GetComponent<PlayerShapSetting>().StartLoadShap((ENUM_PROFESSION)VieWeaponManage.instance.myPlayer.sex, weaponPosL);
            }

            // Weapon id search for the opponent.
            int weaponPosR = -1;
            for (int i = 0; i < VieWeaponManage.instance.beattackPlayer.equipItems.Count; i++)
            {
                if (VieWeaponManage.instance.beattackPlayer.equipItems[i].panelPos == 10)
                {
                    weaponPosR = VieWeaponManage.instance.beattackPlayer.equipItems[i].id;
                    break;
                }
            }
            if (weaponPosR > 0)
            {
                playerPKR.GetComponent<PlayerShapSetting>().StartLoadShap((ENUM_PROFESSION)VieWeaponManage.instance.beattackPlayer.sex, weaponPosR);
            }
        }

        #region 显示角色头部血条

        // If the NameAndHP prefab fails to load, neither fighter gets a head bar and no error is
        // logged.
        GameObject nameAndhp = Resources.Load("Prefabs/UI/NameAndHP") as GameObject;

        if (nameAndhp != null)
        {
            // Each bar is added under HUDRoot.go and follows its fighter's transform, showing the
            // name from the PlayerPK save info.
            GameObject nameHPL = NGUITools.AddChild(HUDRoot.go, nameAndhp);

            NameAndHP nameAndHPLCS = nameHPL.GetComponent<NameAndHP>();

            if (nameAndHPLCS != null)
            {
                nameAndHPLCS.InitInfo(playerPKL.transform, pkPersonL.playerSaveInfo.name, 2f, false, 1f, 0.6235f, 0.6039f, 20);
            }

            GameObject nameHPR = NGUITools.AddChild(HUDRoot.go, nameAndhp);

            NameAndHP nameAndHPRCS = nameHPR.GetComponent<NameAndHP>();

            if (nameAndHPRCS != null)
            {
                nameAndHPRCS.InitInfo(playerPKR.transform, pkPersonR.playerSaveInfo.name, 2f, false, 1f, 0.6235f, 0.6039f, 20);
            }          
        }

        #endregion

        #region 显示角色称号图标

        // Title icons are added for both sides even when there is no title. They are only
        // initialised when the title list has at least one entry, and only its first id is used.
        GameObject titleIcon = Resources.Load("Prefabs/UI/PKTitleIcon") as GameObject;

        if (titleIcon != null)
        {
            GameObject titleIconLPre = NGUITools.AddChild(HUDRoot.go, titleIcon);

            TitleIcon titleIconLCS = titleIconLPre.GetComponent<TitleIcon>();

            if (titleIconLCS != null)
            {
                // The left title always comes from the local save info, whatever the scene type.
                List<int> titleIdList2 = Player.Instance.PLAYERSAVEINFO.titleEquipList;

                if (titleIdList2.Count > 0)
                {
                    TitleAttrData titleAttrDataL = DataTableManager.Instance.GetTitleAttrDataID(titleIdList2[0]);

                    titleIconLCS.InitInfo(playerPKL.transform, titleAttrDataL, 2f, false, 20);
                }
            }

            GameObject titleIconRPre = NGUITools.AddChild(HUDRoot.go, titleIcon);

            TitleIcon titleIconRCS = titleIconRPre.GetComponent<TitleIcon>();

            if (titleIconRCS != null)
            {
                // The right title comes from the save info the opponent fighter was initialised
                // with.
                List<int> titleIdList2 = pkPersonR.playerSaveInfo.titleEquipList;

                if (titleIdList2.Count > 0)
                {
                    TitleAttrData titleAttrDataR = DataTableManager.Instance.GetTitleAttrDataID(titleIdList2[0]);

                    titleIconRCS.InitInfo(playerPKR.transform, titleAttrDataR, 2f, false, 20);
                }
            }
        }

        #endregion

        #region 状态脚本，ai脚本赋值

        // Both fighters need the state script. Without it the fight is abandoned and the scene
        // returns to the capital.
        pkStateL = playerPKL.GetComponent<PlayerPKAIState>();
        pkStateR = playerPKR.GetComponent<PlayerPKAIState>();

        if (pkStateL == null || pkStateR == null)
        {
            Debug.LogError("PK角色缺少State脚本！");

            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        pkStateL.ChangeWeapon(false);
        pkStateR.ChangeWeapon(false);

        // Camera shake is turned off only for the right fighter's AI.
        pkAIL = playerPKL.GetComponent<PlayerPKAI>();
        pkAIR = playerPKR.GetComponent<PlayerPKAI>();
        pkAIR.isShakeCamera = false;

        if (pkAIL == null || pkAIR == null)
        {
            Debug.LogError("PK角色缺少AI脚本！");

            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        // Each AI targets the other fighter, and each lockTarget is set to that fighter's own
        // spawn point.
        pkAIL.SetCurrentTarget(playerPKR, true);
        pkAIR.SetCurrentTarget(playerPKL, true);

        pkAIL.lockTarget = playerOnePos.gameObject;
        pkAIR.lockTarget = playerTwoPos.gameObject;

        // Both AIs stay paused until StartFight releases them.
        pkAIL.Paused = true;
        pkAIR.Paused = true;

        #endregion

        #endregion

        #region 初始化竞技场面板信息

        // Panel setup and the fight start run from this coroutine because the battle panel may not
        // exist yet.
        StartCoroutine(InitPanelInfo(playerPKL, playerPKR));

        #endregion

        // The callbacks are only registered when Start gets this far. An early return leaves these
        // replies unhandled by this controller.
        NetworkManager.Instance.jjcChallengeEnd.OnTRCallBack = OnEndJJcBattleReply;
        NetworkManager.Instance.endFriendPK.OnTRCallBack = OnEndFriendPKReply;
        NetworkManager.Instance.endCrossRank.OnTRCallBack = OnEndCrossRankReply;
        NetworkManager.Instance.requestEndViePVp.OnTRCallBack = OnEndVieWeaponReply;
    }

    /// <summary>
    /// Polls every 0.1 s until JjcBattlePanel.instance exists. It then fills the panel with both
    /// fighters, starts the panel countdown and chains into StartFight.
    /// </summary>
    IEnumerator InitPanelInfo(GameObject PKL,GameObject PKR)
    {
        while (JjcBattlePanel.instance == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        JjcBattlePanel.instance.InitInfo(PKL, PKR, 0);
        JjcBattlePanel.instance.StartCountDown();

        StartCoroutine(StartFight());
    }

    /// <summary>
    /// Yields once, starts a 60-second time panel, then clears Locked and Paused on both AIs so the
    /// fighters begin to act.
    /// </summary>
    IEnumerator StartFight()
    {
        yield return new WaitForSeconds(0f);

        TimePanel.instance.InitTimePanel(60f, 1);

        pkAIL.Locked = false;
        pkAIR.Locked = false;

        pkAIL.Paused = false;
        pkAIR.Paused = false;
    }

    /// <summary>
    /// Forwards the unlock to both fighters' AIs.
    /// </summary>
    public void UnLockPlayer()
    {
        pkAIL.UnLockPlayer();

        pkAIR.UnLockPlayer();
    }

    /// <summary>
    /// Order matters here. The end check runs before the panel and countdown checks, so a death is
    /// reported even if the panel is missing.
    /// </summary>
    void Update()
    {
        if (haveDone)
        {
            return;
        }

        // The components are null until Start has found them, or forever if Start bailed out.
        if (pkPersonL == null || pkPersonR == null)
        {
            return;
        }

        // Hides the panel's back button and stops the timer before anything is sent. Setting
        // haveDone here also blocks any further skill use in later frames.
        if (pkPersonL.Death || pkPersonR.Death)
        {
            JjcBattlePanel.instance.rebackBt.SetActive(false);
            TimePanel.instance.StopTime();

            haveDone = true;

            // In Arena the server receives only arenaResult and the challenged index. battleResult
            // is kept locally: 2 on a loss, 1 on a win against a better rank, and unchanged
            // otherwise.
            if (PKSceneManager.instance.SceneType == PKSceneType.Arena)
            {
                if (pkPersonL.Death)
                {
                    ArenaManage.instance.arenaResult = false;
                    //败给排名[第一名，竞技场战斗力变化量_输为0]
                    ArenaManage.instance.battleResult = 2;
                }
                else
                {
                    ArenaManage.instance.arenaResult = true;
                    // For example, with JjcRank 15 and an opponent index of 8, 15 > 8 sets
                    // battleResult to 1. With JjcRank 5 against index 8 it stays unchanged.
                    if (Player.Instance.JjcRank > ArenaManage.instance.attackedPlayer.index)
                    {
                        //战胜后排够变化[第二名，竞技场战斗力变化量_输为0]
                        ArenaManage.instance.battleResult = 1;
                    }
                }

                EndJJcBattle endJJCBattle = new EndJJcBattle();
                endJJCBattle.beAttackIndex = ArenaManage.instance.attackedPlayer.index;
                endJJCBattle.battleResult = ArenaManage.instance.arenaResult;
                NetworkManager.Instance.jjcChallengeEnd.SendMessage(endJJCBattle);
            }
            else if (PKSceneManager.instance.SceneType == PKSceneType.Friend)
            {
                if (pkPersonL.Death)
                {
                    FriendManager.instance.FriendPKResult = false;
                }
                else
                {
                    FriendManager.instance.FriendPKResult = true;
                }

                // Friend mode sends the win flag and the friend's role id.
                EndFriendPKMsg endFriendPKMsg = new EndFriendPKMsg();
                endFriendPKMsg.pkResult = FriendManager.instance.FriendPKResult;
                endFriendPKMsg.roleID = FriendManager.instance.FriendPKRoleID;
                NetworkManager.Instance.endFriendPK.SendMessage(endFriendPKMsg);
            }
            else if (PKSceneManager.instance.SceneType == PKSceneType.CrossRank)
            {
                if (pkPersonL.Death)
                {
                    CrossRankManage.instance.crossRankResult = false;
                    //排名不变，不计算战斗力差
                    CrossRankManage.instance.battleResult = 0;
                }
                else
                {
                    CrossRankManage.instance.crossRankResult = true;
                    // A CrossRank win counts as a rank change when the player's crossRank is
                    // larger than the opponent's index, or when the player's crossRankType is
                    // smaller than the opponent's rankingtype. Otherwise battleResult keeps its
                    // previous value, and that value is sent along with the opponent's identity
                    // fields.
                    if (Player.Instance.PPTL.crossRank > CrossRankManage.instance.attackedPlayer.index
                        ||
                        Player.Instance.PPTL.crossRankType < CrossRankManage.instance.attackedPlayer.rankingtype
                        )
                    {
                        CrossRankManage.instance.battleResult = 1;
                    }
                }

                RequstEndMultiserverJjcMsg endCrossJjc = new RequstEndMultiserverJjcMsg();
                endCrossJjc.beAttackIndex = CrossRankManage.instance.attackedPlayer.index;
                endCrossJjc.beAttackType = CrossRankManage.instance.attackedPlayer.rankingtype;
                endCrossJjc.battleResult = CrossRankManage.instance.battleResult;
                endCrossJjc.beattackName = CrossRankManage.instance.attackedPlayer.rolename;
                endCrossJjc.beattackRoleID = CrossRankManage.instance.attackedPlayer.rolemongodbid;
                endCrossJjc.beattackEntiyType = CrossRankManage.instance.attackedPlayer.entitytype;

                NetworkManager.Instance.endCrossRank.SendMessage(endCrossJjc);
            }
            else if (PKSceneManager.instance.SceneType == PKSceneType.VieWeapon)
            {
                // On a VieWeapon loss the enemy position is reset to 0, and the opponent's
                // remaining HP percent is floored at 1. For example, HP 5 of 1000 is 0.5 and is
                // sent as 1, while HP 300 of 1000 is sent as 30.
                if (pkPersonL.Death)
                {
                    VieWeaponManage.instance.vieWeaponResult = false;
                    VieWeaponManage.instance.vieWeaponEnemyPos = 0;
                    RequestEndViePVp endViePvp = new RequestEndViePVp();
                    endViePvp.roleid = VieWeaponManage.instance.attackedPlayer.mongoid;
                    if ((((float)pkPersonR.HP / (float)pkPersonR.HPMax) * 100) > 1)
                    {
                        endViePvp.hpprec = (int)(((float)pkPersonR.HP / (float)pkPersonR.HPMax) * 100);
                    }
                    else
                    {
                        endViePvp.hpprec = 1;
                    }
                    NetworkManager.Instance.requestEndViePVp.SendMessage(endViePvp);
                }
                else
                {
                    // On a win the enemy position is recorded and the remaining HP percent is sent
                    // without the floor. The float result is truncated to an int.
                    VieWeaponManage.instance.vieWeaponResult = true;
                    VieWeaponManage.instance.vieWeaponEnemyPos = VieWeaponManage.instance.attackedPlayer.pos;
                    RequestEndViePVp endViePvp = new RequestEndViePVp();
                    endViePvp.roleid = VieWeaponManage.instance.attackedPlayer.mongoid;
                    endViePvp.hpprec = (int)(((float)pkPersonR.HP/(float)pkPersonR.HPMax) * 100);
                    NetworkManager.Instance.requestEndViePVp.SendMessage(endViePvp);
                }   
            }

            // The frame that ends the fight does no skill checks.
            return;
        }

        if (JjcBattlePanel.instance == null)
        {
            return;
        }

        // No card skills fire while the panel's countdown is still running.
        if(JjcBattlePanel.instance.isCountDownTime)
        {
            return;
        }

        // Fires at most one left card skill per frame, and only once 5,000,000 ticks (0.5 s) have
        // passed since the last one. A usable but sealed skill is skipped and the loop moves on to
        // the next slot.
        for(int i = 0; i < JjcBattlePanel.instance.battleCardSkillsL.Length; i++)
        {
            BattleCardSkill tempSkill = JjcBattlePanel.instance.battleCardSkillsL[i];

            if(tempSkill != null && tempSkill.CanUse())
            {
                if(System.DateTime.Now.Ticks - skillTickL >= 5000000 && !tempSkill.isSeal)
                {
                    tempSkill.UseSkill();
                    skillTickL = System.DateTime.Now.Ticks;
                    break;
                }
            }
        }

        // Same rule for the right side, with its own timestamp, so both sides can fire in the same
        // frame.
        for (int i = 0; i < JjcBattlePanel.instance.battleCardSkillsR.Length; i++)
        {
            BattleCardSkill tempSkill = JjcBattlePanel.instance.battleCardSkillsR[i];

            if (tempSkill != null && tempSkill.CanUse())
            {
                if(System.DateTime.Now.Ticks - skillTickR >= 5000000 && !tempSkill.isSeal)
                {
                    tempSkill.UseSkill();
                    skillTickR = System.DateTime.Now.Ticks;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 竞技场战斗结束
    /// </summary>
    /// <param name="reply"></param>
    public void OnEndJJcBattleReply(EndJJcBattleReply reply)
    {
        // On "ok", deltas are taken against Player values before they are overwritten, and each
        // positive delta becomes a display item in myItems.
        if (reply.result == "ok")
        {
            // Extra gold is not added to myItems. It is handed to ArenaManage to show separately.
            if (reply.jjcextYbcount > 0)
            {
                ArenaManage.instance.isNeedShowExAward = true;
                ArenaManage.instance.exAwardId = CommonItemID.gold;
                ArenaManage.instance.exAwardNum = reply.jjcextYbcount;
            }
            //竞技场战斗力变化（客户端显示用）
            int battlePointChange = reply.jjcMoney - Player.Instance.JjcPoint;
            ArenaManage.instance.battlePointChange = battlePointChange;
            
            //竞技场奖励金币（客户端显示用）
            int addMoney = reply.money - Player.Instance.MONEY;

            //更新玩家数据
            Player.Instance.JjcCount = reply.jjccount;
            // Overwritten only after both deltas above were computed. Doing this earlier would
            // make both deltas 0.
            Player.Instance.JjcPoint = reply.jjcMoney;
            Player.Instance.SetMoney(reply.money);

            // After a win, clearing this flag makes the ranking list count as not initialised.
            if (ArenaManage.instance != null && ArenaManage.instance.arenaResult)
            {
                ArenaManage.instance.initJjcRankingList = false;
            }

            // Cleared so that gains from an earlier reply are not shown again.
            myItems.Clear();

            BaseItem item;
            if (battlePointChange > 0)
            {
                //竞技场变化量
                item = Player.Instance.CreateItem(CommonItemID.jjcPoint);
                // The item's count is set to the gained amount rather than to a stored quantity.
                item.itemSaveInfo.curNum = battlePointChange;
                if (item != null)
                {
                    myItems.Add(item);
                }
            }

            if (addMoney > 0)
            {
                //竞技场变化的金币
                item = Player.Instance.CreateItem(CommonItemID.money);
                item.itemSaveInfo.curNum = addMoney;
                if (item != null)
                {
                    myItems.Add(item);
                }
            }

            // The late reward adds at most one more display entry. It keeps the last id whose gain
            // was positive, and itemNumLateReward is the gain of the last item processed.
            int itemIDLateReward = -1;
            int itemNumLateReward = 0;
            if (reply.award != null)
            {
                if (reply.award.type == "money")
                {
                    // The award value is the new total, not an increment. Int32.Parse throws if
                    // the value is not an integer string. The delta is measured against the money
                    // already set above.
                    int totalMoney = Int32.Parse(reply.award.value);

                    int beforeMoney = Player.Instance.MONEY;
                    Player.Instance.SetMoney(totalMoney);

                    itemNumLateReward = totalMoney - beforeMoney;
                    if (itemNumLateReward > 0)
                    {
                        itemIDLateReward = CommonItemID.money;
                    }
                }
                else if (reply.award.type == "gold")
                {
                    // Gold is set to the award value minus jjcextYbcount. For example, a value of
                    // 500, an extra of 50 and a previous 400 gives gold 450 and a shown gain of
                    // 50.
                    int totalGold = Int32.Parse(reply.award.value) - reply.jjcextYbcount;
                    int beforeGold = Player.Instance.GOLD;
                    Player.Instance.SetGold(totalGold);

                    itemNumLateReward = totalGold - beforeGold;
                    if (itemNumLateReward > 0)
                    {
                        itemIDLateReward = CommonItemID.gold;
                    }
                }
                else if (reply.award.type == "item")
                {
                    //解析
                    TempItemInfos tempItemInfosTemp = new TempItemInfos();
                    tempItemInfosTemp = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.award.value);
                    // Each item's gain is measured as the owned count after AddItem minus the
                    // count before it.
                    for (int i = 0; i < tempItemInfosTemp.items.Length; i++)
                    {
                        ItemSaveInfo tempItemSaveInfoTemp = tempItemInfosTemp.items[i];

                        int beforeNum = Player.Instance.GetItemNumByExcelID(tempItemSaveInfoTemp.id);

                        Player.Instance.AddItem(tempItemSaveInfoTemp);

                        int afterNum = Player.Instance.GetItemNumByExcelID(tempItemSaveInfoTemp.id);

                        itemNumLateReward = afterNum - beforeNum;
                        if (itemNumLateReward > 0)
                        {
                            itemIDLateReward = tempItemSaveInfoTemp.id;
                        }
                    }
                }

                // Holiday items are only handled when an award is present too. They can replace
                // the late-reward id and count chosen above.
                if (reply.holidaitems != null)
                {
                    TempItemInfos tempItemInfosTempHoliday = new TempItemInfos();
                    tempItemInfosTempHoliday = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.holidaitems);
                    for (int i = 0; i < tempItemInfosTempHoliday.items.Length; i++)
                    {
                        ItemSaveInfo tempItemSaveInfoTemp = tempItemInfosTempHoliday.items[i];

                        int beforeNum = Player.Instance.GetItemNumByExcelID(tempItemSaveInfoTemp.id);

                        Player.Instance.AddItem(tempItemSaveInfoTemp);

                        int afterNum = Player.Instance.GetItemNumByExcelID(tempItemSaveInfoTemp.id);

                        itemNumLateReward = afterNum - beforeNum;
                        if (itemNumLateReward > 0)
                        {
                            itemIDLateReward = tempItemSaveInfoTemp.id;
                        }
                    }
                }
                
                //反馈给显示
                if (itemIDLateReward > 0)
                {
                    item = Player.Instance.CreateItem(itemIDLateReward);
                    item.itemSaveInfo.curNum = itemNumLateReward;
                    if (item != null)
                    {
                        myItems.Add(item);
                    }
                }
            }
            // Started by name, so renaming OpenJjcResultPanel breaks this call without a compile
            // error.
            StartCoroutine("OpenJjcResultPanel");
        }
        else if (reply.result == "sameplayer")
        {
            // Both failure branches show a text-table message and return to the capital after
            // GoCapital's delay.
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80151), 0);
            StartCoroutine("GoCapital");
        }
        else
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80152), 0);
            StartCoroutine("GoCapital");
        }
    }

    /// <summary>
    /// Friend results go into FriendManager fields instead of myItems. The result panel is
    /// therefore opened with whatever myItems already holds.
    /// </summary>
    public void OnEndFriendPKReply(EndFriendPKMsgReply reply)
    {
        if (reply.result == "ok")
        {
            // Without FriendManager the reply is dropped, and no panel or scene change follows.
            if (FriendManager.instance == null)
            {
                return;
            }

            // Point and gold gains are taken before the new totals are written.
            int preFriendPoint = Player.Instance.JjcPoint;
            Player.Instance.JjcPoint = reply.newpoint;
            FriendManager.instance.PKGetPoint = reply.newpoint - preFriendPoint;

            int preGold = Player.Instance.GOLD;
            Player.Instance.SetGold(reply.newgold);
            FriendManager.instance.PKGetGold = reply.newgold - preGold;

            FriendManager.instance.PKGetStone = reply.cardstone;


            // Normal drop items are added to the inventory without recording their gains.
            TempItemInfos tempItemInfos = new TempItemInfos();
            tempItemInfos = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.items);
            if (tempItemInfos != null)
            {
                for (int i = 0; i < tempItemInfos.items.Length; i++)
                {
                    Player.Instance.AddItem(tempItemInfos.items[i]);
                }
            }

            if (reply.holidaitems != null)
            {
                TempItemInfos tempItemInfoHoliday = new TempItemInfos();
                tempItemInfoHoliday = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.holidaitems);

                // Each holiday item overwrites the stored id and count, so only the last item in
                // the array is reported, even if its gain is 0.
                for (int i = 0; i < tempItemInfoHoliday.items.Length; i++)
                {
                    int beforeNum = Player.Instance.GetItemNumByExcelID(tempItemInfoHoliday.items[i].id);

                    Player.Instance.AddItem(tempItemInfoHoliday.items[i]);

                    int afterNum = Player.Instance.GetItemNumByExcelID(tempItemInfoHoliday.items[i].id);

                    FriendManager.instance.PKGetHolidayItemNum = afterNum - beforeNum;
                    FriendManager.instance.PKGetHolidayItemID = tempItemInfoHoliday.items[i].id;
                }
            }

            StartCoroutine("OpenJjcResultPanel");
        }
        else if (reply.result == "notvictory")
        {
            if (FriendManager.instance == null)
            {
                return;
            }

            int preFriendPoint = Player.Instance.JjcPoint;
            Player.Instance.JjcPoint = reply.newpoint;
            FriendManager.instance.PKGetPoint = reply.newpoint - preFriendPoint;

            int preGold = Player.Instance.GOLD;
            Player.Instance.SetGold(reply.newgold);
            FriendManager.instance.PKGetGold = reply.newgold - preGold;

            FriendManager.instance.PKGetStone = reply.cardstone;

            StartCoroutine("OpenJjcResultPanel");
        }
        else if(reply.result == "dropinfoerror")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80153), 0);
            StartCoroutine("GoCapital");
        }
        else
        {
            // Unrecognised results show the raw server string.
            NoticePanel.Instance.ShowNotice(reply.result, 0);
            StartCoroutine("GoCapital");
        }
    }

    /// <summary>
    /// Follows the Arena reply flow but uses histroygoldnum as the extra gold. It also refreshes
    /// the cross-server challenge count and recovery time, and handles no holiday items.
    /// </summary>
    public void OnEndCrossRankReply(RequstEndMultiserverJjcMsgReply reply)
    {
        if (reply.result == "ok")
        {
            if (reply.histroygoldnum > 0)
            {
                CrossRankManage.instance.isNeedShowExAward = true;
                CrossRankManage.instance.exAwardId = CommonItemID.gold;
                CrossRankManage.instance.exAwardNum = reply.histroygoldnum;
            }

            //竞技场战斗力变化（客户端显示用）
            int battlePointChange = reply.jjcMoney - Player.Instance.JjcPoint;
            CrossRankManage.instance.battlePointChange = battlePointChange;
            
            //竞技场奖励金币（客户端显示用）
            int addMoney = reply.money - Player.Instance.MONEY;

            //更新玩家数据
            Player.Instance.PLAYERSAVEINFO.multiserver_jjc_Count = reply.jjccount;
            Player.Instance.PLAYERSAVEINFO.last_multiserver_jjc_recoverTime = reply.multiserver_jjc_lastTime;
            Player.Instance.JjcPoint = reply.jjcMoney;
            // Both totals are written only after the deltas above have been taken.
            Player.Instance.SetMoney(reply.money);

            // After a CrossRank win the cross ranking list is marked for re-initialisation.
            if (CrossRankManage.instance != null && CrossRankManage.instance.crossRankResult)
            {
                CrossRankManage.instance.initCrossJjcRankingList = false;
            }

            // Starts the display list fresh for this reply.
            myItems.Clear();

            BaseItem item;
            if (battlePointChange > 0)
            {
                //天梯变化量
                item = Player.Instance.CreateItem(CommonItemID.jjcPoint);
                item.itemSaveInfo.curNum = battlePointChange;
                if (item != null)
                {
                    myItems.Add(item);
                }
            }

            if (addMoney > 0)
            {
                //天梯变化的金币
                item = Player.Instance.CreateItem(CommonItemID.money);
                item.itemSaveInfo.curNum = addMoney;
                if (item != null)
                {
                    myItems.Add(item);
                }
            }

            int itemIDLateReward = -1;
            int itemNumLateReward = 0;
            // At most one late-reward entry is added, chosen the same way as in the Arena reply.
            if (reply.award != null)
            {
                if (reply.award.type == "money")
                {
                    int totalMoney = Int32.Parse(reply.award.value);

                    int beforeMoney = Player.Instance.MONEY;
                    Player.Instance.SetMoney(totalMoney);

                    itemNumLateReward = totalMoney - beforeMoney;
                    if (itemNumLateReward > 0)
                    {
                        itemIDLateReward = CommonItemID.money;
                    }
                }
                else if (reply.award.type == "gold")
                {
                    // Gold is set to the award value minus histroygoldnum, and the gain is
                    // measured against the previous gold.
                    int totalGold = Int32.Parse(reply.award.value) - reply.histroygoldnum;
                    int beforeGold = Player.Instance.GOLD;
                    Player.Instance.SetGold(totalGold);

                    itemNumLateReward = totalGold - beforeGold;
                    if (itemNumLateReward > 0)
                    {
                        itemIDLateReward = CommonItemID.gold;
                    }
                }
                else if (reply.award.type == "item")
                {
                    //解析
                    TempItemInfos tempItemInfosTemp = new TempItemInfos();
                    tempItemInfosTemp = JsonFx.Json.JsonReader.Deserialize<TempItemInfos>(reply.award.value);
                    // The last item with a positive gain supplies the reported id.
                    for (int i = 0; i < tempItemInfosTemp.items.Length; i++)
                    {
                        ItemSaveInfo tempItemSaveInfoTemp = tempItemInfosTemp.items[i];

                        int beforeNum = Player.Instance.GetItemNumByExcelID(tempItemSaveInfoTemp.id);
                        Player.Instance.AddItem(tempItemSaveInfoTemp);

                        int afterNum = Player.Instance.GetItemNumByExcelID(tempItemSaveInfoTemp.id);

                        itemNumLateReward = afterNum - beforeNum;
                        if (itemNumLateReward > 0)
                        {
                            itemIDLateReward = tempItemSaveInfoTemp.id;
                        }
                    }
                }

                //反馈给显示
                if (itemIDLateReward > 0)
                {
                    item = Player.Instance.CreateItem(itemIDLateReward);
                    item.itemSaveInfo.curNum = itemNumLateReward;
                    if (item != null)
                    {
                        myItems.Add(item);
                    }
                }
            }


            //更新结果界面数据

            Player.Instance.PLAYERSAVEINFO.multiserver_jjc_Count = reply.jjccount;

            // Without a result panel instance, the scene goes straight back to the capital.
            if (JjcResultPanel.instance != null)
            {
                StartCoroutine("OpenJjcResultPanel");
            }
            else
            {
                StartCoroutine("GoCapital");
            }
        }
        else
        {
            NoticePanel.Instance.ShowNotice(reply.result, 0);
            StartCoroutine("GoCapital");
        }
    }

    /// <summary>
    /// On "ok", each CastInfo carries a new total: castID 1 is money, 2 is gold, 11 is
    /// warcontribution, and any other id is an item. The shown amount is the new total minus the
    /// current value, and entries are added even when that difference is 0 or negative.
    /// </summary>
    public void OnEndVieWeaponReply(RequestEndViePVpReply reply)
    {
        if (reply.result == "ok")
        {
            Player.Instance.PLAYERSAVEINFO.multiserver_vie_pk_count = reply.viepkcount;
            List<CastInfo> castInfo = reply.updateItemInfo;
            myItems.Clear();

            for (int i = 0; i < castInfo.Count; i++)
            {
                BaseItem item;
                if (castInfo[i].castID == 1)
                {
                    item = Player.Instance.CreateItem(CommonItemID.money);
                    // For example, MONEY 1000 with castNum 1250 shows 250 and then sets money to
                    // 1250.
                    item.itemSaveInfo.curNum = castInfo[i].castNum - Player.Instance.MONEY;
                    if (item != null)
                    {
                        myItems.Add(item);
                    }
                    // The total is stored after the difference was taken, so the order of these
                    // two steps matters.
                    Player.Instance.SetMoney(castInfo[i].castNum);
                }
                else if(castInfo[i].castID == 2)
                {
                    item = Player.Instance.CreateItem(CommonItemID.gold);
                    item.itemSaveInfo.curNum = castInfo[i].castNum - Player.Instance.GOLD;
                    if (item != null)
                    {
                        myItems.Add(item);
                    }
                    Player.Instance.SetGold(castInfo[i].castNum);
                }
                else if (castInfo[i].castID == 11)
                {
                    item = Player.Instance.CreateItem(CommonItemID.viePoint);
                    // War contribution is written straight into the save info after its difference
                    // is recorded.
                    item.itemSaveInfo.curNum = castInfo[i].castNum - Player.Instance.PLAYERSAVEINFO.warcontribution;
                    if (item != null)
                    {
                        myItems.Add(item);
                    }
                    Player.Instance.PLAYERSAVEINFO.warcontribution = castInfo[i].castNum;
                }
                else
                {
                    //可能领取的物品
                    int beforeNum = Player.Instance.GetItemNumByExcelID(castInfo[i].castID);

                    // Items are added by the difference between the new total and the current
                    // count, not by castNum itself.
                    Player.Instance.CreateAddItem(castInfo[i].castID, castInfo[i].castNum - beforeNum);

                    item = Player.Instance.CreateItem(castInfo[i].castID);
                    
                    item.itemSaveInfo.curNum = castInfo[i].castNum - beforeNum;
                    if (item != null)
                    {
                        myItems.Add(item);
                    }
                }
            }

            // Without a result panel instance, the scene returns to the capital.
            if (JjcResultPanel.instance != null)
            {
                StartCoroutine("OpenJjcResultPanel");
            }
            else
            {
                StartCoroutine("GoCapital");
            }
        }
        else if(reply.result == "errorEnemyInfo")
        {
            // Each known error code maps to its own text-table entry. All of them return to the
            // capital after GoCapital's delay.
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80154), 0);
            StartCoroutine("GoCapital");
        }
        else if (reply.result == "errorEnemyIsDead")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80155), 0);
            StartCoroutine("GoCapital");
        }
        else if (reply.result == "errorViePVPpos")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80156), 0);
            StartCoroutine("GoCapital");
        }
        else if (reply.result == "errorHpPrec")
        {
            NoticePanel.Instance.ShowNotice(DataTableManager.Instance.GetTxtDataByID(80157), 0);
            StartCoroutine("GoCapital");
        }
        else
        {
            NoticePanel.Instance.ShowNotice(reply.result, 0);
            StartCoroutine("GoCapital");
        }
    }

    /// <summary>
    /// Waits 1.5 s and then shows the result panel with the current myItems list and fixed zero and
    /// null extra arguments.
    /// </summary>
    IEnumerator OpenJjcResultPanel()
    {
        yield return new WaitForSeconds(1.5f);

        ShowPanel.Inst.ShowJjcResultPanel(myItems, 0, 0, null,null);
    }

    /// <summary>
    /// Waits 4 s and then switches to the Capital logic.
    /// </summary>
    IEnumerator GoCapital()
    {
        yield return new WaitForSeconds(4f);

        LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
    }

    /// <summary>
    /// Passes the left side's rate to the panel's random skill-point roll. It does nothing when the
    /// panel is absent.
    /// </summary>
    public void AfterPlayerHitL()
    {
        if(JjcBattlePanel.instance != null)
        {
            JjcBattlePanel.instance.RandomAddSkillPointL(skillPointRateL);
        }
    }

    /// <summary>
    /// Same as AfterPlayerHitL for the right side, using its own rate.
    /// </summary>
    public void AfterPlayerHitR()
    {
        if (JjcBattlePanel.instance != null)
        {
            JjcBattlePanel.instance.RandomAddSkillPointR(skillPointRateR);
        }
    }

    /// <summary>
    /// A timeout only kills the left fighter through its AI. If that sets pkPersonL.Death, the next
    /// Update reports the fight as the local side's loss.
    /// </summary>
    public void TimeOver()
    {
        pkAIL.DeathNow();
    }
}
