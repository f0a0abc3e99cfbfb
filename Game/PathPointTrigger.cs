/*
 * Reports this point's index to AutoFight when a Player-tagged collider enters.
 */
using UnityEngine;

public class PathPointTrigger : MonoBehaviour {

	public int index;

	void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.tag != "Player")
		{
			return;
		}
		if (AutoFight.Instance)
		{
			AutoFight.Instance.EnterTrigger(index);
		}
	}
}
