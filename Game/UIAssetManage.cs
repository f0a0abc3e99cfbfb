/*
 * Singleton lookup for UI effect prefabs and audio clips assigned in the inspector. Awake maps
 * each asset name to its array index, also in edit mode, and any later instance is destroyed
 * immediately.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 管理UI特效
/// </summary>

[ExecuteInEditMode]
public class UIAssetManage : MonoBehaviour 
{

	private static UIAssetManage instance = null;

	public GameObject[] uiEffects;	//UI特效
	public AudioClip[] uiAudios;    //UI音效

	private Dictionary<string, int> effectsDic = new Dictionary<string, int>();
	private Dictionary<string, int> audiosDic = new Dictionary<string,int>();
	
	
	public static UIAssetManage Inst
	{
		get{return instance;}
	}
	
	
	void Awake()
	{
		if(!instance)
		{
			instance = this;
			Init();
		}
		else
		{
			DestroyImmediate(base.gameObject, true);
		}
	}
	
	void Init()
	{
		for (int i = 0; i < uiEffects.Length; i++)
		{
			GameObject obj = uiEffects[i];
			if (obj != null)
			{
				// Null entries are skipped but keep their positions; with duplicate names the
				// later index wins.
				effectsDic[obj.name] = i;
			}
		}

		for (int i = 0; i < uiAudios.Length; i++)
		{
			AudioClip obj = uiAudios[i];
			if (obj != null)
			{
				audiosDic[obj.name] = i;
			}
		}
	}
	
	public GameObject GetUIEffectPrefabByName(string effectName)
	{
		int prefabIndex;
		if (effectsDic.TryGetValue(effectName, out prefabIndex))
		{
			return uiEffects[prefabIndex];
		}
		
		return null;
	}

	public AudioClip GetAudioClipByName(string audioName)
	{
		int clipIndex;
		if (audiosDic.TryGetValue(audioName,out clipIndex))
		{
			return uiAudios[clipIndex];    
		}

		return null;
	}

	/// <summary>
	/// IDs are array indexes; out-of-range IDs return null.
	/// </summary>
	public AudioClip GetAudioClipByID(int audioID)
	{
		if (audioID >= 0 && audioID < uiAudios.Length)
			return uiAudios[audioID];

		return null;
	}

	public int GetAudioIDByName(string audioName)
	{
		int clipIndex;
		if(audiosDic.TryGetValue(audioName,out clipIndex))
		{
			return clipIndex;
		}

		// -1 marks a missing name; found IDs work with GetAudioClipByID.
		return -1;
	}
	
}
