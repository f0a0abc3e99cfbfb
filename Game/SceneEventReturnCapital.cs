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
		EnemyBirthPos[] temp= GetComponentsInChildren<EnemyBirthPos>();
		for(int i=0;i<temp.Length;i++)
		{
			while(true)
			{
				int liveNum=0;
				SGPerson[] tempP = temp[i].GetComponentsInChildren<SGPerson>();
				for(int j=0;j<tempP.Length;j++)
				{
					if(!tempP[j].Death)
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
