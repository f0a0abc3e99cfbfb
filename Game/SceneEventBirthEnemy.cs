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
		EnemyBirthPos[] temp= GetComponentsInChildren<EnemyBirthPos>();
		for(int i=0;i<temp.Length;i++)
		{
			temp[i].StartBirth();
		}
		yield return null;
	}

	public override IEnumerator WaitFinish()
	{
		EnemyBirthPos[] temp= GetComponentsInChildren<EnemyBirthPos>();
		for(int i=0;i<temp.Length;i++)
		{
			while(temp[i].GetOddBirthEnemyNum()>0)
			{
				yield return new WaitForSeconds(1.0f);
			}
		}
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

	public override IEnumerator KillEspecilEnemy( int[] excelid)
	{
		while(true)
		{
			bool find=false;
			EnemyBirthPos[] temp= GetComponentsInChildren<EnemyBirthPos>();
			for(int i=0;i<temp.Length;i++)
			{
				SGPerson[] tempP = temp[i].GetComponentsInChildren<SGPerson>();
				for(int j=0;j<tempP.Length;j++)
				{
					for(int k=0;k<excelid.Length;k++)
					{
						if(tempP[j].PERSONDATA.excelid==excelid[k] && !tempP[j].Death)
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
			if(SceneObjectManager.Instance==null)
			{
				yield return new WaitForSeconds(1.0f);
				continue;
			}
			bool find=false;
			for(int i=0;i<SceneObjectManager.Instance.friendList.Count;i++)
			{
				GameObject go = SceneObjectManager.Instance.friendList[i];
				SGPerson[] tempP = go.GetComponentsInChildren<SGPerson>();
				for(int j=0;j<tempP.Length;j++)
				{
					for(int k=0;k<excelid.Length;k++)
					{
						if(tempP[j].PERSONDATA.excelid==excelid[k] && !tempP[j].Death)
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
