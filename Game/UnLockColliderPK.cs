/*
 * The first collider of any kind to enter unlocks the player through pkController; later entries
 * are ignored.
 */
using UnityEngine;

public class UnLockColliderPK : MonoBehaviour
{
	private bool haveUsed;

	// Use this for initialization
	public PKController pkController;
    void OnTriggerEnter(Collider cOther)
    {
        if (haveUsed)
        {
            return;
        }
        haveUsed = true;
        pkController.UnLockPlayer();
    }
}
