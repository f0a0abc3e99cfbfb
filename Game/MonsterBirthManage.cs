/*
 * Limits monster spawns to monsterMaxNum per frame. The first CanBirth call in a frame starts
 * ClearNum, which resets the counter on the next frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterBirthManage : MonoBehaviour {

	static MonsterBirthManage instance;
	public static MonsterBirthManage Instance
	{
		get{
			return instance;
		}
	}
	void Awake()
	{
		if (instance!=null)
		{
			DestroyImmediate(this.gameObject,true);
			return;
		}
		instance = this;
	}

	int nowBirthNum = 0;
	int monsterMaxNum=2;

	/// <summary>
	/// With a limit of 2, the first two calls return true and the third returns false.
	/// </summary>
	public bool CanBirth()
	{
		if (nowBirthNum<=0)
		{
			nowBirthNum ++;
			StartCoroutine("ClearNum");
			return true;
		}
		if (nowBirthNum>=monsterMaxNum)
		{
			return false;
		}
		nowBirthNum ++;
		return true;
	}

	IEnumerator ClearNum()
	{
		yield return null;
		nowBirthNum =0;
	}
}
