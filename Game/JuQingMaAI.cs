/*
 * Runs a character in a straight line along its forward direction after RunToPos is called. It
 * stops once its x position comes within 0.1 of the destination's x, then invokes the arrival
 * callback, snaps to the destination and plays the Stop animation. PlayAudio plays a clip from
 * AudioManager's list at this position.
 */
using UnityEngine;

public class JuQingMaAI : MonoBehaviour {
    Transform myTransform;
    Animator myAnimator;

    CharacterController myController;

    public float runSpeed;

    public System.Action AfterArrive;

    Vector3 destination;

    bool isRun;

    void Awake()
    {
        myTransform = GetComponent<Transform>();
        myAnimator = GetComponent<Animator>();
        myController = GetComponent<CharacterController>();
    }

    void Update()
    {
        if(isRun)
        {
            // Movement follows the forward direction, not the destination, and arrival is tested
            // on x alone, so the run ends only if moving forward raises x.
            myController.Move(transform.forward * runSpeed * Time.deltaTime);

            if(transform.position.x >= destination.x - 0.1f)
            {
                if(AfterArrive != null)
                {
                    // The callback runs before the position is snapped to the destination.
                    AfterArrive();
                }

                transform.position = destination;
                myAnimator.SetTrigger("Stop");
                isRun = false;
            }
        }
    }

    public void RunToPos(Vector3 pos, System.Action arrive)
    {
        destination = pos;
        isRun = true;
        myAnimator.SetTrigger("Run");
        AfterArrive = arrive;
    }

    // 播放某个音效
    void PlayAudio(int nAudioID)
    {
        // Out-of-range ids are ignored; a random entry with odds 30 plays when the integer roll
        // 0–99 is below 30, which is 30 of the 100 values.
        if (nAudioID >= 0 && nAudioID < AudioManager.Instance.audios.Count)
        {
            if (AudioManager.Instance.audios[nAudioID].isRandom)
            {
                // 先决定是否播放声音
                if (Random.Range(0, 100) < AudioManager.Instance.audios[nAudioID].odds)
                {
                    AudioSource.PlayClipAtPoint(AudioManager.Instance.audios[nAudioID].audio, myTransform.position, AudioManager.Instance.audios[nAudioID].volume);
                }
            }
            else
            {
                AudioSource.PlayClipAtPoint(AudioManager.Instance.audios[nAudioID].audio, myTransform.position, AudioManager.Instance.audios[nAudioID].volume);
            }
        }
    }
}
