/*
 * Keeps background music playing: Awake starts a random clip from mBgSounds, and Update checks
 * every half second and picks another random clip once playback has stopped.
 */
using UnityEngine;

public class BgSound : MonoBehaviour {

	public AudioClip[] mBgSounds;
	AudioSource mAudioSource;
	float time = 0;
	// Use this for initialization
	void Awake () {
		mAudioSource = GetComponent<AudioSource>();

		PlayBgMusic();
	}
	
	// Update is called once per frame
	void Update () {

		time += Time.deltaTime;
		if(time > 0.5f)
		{
			time = 0;
			if(!mAudioSource.isPlaying)
			{
				PlayBgMusic();
			}
		}
	}

	void PlayBgMusic()
	{
		mAudioSource.clip = mBgSounds[Random.Range(0, mBgSounds.Length)];
		mAudioSource.Play();
	}
}
