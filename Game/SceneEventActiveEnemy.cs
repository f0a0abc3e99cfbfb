/*
 * Wakes enemies already spawned under the listed birth events by calling ActiveAI on every
 * EnemyAIBase beneath each one, then finishes next frame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 激活场景上已经出现的敌人
/// </summary>
public class SceneEventActiveEnemy : SceneEventBase {

	public SceneEventBirthEnemy[] list;

	public override IEnumerator OnEvent()
	{
		for(int i=0;i<list.Length;i++)
		{
			EnemyAIBase[] enemyAIs=list[i].GetComponentsInChildren<EnemyAIBase>();
			for(int j=0;j<enemyAIs.Length;j++)
			{
				enemyAIs[j].ActiveAI();
			}
		}
		yield return null;
	}
}
