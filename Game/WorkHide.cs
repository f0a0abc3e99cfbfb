/*
 * Deactivates its own GameObject once, as soon as Awake runs.
 */
using UnityEngine;

public class WorkHide : MonoBehaviour
{

	// Use this for initialization
	void Awake ()
    {
        // Once inactive, this object gets no Start or Update calls until reactivated.
        this.gameObject.SetActive(false);
	}

}
