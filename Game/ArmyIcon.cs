/*
 * Represents one choosable army icon: SelectIcon takes the sprite name from its eleventh character
 * on as the icon ID, stores it in CreateArmyPanel and has that panel refresh its highlights.
 */
using UnityEngine;

public class ArmyIcon : MonoBehaviour {
	
	public static ArmyIcon instance;
	
	public UISprite selectState;
	public UISprite icon;
	
	int armyIconID;
	
	void Awake()
	{
		instance = this;
		SetState(false);
	}
	
	public void SelectIcon()
	{
		if(CreateArmyPanel.instance)
		{
			CreateArmyPanel.instance.armyIconID = int.Parse(icon.spriteName.Substring(10));
			CreateArmyPanel.instance.JudgeSelectIconState();
		}
	}
	
	public void SetState(bool state)
	{
		selectState.gameObject.SetActive(state);
	}
	
}
