/*
 * Plays clips from AudioManager's list by index when an animation asks: PlayAudio checks the index
 * and any chance roll, then a coroutine polls CanPlayClip, gives up after delayTimeMax, and
 * records each play.
 */
using UnityEngine;
using System.Collections;

public class AudioEvent : MonoBehaviour {	
	/*
	 * you could call method of AudioEvent in animation by AudioClip
	 * */
	private Transform myTransform;

	private void Awake(){
		myTransform = transform;
	}
	
	private void PlayAudio(int nAudioID){
		if(AudioManager.Instance == null){
			return;	
		}
					
		if(nAudioID >= 0 && nAudioID < AudioManager.Instance.audios.Count){	
			if(AudioManager.Instance.audios[nAudioID].isRandom){
				// Integer Random.Range excludes 100, so odds of 30 passes only for rolls 0 to 29.
				if(Random.Range(0,100) < AudioManager.Instance.audios[nAudioID].odds){
					StartCoroutine(PlayClipDelay(nAudioID, Time.time));
				}
			}else{
				StartCoroutine(PlayClipDelay(nAudioID, Time.time));
			}
		}
	}
	
	private void PlayClipImmediately(int id){
		AudioSource.PlayClipAtPoint(AudioManager.Instance.audios[id].audio, myTransform.position, AudioManager.Instance.audios[id].volume);
	}
	
	private IEnumerator PlayClipDelay(int id, float time){			
		while(!AudioManager.Instance.CanPlayClip(id)){
			if((Time.time - time) > AudioManager.Instance.delayTimeMax){
				yield break;	
			}
			yield return new WaitForSeconds(AudioManager.Instance.delayPlayTime);
		}
		
		//play
		PlayClipImmediately(id);		
		// Recorded only after the clip actually plays, never for requests that timed out.
		AudioManager.Instance.AddPlayedClip(id, Time.time);		
		yield return null;
	}
}
