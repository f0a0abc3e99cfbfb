/*
 * Holds editor-assigned labels, reward item slots and number sprites for city info; its Start
 * method does nothing.
 */
using UnityEngine;

public class CityInfoPanel : MonoBehaviour {

    public UILabel cityName;
    public UILabel cardName;
    public UILabel moneyAwardNum;
    public UILabel awardname;
    public ShowItemInfo[] reward;
    public GameObject battleNum;
    public UISprite[] battleNums;
    public GameObject wan;
    // Use this for initialization
    void Start () {
	
	}
}
