/*
 * Opening hides the effect and disables the collider so the way is clear. Closing restores both.
 */
using UnityEngine;

public class QiangController : MonoBehaviour
{
	public bool open = false;
	public GameObject effect;
	// Use this for initialization
	void Start ()
	{
		if (open)
		{
			effect.SetActive (false);
			collider.enabled = false;
		}
	}
	public void OpenDoor ()
	{
		effect.SetActive (false);
		collider.enabled = false;
	}

	public void CloseDoor ()
	{
		collider.enabled = true;
		effect.SetActive (true);

	}
}
