/*
 * Fills one reward-table row: the rank label (a single rank or a start-end range), two reward
 * amounts prefixed with "x", and two icons picked by ranking type.
 */
using UnityEngine;

public class BountyRankingAwardPrefab : MonoBehaviour {
	public UILabel indexLabel;
	public UILabel finishAwardNum;
	public UILabel starAwardNum;
	public UISprite icon0;
	public UISprite icon1;

	private int mytype;

	public void UpdateInfo(int index, int starRank, int endRank, int finishAward, int starAward, int type)
	{
		mytype = type;
		// Equal ranks show one number. E.g. ranks 4 and 10 give the range form "4-10" between the
		// two text entries.
		if(starRank == endRank)
		{
			indexLabel.text = DataTableManager.Instance.GetTxtDataByID(80413) + 
				starRank.ToString() + DataTableManager.Instance.GetTxtDataByID(80089);
		}
		else
		{
			indexLabel.text = DataTableManager.Instance.GetTxtDataByID(80413) + 
				starRank.ToString() + "-" + endRank.ToString() + DataTableManager.Instance.GetTxtDataByID(80089);
		}
		finishAwardNum.text = "x" + finishAward.ToString();
		starAwardNum.text = "x" + starAward.ToString();

		// The SANGUO type uses the same sprite for both icons; every other type uses two different
		// sprites.
		if(mytype == (int)GENERAL.SANGUO)
		{
			icon0.spriteName = "Main_Icon_Guanyin";
			icon1.spriteName = "Main_Icon_Guanyin";
		}
		else
		{
			icon0.spriteName = "Main_Icon_Weiwang";
			icon1.spriteName = "UI_Main_PeiYang_DanYao";
		}
	}

}
