/*
 * Switches the game logic to Capital mode. Its KillAllEnemy override lets a trigger wait, before
 * the switch, until every SGPerson under this object's EnemyBirthPos children is dead, polling
 * each position once a second in order.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 返回主城
/// 可等待已经产生的敌人全部被杀死
/// </summary>
public class SceneEventReturnCapital : SceneEventBase {
	public override IEnumerator OnEvent()
	{
		LogicManage.Instance.ChangeLogic(LOGICMODE.Capital);
		yield return null;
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
				if(liveNum==0)
				{
					break;
				}else{
					yield return new WaitForSeconds(1.0f);
				}
			}
		}
	}
}
