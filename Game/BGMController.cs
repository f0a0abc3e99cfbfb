/*
 * Plays a looping background track from a child object's AudioSource and fires one-shot
 * environment clips at random intervals. Awake caches the audio source and the transform and
 * publishes the static Instance. Start sets each clip's first due time and starts the music if
 * local settings allow it. Update then plays any clip that is due and sets its next due time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BGMController : MonoBehaviour 
{
    /// <summary>
    /// Assigned in Awake, so it holds whichever instance woke last.
    /// </summary>
    public static BGMController Instance;

    public float BGMVolume;
	public List<EnvironmentSound> environmentSound;

    AudioSource backgroundMusic;

    /// <summary>
    /// Time.time when Start ran; each clip's first due time is an offset from it.
    /// </summary>
    float startTime;
    /// <summary>
    /// Fixed in Start, so Update skips the loop entirely when the list was empty at that point.
    /// </summary>
    bool haveEnvironmentSound;
    
    Transform myTransform;

	[Serializable]
	public class EnvironmentSound
	{
		public AudioClip soundClip;
		public float volume;
		public float startTime;
		public float intervalTimeMin;
		public float intervalTimeMax;
		/// <summary>
		/// Absolute Time.time after which this clip is due to play next.
		/// </summary>
		float playTime;

		public EnvironmentSound()
		{
			playTime = 0;
		}

		public float PlayTime
		{
			get{return playTime;}
			set{playTime = value;}
		}
	}

    void Awake()
    {
        // Requires a child named BackGroundMusic that carries an audio source.
        backgroundMusic = transform.FindChild("BackGroundMusic").audio;
        myTransform = GetComponent<Transform>();

        Instance = this;
    }

    void Start()
    {
        startTime = Time.time;

        if (environmentSound.Count > 0)
        {
            haveEnvironmentSound = true;

            for (int i = 0; i < environmentSound.Count; i++)
            {
                EnvironmentSound clip = environmentSound[i];
                // Example: Start at 10 s, clip.startTime 5, interval 2..4, so the first play falls
                // between 17 s and 19 s.
                clip.PlayTime = startTime + clip.startTime + UnityEngine.Random.Range(clip.intervalTimeMin, clip.intervalTimeMax);
            }
        }
        else
        {
            haveEnvironmentSound = false;
        }

        // Music starts here only when local settings exist and SoundBack is set; otherwise
        // something must call PlayBGM.
        if (LocalInfoManage.Instance && LocalInfoManage.Instance.localInfo != null && LocalInfoManage.Instance.localInfo.SoundBack)
        {
            PlayBGM();
        }
    }

    void Update()
    {        
        if (haveEnvironmentSound)
        {
            for (int i = 0; i < environmentSound.Count; i++)
            {
                EnvironmentSound clip = environmentSound[i];
                if (clip.PlayTime < Time.time)
                {
                    AudioSource.PlayClipAtPoint(clip.soundClip, myTransform.position, clip.volume);
                    // The next due time counts from now rather than from the missed due time, so a
                    // long frame causes one play and no catch-up burst.
                    clip.PlayTime = Time.time + UnityEngine.Random.Range(clip.intervalTimeMin, clip.intervalTimeMax);
                }
            }
        }
    }

	public void StopBGM()
	{
        backgroundMusic.Stop();
	}
    
    public void PlayBGM()
    {
        backgroundMusic.Play();
        // Volume is reapplied from BGMVolume on every call.
        backgroundMusic.volume = BGMVolume;
    }
}
