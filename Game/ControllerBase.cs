/*
 * Base controller: Death is false unless overridden, and NowSkillInfo holds the current card
 * skill.
 */
using UnityEngine;

public class ControllerBase : MonoBehaviour
{	
	virtual public bool Death()
	{
		return false;
	}
	public SkillInfo NowSkillInfo{get;set;}
}
