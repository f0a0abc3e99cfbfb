/*
 * Moves a character in a straight line to a point given by RunToPos, stepping its
 * CharacterController each frame at runSpeed until it is within 0.1 units, and sets the animator
 * trigger "Shao" on Whistle; PlayAudio plays AudioManager clips by index.
 */
using UnityEngine;

public class JuQingZhuJueAI : MonoBehaviour {

    public float runSpeed = 0;

    private Transform myTransform;
    private Animator myAnimator;
    private CharacterController myController;

    private Vector3 destination;

    private bool isRun;

    void Awake()
    {
        myTransform = GetComponent<Transform>();
        myAnimator = GetComponent<Animator>();
        myController = GetComponent<CharacterController>();
    }

    void Update()
    {
        if (isRun == true)
        {
            Vector3 dir = (destination - transform.position).normalized;

            // The step is capped at the remaining distance to avoid overshooting; e.g. runSpeed 6
            // at 60 fps moves 0.1 per frame, and less when closer.
            myController.Move(dir * Mathf.Min(runSpeed * Time.deltaTime, (destination - transform.position).magnitude));
            if ((destination - transform.position).magnitude < 0.1f)
            {
                // Snap to the exact point once close, then stop running.
                transform.position = destination;
                isRun = false;
            }
        }
    }

    public void Whistle()
    {
        myAnimator.SetTrigger("Shao");
    }

    public void RunToPos(Vector3 pos)
    {
        destination = pos;
        isRun = true;
    }

    void PlayAudio(int nAudioID)
    {
        // Out-of-range IDs are ignored.
        if (nAudioID >= 0 && nAudioID < AudioManager.Instance.audios.Count)
        {
            if (AudioManager.Instance.audios[nAudioID].isRandom)
            {
                // A random clip plays with a chance of odds percent: Range(0, 100) yields 0 to 99,
                // so odds 30 plays on 30 of the 100 values.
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
