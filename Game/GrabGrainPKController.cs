/*
 * Runs a one-on-one grain-plunder duel between the local player and a spawned copy of the
 * plundered player. Start builds the opponent from GrabGrainManage.beGrabPlayer, wires its AI,
 * name bars and title icons, and pauses both fighters. It then chains InitPanelInfo and
 * StartFight, which wait for the battle panel and unpause. Update reports a result once either
 * side dies, and while the fighters are in range it fires the opponent's first usable card skill.
 * The server reply, handled by OnPlunderResultReplay, updates gold, grain and daily counters
 * before the result panel appears. Any setup failure returns to the Capital logic mode.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Messages;

public class GrabGrainPKController : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the most recently awakened controller is the one referenced.
    /// </summary>
    public static GrabGrainPKController instance = null;
    public GameObject playerPrefab;
    public GameObject playerPrefabNv;
    public Transform playerOnePos;
    public Transform playerTwoPos;
    private GameObject playerPKL;
    private GameObject playerPKR;
    private PlayerPK pkPersonR;
    private PlayerPKAIState pkStateR;
    private PlayerController pkAIL;
    private PlayerPKAI pkAIR;
    /// <summary>
    /// Guards Update so the plunder result is sent only once.
    /// </summary>
    private bool haveDone = false;
    /// <summary>
    /// Set to 1 for a win or 0 for a loss when the result is sent, and read later by the server
    /// reply handler.
    /// </summary>
    private int pkResult;

    public bool strong = true;//true强，false弱
    public int skillPointRate;
    public float[] fixHPPer;
    public int[] fixSkillRate;
    public float[] fixDamage;

    void Awake() {
        instance = this;
    }

    // Use this for initialization
    void Start() {
        haveDone = false;
        if (GrabGrainManage.instance == null) {
            Debug.LogError("没有抢粮信息！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }

        if (SceneObjectManager.Instance != null) {
            // Clearing here, plus the Add at the end of Start, leaves the opponent as the only
            // listed enemy.
            SceneObjectManager.Instance.enemyList.Clear();
        }

        // The reply handler is registered before any result can be sent.
        NetworkManager.Instance.sendPlunderResult.OnTRCallBack = OnPlunderResultReplay;

        playerPKL = GameObject.FindGameObjectWithTag("Player");
        // A sex value of 0 selects playerPrefab; any other value selects playerPrefabNv.
        if (GrabGrainManage.instance.beGrabPlayer.sex == 0) {
            playerPKR = Instantiate(playerPrefab, playerTwoPos.position, playerTwoPos.rotation) as GameObject;
        }
        else {
            playerPKR = Instantiate(playerPrefabNv, playerTwoPos.position, playerTwoPos.rotation) as GameObject;
        }
        if (playerPKR == null) {
            Debug.LogError("生成抢粮角色失败！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }
        playerPKR.tag = "PlayerPKTwo";
        pkPersonR = playerPKR.GetComponent<PlayerPK>();
        if (pkPersonR == null) {
            Debug.LogError("PK角色缺少Person脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }
        pkPersonR.Init(GrabGrainManage.instance.beGrabPlayer);
        strong = GrabGrainManage.instance.strong;
        pkStateR = playerPKR.GetComponent<PlayerPKAIState>();
        int wuqiId = -1;
        // Finds the first equipped item with panelPos 10 and uses its id to load the opponent's
        // weapon shape; if none is found, wuqiId stays -1 and nothing is loaded.
        for (int i = 0; i < GrabGrainManage.instance.beGrabPlayer.equipItems.Count; i++) {
            if (GrabGrainManage.instance.beGrabPlayer.equipItems[i].panelPos == 10) {
                wuqiId = GrabGrainManage.instance.beGrabPlayer.equipItems[i].id;
                break;
            }
        }
        if (wuqiId > 0) {
            playerPKR.GetComponent<PlayerShapSetting>().StartLoadShap((ENUM_PROFESSION)GrabGrainManage.instance.beGrabPlayer.sex, wuqiId);
        }
        if (pkStateR == null) {
            Debug.LogError("PK角色缺少State脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }
        pkStateR.ChangeWeapon(true);
        pkAIL = playerPKL.GetComponent<PlayerController>();
        pkAIR = playerPKR.GetComponent<PlayerPKAI>();
        if (pkAIR == null) {
            Debug.LogError("PK角色缺少AI脚本！");
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
            return;
        }
        pkAIR.isShakeCamera = false;
        // Points the opponent AI at the local player.
        pkAIR.SetCurrentTarget(playerPKL, false);

        // Creates one name and HP bar per fighter from the same prefab; the numeric arguments are
        // passed as given.
        GameObject tempObj = Resources.Load("Prefabs/UI/NameAndHP") as GameObject;
        if (tempObj != null) {
            GameObject player = NGUITools.AddChild(HUDRoot.go, tempObj);
            NameAndHP playerNameAndHP = player.GetComponent<NameAndHP>();
            if (playerNameAndHP != null) {
                playerNameAndHP.InitInfo(playerPKL.transform, Player.Instance.PLAYERSAVEINFO.name, 2f, false, 1.0f, 0.6235f, 0.6039f);
            }

            GameObject player1 = NGUITools.AddChild(HUDRoot.go, tempObj);
            NameAndHP playerNameAndHP1 = player1.GetComponent<NameAndHP>();
            if (playerNameAndHP1 != null) {
                playerNameAndHP1.InitInfo(playerPKR.transform, pkPersonR.playerSaveInfo.name, 2f, false, 1.0f, 0.6235f, 0.6039f);
            }
        }

        // Each title icon shows only the first equipped title and is left uninitialised when that
        // list is empty.
        GameObject titleObj = Resources.Load("Prefabs/UI/PKTitleIcon") as GameObject;
        if (titleObj != null) {
            GameObject player = NGUITools.AddChild(HUDRoot.go, titleObj);
            TitleIcon pTitleIcon = player.GetComponent<TitleIcon>();
            if (playerPKL != null && pTitleIcon != null) {
                List<int> myTitleList = Player.Instance.PLAYERSAVEINFO.titleEquipList;
                if (myTitleList.Count > 0) {
                    TitleAttrData cTitAInfo = DataTableManager.Instance.GetTitleAttrDataID(myTitleList[0]);
                    pTitleIcon.InitInfo(playerPKL.transform, cTitAInfo, 2f, false);
                }
            }

            GameObject player1 = NGUITools.AddChild(HUDRoot.go, titleObj);
            TitleIcon pTitleIcon1 = player1.GetComponent<TitleIcon>();
            if (playerPKR != null && pTitleIcon1 != null) {
                List<int> myTitleList = pkPersonR.playerSaveInfo.titleEquipList;
                if (myTitleList.Count > 0) {
                    TitleAttrData cTitAInfo = DataTableManager.Instance.GetTitleAttrDataID(myTitleList[0]);
                    pTitleIcon1.InitInfo(playerPKR.transform, cTitAInfo, 2f, false);
                }
            }
        }

        // Both sides stay paused until StartFight, so neither acts during the countdown.
        pkAIL.Paused = true;
        pkAIR.Paused = true;

        StartCoroutine(InitPanelInfo(playerPKL, playerPKR));

        SceneObjectManager.Instance.enemyList.Add(playerPKR);
    }

    IEnumerator InitPanelInfo(GameObject PKL, GameObject PKR) {
        // Polls every 0.1 seconds, because the panel may not exist yet when Start runs.
        while (SiegeBattlePanel.Instance == null) {
            yield return new WaitForSeconds(0.1f);
        }
        SiegeBattlePanel.Instance.InitInfo(PKL, PKR);
        SiegeBattlePanel.Instance.StartCountDown();

        StartCoroutine(StartFight());
    }

    IEnumerator StartFight() {
        yield return new WaitForSeconds(0.1f);
        TimePanel.instance.InitTimePanel(60, 3);
        pkAIL.Paused = false;
        pkAIR.Paused = false;
    }

    // Update is called once per frame
    void Update() {
        // Skips all work after the result is sent or if setup ended early.
        if (haveDone || pkPersonR == null || pkAIR == null) return;
        // The local player's death is tested first, so if both die in the same frame the result
        // sent is 0.
        if (Player.Instance.Death || pkPersonR.Death) {
            SiegeBattlePanel.Instance.rebackBt.SetActive(false);
            TimePanel.instance.StopTime();

            SceneObjectManager.Instance.enemyList.Remove(playerPKR);

            // The result code is 0 when the local player died and 1 when the opponent died.
            if (Player.Instance.Death) {
                SendPlunderResult(0);
            } else {
                SendPlunderResult(1);
            }

            haveDone = true;
            return;
        }

        if (pkAIL.Paused == true || pkAIR.Paused == true)
            return;

        float dist = 0;
        CharacterController cc = pkAIR.GetComponent<CharacterController>();
        // Measures from a point attackOffsetDis behind the player to the opponent. Example: player
        // at the origin facing +z, offset 1, opponent at (0,0,3) with radius 0.5 gives distance 4
        // and dist 3.5.
        float tempDis = (pkAIL.getTransform.position - pkAIL.getTransform.forward.normalized * pkAIL.attackOffsetDis - pkAIR.transform.position).magnitude;
        if (cc) {
            dist = tempDis - cc.radius;
        }
        else {
            dist = tempDis;
        }

        // Out of attack range, the opponent uses no card skill this frame.
        if (dist > pkAIL.GetAttackDistance()) {
            return;
        }

        if (SiegeBattlePanel.Instance == null)
            return;

        //-------------------------检测npc角色是否有技能--------------------------------------

        for (int i = 0; i < SiegeBattlePanel.Instance.battleCardSkillsR.Length; i++) {
            BattleCardSkill bcs = SiegeBattlePanel.Instance.battleCardSkillsR[i];
            if (bcs != null) {
                if (bcs.CanUse()) {
                    bcs.UseSkill();
                    break;
                }
            }
        }
    }
    void SendPlunderResult(int result) {
        Messages.SendPlunderResultMsg sendPlunderResult = new Messages.SendPlunderResultMsg();
        // Identifies the plundered player, whether the local player won, and the current grab
        // style.
        sendPlunderResult.plunderroleid = GrabGrainManage.instance.beGrabPlayer.mongodbID;
        sendPlunderResult.win = result;
        sendPlunderResult.type = GrabGrainManage.instance.curGrabStyle;
        pkResult = result;
        NetworkManager.Instance.sendPlunderResult.SendMessage(sendPlunderResult);
    }
    void OnPlunderResultReplay(Messages.SendPlunderResultMsgReply reply) {
        if (reply.result == "ok") {
            // Computed before SetGold, so the difference is the gold gained; for example, old gold
            // 100 and reply gold 150 give 50.
            GrabGrainManage.instance.luckyGold = reply.gold - Player.Instance.GOLD;
            Player.Instance.SetGold(reply.gold);
            List<OpenEmailGetItem> itemList = new List<OpenEmailGetItem>();
            itemList = reply.award;
            int plunderSuccessNum = reply.plunderfoodnum;
            if (pkResult == 1) {
                SiegeResultPanel.instance.UpdateGrabGrainInfo(true, 0, plunderSuccessNum, itemList);
            } else {
                SiegeResultPanel.instance.UpdateGrabGrainInfo(false, 0, plunderSuccessNum, itemList);
            }
            Player.Instance.PPTL.myGrainInfo.foodnum = reply.selffoodnum;
            Player.Instance.PPTL.myGrainInfo.constfoodnum = reply.selfconstfoodnum;
            // Style 0 updates the plundered player's food in the local list and counts a plunder
            // use; other styles count a revenge use.
            if (GrabGrainManage.instance.curGrabStyle == 0) {
                for (int i = 0; i < Player.Instance.PPTL.grabGrainInfoList.Count; i++) {
                    if (Player.Instance.PPTL.grabGrainInfoList[i].rolemongoid == GrabGrainManage.instance.beGrabPlayer.mongodbID) {
                        Player.Instance.PPTL.grabGrainInfoList[i].foodnum = reply.beplunderfoodnum;
                    }
                }
                Player.Instance.SetdailyLimitTimes(SystemBtnName.BtnName.transportationfoodplunder.ToString(), Player.Instance.GetdailyLimitTimes(SystemBtnName.BtnName.transportationfoodplunder.ToString()) + 1);
            } else {
                Player.Instance.SetdailyLimitTimes(SystemBtnName.BtnName.transportationfoodrevenge.ToString(), Player.Instance.GetdailyLimitTimes(SystemBtnName.BtnName.transportationfoodrevenge.ToString()) + 1);
            }
            StartCoroutine(ShowResultPanel());
        } else if (reply.result == "notplunderself") {
            // When the server refuses a self-plunder, the game returns to Capital without showing
            // the result panel.
            LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
        } else {
            // Any other reply shows a failed result with no items.
            SiegeResultPanel.instance.UpdateInfo(false, 0, 0, null, false);
            StartCoroutine(ShowResultPanel());
        }
    }
	
	public void AfterPlayerHitL() {
		
	}
	
	public void AfterPlayerHitR() {
		
	}

    IEnumerator ShowResultPanel() {
        // The result panel appears two seconds after the reply.
        yield return new WaitForSeconds(2f);
        SiegeResultPanel.instance.Show();
    }
    public void TimeOver() {
        // Ends the duel by telling PlayerController to kill the local player.
        PlayerController.instance.DeathNow();
    }
}
