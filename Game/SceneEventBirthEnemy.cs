/*
 * Spawns enemies through the EnemyBirthPos components under this object and provides coroutines
 * that triggers yield on. OnEvent starts every birth position and returns. WaitFinish,
 * KillAllEnemy and KillEspecilEnemy poll those positions once a second until spawning ends, all
 * their SGPerson children are dead, or no living child has a listed excel id. EspecilFriendDead
 * scans SceneObjectManager's friend list instead.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 产生敌人
/// </summary>
public class SceneEventBirthEnemy : SceneEventBase {
	/// <summary>
	/// 产生敌人
	/// </summary>
	/// <returns>协同</returns>
	public override IEnumerator OnEvent()
	{
		EnemyBirthPos[] birthPositions= GetComponentsInChildren<EnemyBirthPos>();
		for(int i=0;i<birthPositions.Length;i++)
		{
			birthPositions[i].StartBirth();
		}
		yield return null;
	}

	public override IEnumerator WaitFinish()
	{
		EnemyBirthPos[] birthPositions= GetComponentsInChildren<EnemyBirthPos>();
		for(int i=0;i<birthPositions.Length;i++)
		{
			// Positions are waited on in order, so one that is still spawning holds up the checks
			// of later ones.
			while(birthPositions[i].GetOddBirthEnemyNum()>0)
			{
				yield return new WaitForSeconds(1.0f);
			}
		}
	}

	public override IEnumerator KillAllEnemy()
	{
		EnemyBirthPos[] birthPositions= GetComponentsInChildren<EnemyBirthPos>();
		for(int i=0;i<birthPositions.Length;i++)
		{
			while(true)
			{
				int liveNum=0;
				SGPerson[] persons = birthPositions[i].GetComponentsInChildren<SGPerson>();
				for(int j=0;j<persons.Length;j++)
				{
					if(!persons[j].Death)
					{
						liveNum++;
					}
				}
				// An SGPerson counts as alive until its Death flag is set; a position with no such
				// children passes at once.
				if(liveNum==0)
				{
					break;
				}else{
					yield return new WaitForSeconds(1.0f);
				}
			}
		}
	}

	public override IEnumerator KillEspecilEnemy( int[] excelid)
	{
		// Birth positions are fetched again on every poll. An empty excelid array matches nothing,
		// so the wait ends on the first pass.
		while(true)
		{
			bool find=false;
			EnemyBirthPos[] birthPositions= GetComponentsInChildren<EnemyBirthPos>();
			for(int i=0;i<birthPositions.Length;i++)
			{
				SGPerson[] persons = birthPositions[i].GetComponentsInChildren<SGPerson>();
				for(int j=0;j<persons.Length;j++)
				{
					for(int k=0;k<excelid.Length;k++)
					{
						if(persons[j].PERSONDATA.excelid==excelid[k] && !persons[j].Death)
						{
							find=true;
							break;
						}
					}
					if(find)
					{
						break;
					}
				}
				if(find)
				{
					break;
				}
			}
			if(!find)
			{
				break;
			}
			yield return new WaitForSeconds(1.0f);
		}
		yield return null;
	}

	public override IEnumerator EspecilFriendDead( int[] excelid)
	{
		while(true)
		{
			// Waits for the manager instance before scanning, since the friend list lives on it.
			if(SceneObjectManager.Instance==null)
			{
				yield return new WaitForSeconds(1.0f);
				continue;
			}
			bool find=false;
			for(int i=0;i<SceneObjectManager.Instance.friendList.Count;i++)
			{
				GameObject go = SceneObjectManager.Instance.friendList[i];
				SGPerson[] persons = go.GetComponentsInChildren<SGPerson>();
				for(int j=0;j<persons.Length;j++)
				{
					for(int k=0;k<excelid.Length;k++)
					{
						if(persons[j].PERSONDATA.excelid==excelid[k] && !persons[j].Death)
						{
							find=true;
							break;
						}
					}
					if(find)
					{
						break;
					}
				}
				if(find)
				{
					break;
				}
			}
			if(!find)
			{
				break;
			}
			yield return new WaitForSeconds(1.0f);
		}
		yield return null;
	}
}
