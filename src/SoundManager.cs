/*
 * Plays named sound effects through one AudioSource, loading each clip from Resources/Sound on
 * first request and caching it by name.
 */
using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {
	public static SoundManager Instance;
	private AudioSource mAudioSource;
	private Hashtable mSoundPool = new Hashtable();
	public void Awake() {
		mAudioSource = this.GetComponent<AudioSource>();
		if (mAudioSource == null) {
			mAudioSource = this.gameObject.AddComponent<AudioSource>();
		}
		Instance = this;	
	}
	public void PlaySound(string path){
		if (mSoundPool.ContainsKey(path)) {
			AudioClip clip =(AudioClip)mSoundPool[path];
			this.mAudioSource.PlayOneShot(clip);
		}else{
			// A clip that fails to load is not cached, so each later request for that name retries
			// the load and plays nothing.
			AudioClip clip = (AudioClip)Resources.Load("Sound/"+path, typeof(AudioClip));
			if(clip != null){
				mSoundPool.Add(path,clip);
				this.mAudioSource.PlayOneShot(clip);
			}
		}
	}
	
	public void StopPlay(){ 
		mAudioSource.Stop();
	}
}
