/*
 * Fills one row of the leaderboard with a player's rank, name, camp, portrait and a digit-sprite
 * value. For the battle ranking the value is the battle points, and for the level ranking it is
 * the level. Releasing a press on the row asks RankingListPanel to check whether the neighbouring
 * page should load. ShowOtherInfo requests the player's details using the info stored by the last
 * UpdateInfo.
 */
using UnityEngine;
using Messages;

public class RankingListInfoPrefab : MonoBehaviour
{
    public UILabel indexLabel;
    public UISprite indexPic;

    public UILabel playerName;

    public UILabel rankingText;
    public GameObject rankingNumPosition;
    public UISprite[] rankingNumSprite;
    public GameObject rankingWan;

    public UILabel campText;
    public UILabel campName;
    public UITexture myIcon;
    


	MAINRANKINGTYPE myType;
	PlayerLeaderBoardInfo myInfo=null;
	string[] numberSprite = new string[] {
		"Main_ZhanLi_0", "Main_ZhanLi_1", "Main_ZhanLi_2", "Main_ZhanLi_3", "Main_ZhanLi_4",
		"Main_ZhanLi_5", "Main_ZhanLi_6", "Main_ZhanLi_7", "Main_ZhanLi_8", "Main_ZhanLi_9"
	};
	string[] rankingName = new string[] {
		"Main_BNRanking_NO1", "Main_BNRanking_NO2", "Main_BNRanking_NO3",
		"Main_BNRanking_NO4", "Main_BNRanking_NO5",
	};
	/// <summary>
	/// Returns early when info is null, so the row keeps its earlier contents.
	/// </summary>
	public void UpdateInfo( MAINRANKINGTYPE type, int index ,PlayerLeaderBoardInfo info)
	{
		if(info==null )
			return ;

		myType=type;
		myInfo=info;

		// Ranks 1 to 3 use a sprite at index - 1. Higher ranks show the number as text colored by
		// GetColorByIndex.
		if ( index <= 3 ) {
			//排名图标
			indexLabel.gameObject.SetActive ( false );
			indexPic.gameObject.SetActive ( true );
			indexPic.spriteName = rankingName [ index - 1 ];
		} else {
			//排名文字
			indexLabel.gameObject.SetActive ( true );
			indexPic.gameObject.SetActive ( false );
			indexLabel.text = index.ToString ();
			indexLabel.color = GetColorByIndex ( index );
		}
		
		playerName.text = info.rolename;
		
		
		
		// num stays 0 for any type other than the two handled below, which makes the row show a
		// single 0 digit.
		long num = 0;
		
		if ( myType == MAINRANKINGTYPE.BattleRanking ) {
			rankingText.text = DataTableManager.Instance.GetTxtDataByID ( 80242 ) + ":";
			campText.text = DataTableManager.Instance.GetTxtDataByID ( 81002 ) + ":";
			// An armyid of "0" means no camp, and looked-up text is shown in place of a camp name.
			if(myInfo.armyid!="0")
			{
				campName.text = myInfo.armyname;
			}
			else
			{
				campName.text = DataTableManager.Instance.GetTxtDataByID(80074);
			}
			num = myInfo.battlepoint;
		} else if ( myType == MAINRANKINGTYPE.LevelRanking ) {
			rankingText.text = DataTableManager.Instance.GetTxtDataByID ( 80550 ) + ":";
			campText.text = DataTableManager.Instance.GetTxtDataByID ( 81002 ) + ":";
			if(myInfo.armyid!="0")
			{
				campName.text = myInfo.armyname;
			}
			else
			{
				campName.text = DataTableManager.Instance.GetTxtDataByID(80074);
			}
			num = myInfo.level;
		}
		
		
		
		
		Vector3 position = new Vector3 ( 170, 0, 0 );
		// Values above 999999 are shown in ten-thousands with the rankingWan marker turned on. For
		// example, 12345678 is shown as 1234.
		if ( num > 999999 ) {
			num /= 10000;
			rankingWan.SetActive(true);
		} else {
			
			rankingWan.SetActive(false);
		}
		// Digits go least significant first into slots 0 to 5. Each hidden slot moves the group 20
		// left of x 170. For example, 1234 fills four slots and hides two, giving x 130. A value
		// of 0 shows one 0 digit at x 70.
		for ( int j = 0; j < 6; j ++ ) {
			if ( num > 0 ) {
				rankingNumSprite [ j ].gameObject.SetActive ( true );
				rankingNumSprite [ j ].spriteName = numberSprite [ num % 10 ];
				rankingNumSprite [ j ].MakePixelPerfect ();
				num /= 10;
			} else {
				if ( j == 0 ) {
					rankingNumSprite [ j ].gameObject.SetActive ( true );
					rankingNumSprite [ j ].spriteName = numberSprite [ 0 ];
					rankingNumSprite [ j ].MakePixelPerfect ();
				} else {
					rankingNumSprite [ j ].gameObject.SetActive ( false );
					position.x -= 20;
				}
			}
		}
		
		// int.Parse throws if pro is not an integer string.
		ENUM_PROFESSION prof = (ENUM_PROFESSION)(int.Parse(info.pro));
		myIcon.gameObject.GetComponent<PlayerIconSetting>().SetNeedShowIcon(info.fashion_id , prof);
		
		rankingNumPosition.transform.localPosition = position;
	}
	/// <summary>
	/// UpdateInfo calls this only for ranks above 3, and those take the default case.
	/// </summary>
	Color GetColorByIndex ( int index )
	{
		Color color;
		switch ( index ) {
		case 1:
			color = FontColorManager.instance.GetItemNameColorByStar ( 7 );
			break;
		case 2:
			color = FontColorManager.instance.GetItemNameColorByStar ( 8 );
			break;
		case 3:
			color = FontColorManager.instance.GetItemNameColorByStar ( 6 );
			break;
		default:
			color = FontColorManager.instance.GetItemNameColorByStar ( 7 );
			break;
		}
		return color;
	}
	
	/// <summary>
	/// On release, hands the page-change check to RankingListPanel.
	/// </summary>
	private void OnPress( bool isDown )
	{
		if(!isDown && RankingListPanel.Instance != null)
		{
			RankingListPanel.Instance.TestChangePage();
		}
	}
	
	/// <summary>
	/// Asks the server for the details of this row's player by rolemongoid.
	/// </summary>
	public void ShowOtherInfo()
	{
		RequestOtherInfoMsg msg = new RequestOtherInfoMsg();
		msg.otherMongoID = myInfo.rolemongoid;
		NetworkManager.Instance.requestOtherInfo.SendMessage(msg);
	}
}
