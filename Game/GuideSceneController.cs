/*
 * Runs a scripted intro battle scene from start to the switch into capital logic. Start pauses the
 * player, sends three populace NPCs walking, starts the enemy spawners and waits for the UI panels
 * before fading in the opening text. After that text, three melee enemies found under this object
 * are set on the populaces, and each populace death moves the camera onward. GuideSceneTrigger
 * calls ShowBoss and ClearMonster. The boss's death, or a forced kill on a timer, leads to a fade,
 * a closing cutscene with the hero and the horse, a title and the scene change. Most steps are
 * chained through panel callbacks and WaitForSeconds coroutines, and later steps assume that
 * playerController, meleeAIs and meleeBoss, which coroutines fill in, are already set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GuideSceneController : MonoBehaviour {
	/// <summary>
	/// Set in Awake and read by GuideSceneTrigger to reach this controller.
	/// </summary>
	public static GuideSceneController instance;
	public GameObject playerBirthPos;
	public PlayerController playerController;
	public PopulaceAI[] populaces;
	public Transform followPos;
	public EnemyBirthPos[] enemyBirths;
	public GameObject trigger1;
	public GameObject trigger2;
	public GameObject endScenePos;
	public GameObject guideNanZhuJue;
	public GameObject guideNvZhuJue;
	public GameObject guideZhuJue;
	public GameObject guideMa;
	private PlayerAnimatorEvent playerAniEvent;
	private CameraController cameraController;
	private JuQingMelleBossAI meleeBoss;
	private JuQingZhuJueAI guideZhuJueAI;
	private JuQingMaAI guideMaAI;
	/// <summary>
	/// Filled by SeachEnemy; the three slots pair with populaces 0 to 2 in KillPopulace.
	/// </summary>
	private JuQingMeleeAI[] meleeAIs = new JuQingMeleeAI[3];
	private void Awake() {
		instance = this;
		StartCoroutine(SetPlayerController());
		// A sex value of 0 picks guideNanZhuJue and any other value picks guideNvZhuJue, so
		// whatever guideZhuJue held in the inspector is replaced.
		if (Player.Instance.PLAYERSAVEINFO.sex == 0) {
			guideZhuJue = guideNanZhuJue;
		} else {
			guideZhuJue = guideNvZhuJue;
		}
		guideZhuJueAI = guideZhuJue.GetComponent<JuQingZhuJueAI>();
		guideMaAI = guideMa.GetComponent<JuQingMaAI>();
	}
	
	/// <summary>
	/// Polls every 0.1 s until a Player-tagged object with a PlayerController exists.
	/// StartCoroutine runs this up to its first yield at once, so if the player already exists the
	/// fields are set before Start runs.
	/// </summary>
	public IEnumerator SetPlayerController() {
		while (GameObject.FindGameObjectWithTag("Player") == null ||
			GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>() == null) {
			yield return new WaitForSeconds(0.1f);
		}
		playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
		playerAniEvent = playerController.gameObject.GetComponent<PlayerAnimatorEvent>();
	}
	
	private void Start() {
		if (SceneObjectManager.Instance != null) {
			SceneObjectManager.Instance.enemyList.Clear();
			SceneObjectManager.Instance.friendList.Clear();
		}
		// Start dereferences playerController, so it must be set by this point, either in the
		// inspector or by the first synchronous pass of SetPlayerController.
		playerController.Paused = true;
		playerController.GuideMode = true;
		foreach (PopulaceAI populace in populaces) {
			Vector3 v = populace.gameObject.transform.position;
			// Each populace gets one waypoint 50 units along +x from where it stands; one at x =
			// 10 walks toward x = 60.
			v.x += 50;
			populace.wayPoints = new Vector3[]{ v };
			populace.Init();
			// The death callback indexes populaces by id, and populaces[3] is used later, so at
			// least four populaces are expected.
			populace.OnPopulaceDeath = OnPopulaceDeath;
		}
		populaces[0].SetWalkType(0);
		populaces[1].SetWalkType(2);
		populaces[2].SetWalkType(1);
		cameraController = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraController>();
		if (cameraController != null) {
			cameraController.SetFieldOfView(25f);
			cameraController.SetFollowTarget(populaces[2].gameObject.transform);
		}
		StartCoroutine(StartGuide());
		// SeachEnemy looks for the spawned enemies among this object's children, so it polls
		// instead of reading them here.
		for (int i = 0; i < enemyBirths.Length; i++) {
			enemyBirths[i].StartBirth();
		}
		StartCoroutine(SeachEnemy());
	}
	
	/// <summary>
	/// Waits frame by frame until both panel singletons exist, then fades the black background out
	/// over 1 s, and ShowFirstText runs when the fade finishes.
	/// </summary>
	private IEnumerator StartGuide() {
		while (FirstGuidePanel.Instance == null) {
			yield return null;
		}
		while (BattlePanel.Instance == null) {
			yield return null;
		}
		BattlePanel.Instance.Hide();
		FirstGuidePanel.Instance.ShowMovieBk();
		FirstGuidePanel.Instance.Show();
		FirstGuidePanel.Instance.BlackBkFadeOut(1f, ShowFirstText);
	}
	
	/// <summary>
	/// Checks once per second until at least three JuQingMeleeAI and one boss are found under this
	/// object, then keeps the first three melee AIs.
	/// </summary>
	private IEnumerator SeachEnemy() {
		bool findAll = false;
		while (!findAll) {
			JuQingMeleeAI[] ais = GetComponentsInChildren<JuQingMeleeAI>();
			JuQingMelleBossAI boss = GetComponentInChildren<JuQingMelleBossAI>();
			if (ais.Length < 3 || boss == null) {
				yield return new WaitForSeconds(1f);
			} else {
				int i = 0;
				while (i < meleeAIs.Length) {
					meleeAIs[i] = ais[i];
					++ i;
				}
				meleeBoss = boss;
				findAll = true;
			}
		}
	}
	
	private void ShowFirstText() {
		if (FirstGuidePanel.Instance != null) {
			FirstGuidePanel.Instance.ShowText(0, HideFirstText);
		}
	}
	
	private void HideFirstText() {
		StartCoroutine(DelayHideFirstText());
	}
	
	/// <summary>
	/// Two seconds after text 0 reports back it is hidden and the melee enemies are released on the
	/// populaces.
	/// </summary>
	private IEnumerator DelayHideFirstText() {
		yield return new WaitForSeconds(2f);
		if (FirstGuidePanel.Instance != null) {
			FirstGuidePanel.Instance.HideText(0);
		}
		KillPopulace();
	}
	
	/// <summary>
	/// Each melee AI is placed at a fixed offset from its own populace and targets it. Slots that
	/// SeachEnemy has not filled yet are skipped.
	/// </summary>
	private void KillPopulace() {
		if (meleeAIs[0] != null) {
			meleeAIs[0].gameObject.transform.position = populaces[0].gameObject.transform.position + new Vector3(-7f, 0f, 5f);
			meleeAIs[0].SetCurrentTarget(populaces[0]);
			meleeAIs[0].enabled = true;
		}
		if (meleeAIs[1] != null) {
			meleeAIs[1].gameObject.transform.position = populaces[1].gameObject.transform.position + new Vector3(-5f, 0f, 10f);
			meleeAIs[1].SetCurrentTarget(populaces[1]);
			meleeAIs[1].enabled = true;
		}
		if (meleeAIs[2] != null) {
			meleeAIs[2].gameObject.transform.position = populaces[2].gameObject.transform.position + new Vector3(-5f, 0f, -13f);
			meleeAIs[2].SetCurrentTarget(populaces[2]);
			meleeAIs[2].enabled = true;
		}
		if (cameraController != null && populaces[0] != null) {
			cameraController.FollowTransform = populaces[0].gameObject.transform;
		}
	}
	
	/// <summary>
	/// The camera moves to the populace after the one that died. For id 2 it first reads
	/// populaces[3] and then switches to followPos.
	/// </summary>
	private void OnPopulaceDeath(int id) {
		if (cameraController != null) {
			cameraController.FollowTransform = populaces[id + 1].gameObject.transform;
			if (id == 2) {
				cameraController.FollowTransform = followPos;
			}
		}
		// When populace 0 dies, the player spawn, both triggers and the end marker move on x only,
		// relative to the body. With the body at x = 20 they go to 18.5, 29.5, 19.5 and 26.5.
		if (id == 0) {
			Vector3 v = playerBirthPos.transform.position;
			v.x = populaces[0].gameObject.transform.position.x - 1.5f;
			playerBirthPos.transform.position = v;
			v = trigger1.transform.position;
			v.x = populaces[0].gameObject.transform.position.x + 9.5f;
			trigger1.transform.position = v;
			v = trigger2.transform.position;
			v.x = populaces[0].gameObject.transform.position.x - 0.5f;
			trigger2.transform.position = v;
			v = endScenePos.transform.position;
			v.x = populaces[0].gameObject.transform.position.x + 6.5f;
			endScenePos.transform.position = v;
		}
		if (id == 1) {
			populaces[3].BeginPingMinAct();
		}
	}
	
	/// <summary>
	/// Called by trigger 1. Puts the boss 7 units along x and 3 along z from populaces[3], facing
	/// yaw -120, paused and not colliding with that populace. Its death callback ends the battle
	/// through GuidePanelFadeIn.
	/// </summary>
	public void ShowBoss() {
		if (HUDRoot.go != null) {
			HUDRoot.go.SetActive(false);
		}
		meleeBoss.OnBossDeath = GuidePanelFadeIn;
		meleeBoss.gameObject.transform.position = populaces[3].gameObject.transform.position + new Vector3(7f, 0f, 3f);
		meleeBoss.gameObject.transform.rotation = Quaternion.Euler(new Vector3(0f, -120f, 0f));
		meleeBoss.StartBirth();
		meleeBoss.enabled = true;
		meleeBoss.Paused = true;
		if (populaces[3].gameObject != null && populaces[3].gameObject.activeSelf && meleeBoss.gameObject != null && meleeBoss.gameObject.activeSelf) {
			Physics.IgnoreCollision(populaces[3].gameObject.collider, meleeBoss.gameObject.collider);
		}
		StartCoroutine(DelayShowZhuJue());
	}
	
	/// <summary>
	/// Eight seconds after the boss appears, the camera moves to the player spawn and the player
	/// plays birth animation 1 and is unpaused.
	/// </summary>
	private IEnumerator DelayShowZhuJue() {
		yield return new WaitForSeconds(8f);
		cameraController.FollowTransform = playerBirthPos.transform;
		playerController.SetBirthAni(1);
		playerController.Paused = false;
		StartCoroutine(DelayShowEffect());
		StartCoroutine(DelayKillBoss());
	}
	
	private IEnumerator DelayShowEffect() {
		yield return new WaitForSeconds(0.2f);
		playerAniEvent.PlayEffect(76);
	}
	
	/// <summary>
	/// If the boss is still alive 18.5 s after ShowBoss (8 plus 10.5), it takes a 10000 hit and is
	/// set to die, and the end sequence is started directly.
	/// </summary>
	private IEnumerator DelayKillBoss() {
		yield return new WaitForSeconds(10.5f);
		if (!meleeBoss.IsDeath) {
			meleeBoss.OnBeHit(null, null, 10000L, 0L, BeAttack_Type.Type_Normal);
			meleeBoss.SetDeathTrigger();
			GuidePanelFadeIn();
		}
	}
	
	/// <summary>
	/// Called by trigger 2 when the player enters. It clears the three melee AIs, returns the
	/// battle UI and HUD, and 1 s later sets the boss on the player.
	/// </summary>
	public void ClearMonster() {
		for (int i = 0; i < meleeAIs.Length; i++) {
			meleeAIs[i].KillSelf();
		}
		for (int j = 0; j < populaces.Length; j++) {
			if (SceneObjectManager.Instance != null) {
				SceneObjectManager.Instance.friendList.Remove(populaces[j].gameObject);
			}
		}
		if (BattlePanel.Instance != null) {
			BattlePanel.Instance.Show();	
		}
		IgnoreBossCollision();
		StartCoroutine(DelayNewPlayerGuidePanel());
		StartCoroutine(DelayActiveBoss());
		if (HUDRoot.go != null) {
			HUDRoot.go.SetActive(true);
		}
	}
	
	/// <summary>
	/// After 0.2 s the view widens to FOV 30.5 and the first guide panel is swapped for the
	/// new-player guide panel.
	/// </summary>
	private IEnumerator DelayNewPlayerGuidePanel() {
		yield return new WaitForSeconds(0.2f);
		cameraController.SetFieldOfView(30.5f);
		if (FirstGuidePanel.Instance != null) {
			FirstGuidePanel.Instance.Hide();
		}
		ShowPanel.Inst.ShowNewPlayerGuidePanel();
	}
	
	private IEnumerator DelayActiveBoss() {
		yield return new WaitForSeconds(1f);
		meleeBoss.Paused = false;
		meleeBoss.SetCurrentTarget(playerController);
	}
	
	/// <summary>
	/// Stops every active populace from colliding with the boss and takes each one out of the
	/// friend list.
	/// </summary>
	public void IgnoreBossCollision() {
		foreach (PopulaceAI populace in populaces) {
			if (populace.gameObject != null && populace.gameObject.activeSelf && meleeBoss.gameObject != null && meleeBoss.gameObject.activeSelf) {
				Physics.IgnoreCollision(populace.gameObject.collider, meleeBoss.gameObject.collider);
			}
			if (SceneObjectManager.Instance != null) {
				SceneObjectManager.Instance.friendList.Remove(populace.gameObject);
			}
		}
	}
	
	private void GuidePanelFadeIn() {
		// The double negation applies UnityEngine.Object's bool conversion, so Victory is set only
		// while playerController exists and is not destroyed.
		if (!!playerController) {
			playerController.BattleSceneResult = SceneResult.Victory;
		}
		StartCoroutine(DelayPanelFadeIn());
	}
	
	private IEnumerator DelayPanelFadeIn() {
		yield return new WaitForSeconds(2f);
		if (FirstGuidePanel.Instance != null) {
			FirstGuidePanel.Instance.HideMovieBk();
			FirstGuidePanel.Instance.Show();
			FirstGuidePanel.Instance.BlackBkFadeIn(1f, ReadyEndGuideScene);
		}
	}
	
	/// <summary>
	/// Runs under the black screen. With the end marker at x = 26.5, the hero goes to x = 26.85
	/// (and 1 unit further in z) and the horse to x = 1.5. The boss is destroyed, and the screen
	/// fades back out to EndGuideScene.
	/// </summary>
	private void ReadyEndGuideScene() {
		cameraController.SetFieldOfView(25f);
		cameraController.needFix = false;
		cameraController.SetFollowTarget(endScenePos.transform);
		playerController.Paused = true;
		playerController.gameObject.transform.position = Vector3.zero;
		Vector3 v = endScenePos.transform.position;
		v.x += 0.35f;
		v.z += 1;
		guideZhuJue.transform.position = v;
		v = endScenePos.transform.position;
		v.x -= 25f;
		guideMa.transform.position = v;
		foreach (PopulaceAI populace in populaces) {
			if (populace.gameObject != null && populace.gameObject.activeSelf && guideMa != null && guideMa.activeSelf) {
				Physics.IgnoreCollision(populace.gameObject.collider, guideMa.collider);
			}
		}
		if (guideMa != null && guideMa.activeSelf && guideZhuJue != null && guideZhuJue.activeSelf) {
			Physics.IgnoreCollision(guideMa.collider, guideZhuJue.collider);
		}
		DestroyImmediate(meleeBoss.gameObject);
		if (BattlePanel.Instance != null) {
			BattlePanel.Instance.Hide();
		}
		if (FirstGuidePanel.Instance != null) {
			FirstGuidePanel.Instance.ShowMovieBk();
			FirstGuidePanel.Instance.BlackBkFadeOut(1f, EndGuideScene);
		}
	}
	
	/// <summary>
	/// Two chains start together here. The horse runs to the end marker and calls AfterArrive,
	/// while text 1 leads to ShowFirstTitle.
	/// </summary>
	private void EndGuideScene() {
		guideZhuJueAI.Whistle();
		guideMaAI.RunToPos(endScenePos.transform.position, AfterArrive);
		if (FirstGuidePanel.Instance != null) {
			FirstGuidePanel.Instance.ShowText(1, ShowFirstTitle);
		}
	}
	
	private void AfterArrive() {
		StartCoroutine(DelayAfterArrive());
	}
	
	/// <summary>
	/// 1.5 s after arrival the hero turns to yaw 90, is parented to the horse and moves 0.35 along
	/// its x. One second later the camera tracks the horse on x while it runs 50 units on, and the
	/// tracking stops after 2.5 s.
	/// </summary>
	private IEnumerator DelayAfterArrive() {
		yield return new WaitForSeconds(1.5f);
		guideZhuJue.transform.rotation = Quaternion.Euler(new Vector3(0f, 90f, 0f));
		guideZhuJue.transform.parent = guideMa.transform;
		guideZhuJueAI.RunToPos(guideMa.transform.position + new Vector3(0.35f, 0f, 0f));	
		StartCoroutine(DelayRunOutScreen());
	}
	
	private IEnumerator DelayRunOutScreen() {
		yield return new WaitForSeconds(1f);
		cameraController.LookAtX(guideMa.transform);
		guideMaAI.RunToPos(endScenePos.transform.position + new Vector3(50f, 0f, 0f), null);
		StartCoroutine(DelayStopLookAtX());
	}
	
	private IEnumerator DelayStopLookAtX() {
		yield return new WaitForSeconds(2.5f);
		cameraController.StopLookAtX();
	}
	
	private void ShowFirstTitle() {
		StartCoroutine(DelayShowFirstTitle());
	}
	
	/// <summary>
	/// Hides text 1, shows the title and fades to black. Three seconds later the logic changes to
	/// Capital, whatever stage the horse chain has reached.
	/// </summary>
	private IEnumerator DelayShowFirstTitle() {
		yield return new WaitForSeconds(1f);
		if (FirstGuidePanel.Instance != null) {
			FirstGuidePanel.Instance.HideText(1);
			FirstGuidePanel.Instance.ShowTitleName();
			FirstGuidePanel.Instance.BlackBkFadeIn(1f, null);
		}
		StartCoroutine(DelayGoToCapital());
	}
	
	private IEnumerator DelayGoToCapital() {
		yield return new WaitForSeconds(3f);
		LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
	}
}
