/*
 * Throttles sound effects: callers record each play with AddPlayedClip and ask CanPlayClip first,
 * which refuses when the player's sound-effect setting is off or the same id played under
 * spaceTime seconds ago. A repeating check every second prunes records older than spaceTime.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	[System.Serializable]
	public class AudioClipInfo
	{
		public string tip;
		public AudioClip audio;
		public bool isRandom;
		public int odds;
		public float volume = 1f;
	}
	
	public static AudioManager Instance;
	
	public List<AudioClipInfo> audios;

	public float delayPlayTime = 0.1f;
	public float delayTimeMax = 0.5f;
	
	private class PlayedClip
	{
		public int clipId;
		public float beginTime;

		public PlayedClip(int id, float time)
		{
			clipId = id;
			beginTime = time;
		}
	}
	
	private List<PlayedClip> playedClipList = new List<PlayedClip>();
	private List<PlayedClip> deleteClipList = new List<PlayedClip>();
	
	public float spaceTime = 0.1f;
	// Use this for initialization
	void Awake () 
	{
		Instance = this;
		// Runs TestPlayedClip immediately, then once per second while the object lives.
		InvokeRepeating("TestPlayedClip", 0, 1);
	}

	public void AddPlayedClip(int id, float time)
	{
		PlayedClip playedClip = new PlayedClip(id, time);
		if (playedClip != null)
		{
			playedClipList.Add(playedClip);
		}
	}
	
	public bool CanPlayClip(int id)
	{
		if (LocalInfoManage.Instance && LocalInfoManage.Instance.localInfo != null && LocalInfoManage.Instance.localInfo.SoundEffect == false)
			return false;
		
		// With spaceTime 0.1, an id recorded at 2.00 is refused at 2.05 and allowed again from
		// 2.10.
		if (playedClipList.Find(clip => clip.clipId == id && (Time.time - clip.beginTime) < spaceTime) != null)
		{
			return false;
		}
		
		return true;
	}
	
	void TestPlayedClip()
	{
		if (playedClipList.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < playedClipList.Count; ++i)
		{
			if (Time.time - playedClipList[i].beginTime > spaceTime)
			{
				// Matches are gathered first and removed afterwards, since removing inside this
				// index loop would skip the next entry.
				deleteClipList.Add(playedClipList[i]);
			}
		}
		
		if (deleteClipList.Count > 0)
		{
			for (int i = 0; i < deleteClipList.Count; ++i)
			{
				playedClipList.Remove(deleteClipList[i]);
			}
			deleteClipList.Clear();
		}
	}
}
