/*
 * Unlocks the player once, when the scene's player enters this trigger. It first waits until the
 * Player-tagged object has a PlayerController.
 */
using UnityEngine;
using System.Collections;

public class UnLockCollider : MonoBehaviour {
	private bool haveUsed;

	void Start(){
         
	}

    void OnTriggerEnter(Collider cOther)
    {
        if (haveUsed)
        {
            return;
        }

		// Until an unlock succeeds, each entry starts another coroutine.
		StartCoroutine (Unolock (cOther));
    }

    public IEnumerator Unolock(Collider cOther)
    {
        // Checks every 0.1 s until the controller exists.
        while (GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>() == null)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // Colliders other than SceneObjectManager's playerOne do nothing and leave haveUsed false.
        if (cOther.gameObject == SceneObjectManager.Instance.playerOne)
        {
            GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().UnLockPlayer();
            haveUsed = true;
        }

        yield return null;
    }
}
