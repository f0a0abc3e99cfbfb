/*
 * Switches the character's Animator controller by weapon type and pushes that weapon's combo
 * length, attack range and movement curves into whichever controller is present. PlayerController
 * gets the combo, spurt and heavy-attack curves; PlayerPKAI gets only the combo curves. SHUANGDAO
 * uses the dao fields, FUZI the qiang fields and GONGJIAN the yuShan fields. Any other type
 * changes nothing.
 */
using UnityEngine;

/// <summary>
/// 切换玩家的动作状态机
/// </summary>
public class PlayerChangeAnimator : MonoBehaviour
{
	public RuntimeAnimatorController shuangDaoCtl;
	public RuntimeAnimatorController qiangCtl;
	public RuntimeAnimatorController yuShanCtl;

	/// <summary>
	/// Per-weapon maximum attack id, passed to SetAttackIDMax.
	/// </summary>
	public int daoAttackMax;
	public int qiangAttackMax;
	public int yuShanAttackMax;

	/// <summary>
	/// Per-weapon attack range, passed to SetAttackDistance.
	/// </summary>
	public float daoAttackDis;
	public float qiangAttackDis;
	public float yuShanAttackDis;

	/// <summary>
	/// One curve per combo attack; the spurt and heavy-attack curves only reach PlayerController.
	/// </summary>
	public AnimationCurve[] daoAttackMove;
	public AnimationCurve daoSpurtMove;
	public AnimationCurve daoHeavyAttackMove;

	public AnimationCurve[] qiangAttackMove;
	public AnimationCurve qiangSpurtMove;
	public AnimationCurve qiangHeavyAttackMove;

	public AnimationCurve[] yuShanAttackMove;
	public AnimationCurve yuShanSpurtMove;
	public AnimationCurve yuShanHeavyAttackMove;

	private Animator myAnimator;
	private PlayerAniHashID myAniHashID;
	private PlayerController playerController;
    private PlayerPKAI playerPKAI;
	/// <summary>
	/// Either controller may be absent; PlayerController is preferred when both exist.
	/// </summary>
	private void Awake()
	{
		myAnimator = GetComponent<Animator>();
		if (myAnimator == null)
		{
			Debug.LogWarning("Cant find Player Animator.");
		}
		myAniHashID = GetComponent<PlayerAniHashID>();

		playerController = GetComponent<PlayerController>();
        playerPKAI = GetComponent<PlayerPKAI>();
	}

	/// <summary>
	/// isStart true leaves the birth parameters untouched; otherwise noBirthAni is set true and
	/// lockBirth false.
	/// </summary>
	public void ChangeAnimator(ENUM_WEAPONTYPE type, bool isStart = false)
	{
		switch (type)
		{
			case ENUM_WEAPONTYPE.SHUANGDAO:
				myAnimator.runtimeAnimatorController = shuangDaoCtl;
				if (playerController)
				{
					playerController.SetAttackIDMax(daoAttackMax);
					playerController.SetAttackDistance(daoAttackDis);
					playerController.SetAttackMoveSpeed(daoAttackMove, daoSpurtMove, daoHeavyAttackMove);
				}
                else if(playerPKAI)
                {
                    playerPKAI.SetAttackIDMax(daoAttackMax);
                    playerPKAI.SetAttackDistance(daoAttackDis);
                    playerPKAI.SetAttackMoveSpeed(daoAttackMove);
				}
				// These bools are set after the controller swap so they apply to the new
				// controller's parameters.
				if (!isStart)
				{
					myAnimator.SetBool(myAniHashID.noBirthAniBool, true);
					myAnimator.SetBool(myAniHashID.lockBirthBool, false);
				}
				break;
			case ENUM_WEAPONTYPE.FUZI:
				myAnimator.runtimeAnimatorController = qiangCtl;
				if (playerController)
				{
					playerController.SetAttackIDMax(qiangAttackMax);
					playerController.SetAttackDistance(qiangAttackDis);
					playerController.SetAttackMoveSpeed(qiangAttackMove, qiangSpurtMove, qiangHeavyAttackMove);
				}
                else if (playerPKAI)
                {
                    playerPKAI.SetAttackIDMax(qiangAttackMax);
                    playerPKAI.SetAttackDistance(qiangAttackDis);
                    playerPKAI.SetAttackMoveSpeed(qiangAttackMove);
                }
                if (!isStart)
                {
					myAnimator.SetBool(myAniHashID.noBirthAniBool, true);
					myAnimator.SetBool(myAniHashID.lockBirthBool, false);
				}
				break;
			case ENUM_WEAPONTYPE.GONGJIAN:
				myAnimator.runtimeAnimatorController = yuShanCtl;
				if (playerController)
				{
					playerController.SetAttackIDMax(yuShanAttackMax);
					playerController.SetAttackDistance(yuShanAttackDis);
					playerController.SetAttackMoveSpeed(yuShanAttackMove, yuShanSpurtMove, yuShanHeavyAttackMove);
				}
                else if(playerPKAI)
                {
                    playerPKAI.SetAttackIDMax(yuShanAttackMax);
                    playerPKAI.SetAttackDistance(yuShanAttackDis);
                    playerPKAI.SetAttackMoveSpeed(yuShanAttackMove);
                }
                if (!isStart)
                {
					myAnimator.SetBool(myAniHashID.noBirthAniBool, true);
					myAnimator.SetBool(myAniHashID.lockBirthBool, false);
				}
				break;
		}
	}
}
