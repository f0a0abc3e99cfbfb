using UnityEngine;

public class PlayerBirthPos : MonoBehaviour
{
	/// <summary>
	/// 解锁的距离
	/// </summary>
	public float unLockDis;
}
