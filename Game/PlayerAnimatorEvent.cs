/*
 * Handles the character's animation events. HitEnemy looks up a skill and its first sub-skill in
 * DataTableManager and hands both to BuildBullet. BuildBullet may raise anger callbacks, spawns
 * the bullet, notifies AfterBuildBullet and triggers passive attack skills. UseCardSkillEvent
 * fires the controller's current card skill, PlayEffect spawns a table-configured effect and
 * PlayAudio plays a clip from AudioManager.
 */
using System;
using UnityEngine;

public class PlayerAnimatorEvent : MonoBehaviour
{
	public Action<int> OnAttackAnger0;
	public Action<int> OnAttackAnger1;
	public Action<int> OnAttackAnger2;
	public Action<int> OnAttackAnger3;
	public Action AfterBuildBullet;

	private Transform myTransform;
	/// <summary>
	/// Counts attacks whose skill id lies outside 16–21, wrapping to 0 on reaching 1201.
	/// </summary>
	public int attackTimes;
	private void Awake()
	{
		myTransform = transform;
		attackTimes = 0;
	}

	/// <summary>
	/// 这里只有baseCard的音效
	/// </summary>
	/// <param name="nAudioID">audio编号</param>
	private void PlayAudio(int nAudioID)
	{
		// Plays if the SoundEffect setting is on, or if the settings manager or its data is
		// missing, which counts as sound on.
		if ((LocalInfoManage.Instance && LocalInfoManage.Instance.localInfo != null && LocalInfoManage.Instance.localInfo.SoundEffect) || (LocalInfoManage.Instance == null || LocalInfoManage.Instance.localInfo == null))
		{
			//0有效
			if (nAudioID >= 0 && nAudioID < AudioManager.Instance.audios.Count && AudioManager.Instance.audios[nAudioID].audio != null)
            {
				if (AudioManager.Instance.audios[nAudioID].isRandom)
                {
					// odds is a percentage: Range(0, 100) yields 0–99, so odds 30 plays on about
					// 30% of calls.
					if (UnityEngine.Random.Range(0, 100) < AudioManager.Instance.audios[nAudioID].odds)
                    {
						AudioSource.PlayClipAtPoint(AudioManager.Instance.audios[nAudioID].audio, myTransform.position, AudioManager.Instance.audios[nAudioID].volume);
					}
                }
                else
                {
					AudioSource.PlayClipAtPoint(AudioManager.Instance.audios[nAudioID].audio, myTransform.position, AudioManager.Instance.audios[nAudioID].volume);
				}
            }
        }
    }

	/// <summary>
	/// 引擎普攻时调用
	/// </summary>
	/// <param name="skillExcleID"></param>
	private void HitEnemy(int skillExcleID)
	{
		SkillData tempData = DataTableManager.Instance.GetSkillDataByID(skillExcleID);
		if (tempData == null)
			return;
		SkillUnitData tempEventData = DataTableManager.Instance.GetSkillUnitDataByID(tempData.subskill0id);
		if (tempEventData == null)
			return;
		BuildBullet(tempData, tempEventData);
	}

	//真正释放子弹
	private void BuildBullet(SkillData skillData, SkillUnitData skillUnitData)
	{

		bool isPlasma = true;
		// Skill ids 16 to 21 bypass anger counting entirely.
		if (skillData.id >= 16 && skillData.id <= 21)
		{
			isPlasma = false;
		}

		if (isPlasma)
		{
			attackTimes++;
			if (attackTimes >= 1201)
				attackTimes = 0;
			// Every 3rd attack, one of four callbacks, picked at random, gets 12; if that one has
			// no subscriber, nothing is sent. Every 12th attack, also a multiple of 3, all four
			// get a further 12. At attackTimes 12, one random callback plus all four fire.
			if (attackTimes % 3 == 0)
			{
				int num = UnityEngine.Random.Range(0, 4);
				if (num == 0 && OnAttackAnger0 != null)
				{
					OnAttackAnger0(12);
				}
				else if (num == 1 && OnAttackAnger1 != null)
				{
					OnAttackAnger1(12);
				}
				else if (num == 2 && OnAttackAnger2 != null)
				{
					OnAttackAnger2(12);
				}
				else if (num == 3 && OnAttackAnger3 != null)
				{
					OnAttackAnger3(12);
				}

				if(attackTimes % 12 ==0 && attackTimes >=12)
				{
					if (OnAttackAnger0 != null)
					{
						OnAttackAnger0(12);
					}
					if (OnAttackAnger1 != null)
					{
						OnAttackAnger1(12);
					}
					if (OnAttackAnger2 != null)
					{
						OnAttackAnger2(12);
					}
					if (OnAttackAnger3 != null)
					{
						OnAttackAnger3(12);
					}
				}
			}
			if (attackTimes >= 1201)
				attackTimes = 0;
		}

		BulletBase.CreateBullet(skillData, skillUnitData, gameObject);
		if (AfterBuildBullet != null)
		{
			AfterBuildBullet();
		}

		// Ids below 16 also trigger passive skills; the player object uses the Player singleton
		// instead of its own SGPerson component.
		if (skillData.id < 16)
		{
			SGPerson person;
			if(gameObject.tag.Equals(ObjectTags.player))
            {
				person = Player.Instance;
			}
			else
            {
				person = gameObject.GetComponent<SGPerson>();
			}
			if (person!=null)
			{
				person.UsePassivityAttackSkill(gameObject);
			}		
			
		}
	}

	private void BuildBulletEmitter(SkillInfo info)
	{
	}

    //释放卡牌技能
	public void UseCardSkillEvent()
	{
		// Fires whatever NowSkillInfo the controller currently holds.
		ControllerBase playerController = gameObject.GetComponent<ControllerBase>();
		BulletBase.CreateBullet(playerController.NowSkillInfo, gameObject);
	}

	//显示动作的特效
	public void PlayEffect(int num)
	{
		AniEffectData tempData = DataTableManager.Instance.GetAniEffectDataByID(num);
		if (tempData != null)
		{
			GameObject tempEffectObject = EffectManager.Instance.GetEffectObject(num);
			// The table's rX, rY, rZ rotate the effect on top of the character's rotation; follow
			// parents it so it moves with the character.
			GameObject effect = Instantiate(tempEffectObject, myTransform.position, myTransform.rotation) as GameObject;
			if (effect != null)
			{
				effect.transform.Rotate(tempData.rX, tempData.rY, tempData.rZ);
				if (tempData.follow)
				{
					effect.transform.parent = myTransform;
				}
			}
		}
		else
		{
			Debug.LogWarning("找不到对应的动作特效：" + num);
		}
	}

}
