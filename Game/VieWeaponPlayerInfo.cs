/*
 * A single player slot in the weapon contest view, drawn in one of three states. UpdateAttackInfo
 * shows full details, UpdateNoAttackInfo shows a hidden, darkened entry and UpdateNoPlayer shows
 * an empty stone slot. Both Update methods that take info store it in myInfo. ClickChallengeBN
 * then uses myInfo either to show a notice or to open VieWeaponPanel's player panel and request
 * that role's details from the server.
 */
using UnityEngine;

public class VieWeaponPlayerInfo : MonoBehaviour
{
	public GameObject playerInfo;
	public GameObject stoneBK;
	public GameObject stoneSmallBK;
	public UITexture playerIcon;
	public GameObject iconCollider;
	public UILabel nameLabel;
	public UILabel noNameLabel;
	public UILabel battlePoint;
	public UILabel battleLabel;
	public UILabel levelLabel;
	public UISprite haveBattle;
	public UISlider hpSlider;
	public UILabel hpLabel;
	public AddUIEffect effect;

	/// <summary>
	/// Null until UpdateAttackInfo or a non-null UpdateNoAttackInfo call stores an entry;
	/// ClickChallengeBN reads it.
	/// </summary>
	private MultiserverVieRewardEnemyInfo myInfo = null;

	private void Awake ()
	{
	}
	//扬旗派人
	public void UpdateAttackInfo (MultiserverVieRewardEnemyInfo info)
	{
		myInfo = info;
		playerInfo.SetActive (true);
		stoneBK.SetActive (false);
		stoneSmallBK.SetActive (true);
		// An hpPrec of 0 hides the slider and shows the haveBattle sprite. Otherwise the slider
		// takes the percentage as a fraction, so 45 becomes 0.45. The label shows the percentage
		// in both cases.
		if (info.hpPrec == 0) {
			hpSlider.gameObject.SetActive (false);
			haveBattle.gameObject.SetActive (true);
		} else {
			hpSlider.gameObject.SetActive (true);
			haveBattle.gameObject.SetActive (false);
			hpSlider.value = info.hpPrec / 100.0f;
		}
		hpLabel.text = info.hpPrec+"%";

		// When the entry's id matches the local player, level, score and fashion come from
		// Player.Instance instead of info.
		if (info.mongoid == Player.Instance.MongodbID) {
			nameLabel.gameObject.SetActive (true);
			nameLabel.text = info.name.ToString ();
			noNameLabel.gameObject.SetActive (false);

			battleLabel.text = "[FFE721]" + DataTableManager.Instance.GetTxtDataByID (80242);
			levelLabel.text = Player.Instance.LEVEL + DataTableManager.Instance.GetTxtDataByID (80226);
			// Scores of one million or more are divided by 10000 with integer division and given a
			// table text suffix. For example, 2,345,678 becomes 234 plus text 80224. Smaller
			// scores are shown in full.
			if (Player.Instance.BATTLESCROE >= 1000000) {
				long num = Player.Instance.BATTLESCROE / 10000;
				battlePoint.text = num.ToString () + DataTableManager.Instance.GetTxtDataByID (80224);
			} else {
				battlePoint.text = Player.Instance.BATTLESCROE.ToString ();
			}

			ENUM_PROFESSION tProID = ENUM_PROFESSION.Pro_Pro0; 
			// The sex value is cast to ENUM_PROFESSION to choose the icon set; the Pro_Pro0 start
			// value is always overwritten.
			tProID = (ENUM_PROFESSION)Player.Instance.PLAYERSAVEINFO.sex;
			// If equipment slot 10 holds an item, its ID is written back into info.fashionid, so
			// the caller's info object changes too.
			if (Player.Instance.EquipItems [10] != null) {
				info.fashionid = Player.Instance.EquipItems [10].ID;
			}
			playerIcon.gameObject.GetComponent<PlayerIconSetting> ().SetNeedShowIcon (info.fashionid, tProID);
			playerIcon.color = Color.white;
			// Only this method enables the icon collider; the other two states disable it.
			iconCollider.collider.enabled = true;
		} else {
			nameLabel.gameObject.SetActive (true);
			nameLabel.text = info.name.ToString ();
			noNameLabel.gameObject.SetActive (false);

			battleLabel.text = "[FFE721]" + DataTableManager.Instance.GetTxtDataByID (80242);
			levelLabel.text = info.level + DataTableManager.Instance.GetTxtDataByID (80226);
			if (info.battlePoint >= 1000000) {
				long num = info.battlePoint / 10000;
				battlePoint.text = num.ToString () + DataTableManager.Instance.GetTxtDataByID (80224);
			} else {
				battlePoint.text = info.battlePoint.ToString ();
			}

			ENUM_PROFESSION tProID = ENUM_PROFESSION.Pro_Pro0; 
			tProID = (ENUM_PROFESSION)info.sex;
			playerIcon.gameObject.GetComponent<PlayerIconSetting> ().SetNeedShowIcon (info.fashionid, tProID);
			playerIcon.color = Color.white;
			iconCollider.collider.enabled = true;
		}
	}

	//攻城中的玩家
	public void UpdateNoAttackInfo (MultiserverVieRewardEnemyInfo info)
	{
		// A null entry returns before anything changes, so the slot and myInfo keep their previous
		// state.
		if (info == null) {
			return;
		}
		myInfo = info;
		playerInfo.SetActive (true);
		stoneBK.SetActive (false);
		stoneSmallBK.SetActive (true);

		if (myInfo.hpPrec == 0) {
			haveBattle.gameObject.SetActive (true);
		} else {
			haveBattle.gameObject.SetActive (false);
		}
		hpSlider.gameObject.SetActive (false);
		nameLabel.gameObject.SetActive (false);
		noNameLabel.gameObject.SetActive (true);
		battleLabel.text = "[B9EEFF]" + DataTableManager.Instance.GetTxtDataByID (80242);
		levelLabel.text =   Player.Instance.LEVEL + DataTableManager.Instance.GetTxtDataByID (80226);
		// The battle point is masked, and the name is swapped for noNameLabel.
		battlePoint.text = "?????";

		ENUM_PROFESSION tProID = ENUM_PROFESSION.Pro_Pro0;
		tProID = (ENUM_PROFESSION)info.sex;
		// The icon is tinted black and its collider is disabled, so the entry shows as a dark
		// shape.
		playerIcon.color = Color.black;
		playerIcon.gameObject.GetComponent<PlayerIconSetting> ().SetNeedShowIcon (info.fashionid, tProID);
		iconCollider.collider.enabled = false;
	}

	//无人
	public void UpdateNoPlayer ()
	{
		// The empty state hides the info block and shows the large stone background. myInfo is
		// left as it was.
		playerInfo.SetActive (false);
		stoneBK.SetActive (true);
		stoneSmallBK.SetActive (false);
		haveBattle.gameObject.SetActive (false);
		hpSlider.gameObject.SetActive (false);
		playerIcon.color = Color.black;
		iconCollider.collider.enabled = false;
	}

	//挑战
	public void ClickChallengeBN ()
	{
		// The checks run in this order: a missing entry gives notice 81517, zero hpPrec gives
		// notice 81518, and only otherwise does the panel open and the request go out.
		if (myInfo == null) {
			if (NoticePanel.Instance) {
				NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (81517));
			}
			return;
		}
		if (myInfo.hpPrec == 0) {
			if (NoticePanel.Instance) {
				NoticePanel.Instance.ShowNotice (DataTableManager.Instance.GetTxtDataByID (81518));
			}
			return;
		}
		if (VieWeaponPanel.Instance) {
			VieWeaponPanel.Instance.ShowPlayerInfoPanel (myInfo);
		}
		//读取玩家信息
		Messages.RequestGetRoleShowInfo requestGetRoleShowInfo = new Messages.RequestGetRoleShowInfo();
		// The server request uses the entry's mongoid as the role id; the reply is handled outside
		// this class.
		requestGetRoleShowInfo.roleid = myInfo.mongoid;
		NetworkManager.Instance.requestGetRoleShowInfo.SendMessage(requestGetRoleShowInfo);
	}

	public void ShowEffect()
	{
		effect.Play ();
	}

}
