/*
 * Drops a randomly chosen scene drop type through SceneInfoManage, if it exists.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 随机掉落buff
/// </summary>
public class SceneEventDropBuff : SceneEventBase {
	//掉落参数，暂定位为[7.8.9.10.11.12]

	public override IEnumerator OnEvent()
	{
		// The int overload excludes 13, so rand is 7 to 12.
		int rand = UnityEngine.Random.Range(7,13);
		if (SceneInfoManage.Instance)
		{
			SceneInfoManage.Instance.DropHpBall(gameObject, (ENUM_SCENE_DROP)rand );
		}
		yield return null;
	}
}
