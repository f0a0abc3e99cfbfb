/*
 * Waits changeSceneTime seconds after Start, then loads the StartGame scene.
 */
using UnityEngine;

public class HealthGameTipPanel : MonoBehaviour
{
    public int changeSceneTime = 6;
    void Start()
    {
        Invoke("ChangeScene", changeSceneTime);
    }

    void ChangeScene()
    {
        Application.LoadLevel("StartGame");
    }
}
