/*
 * Plays looping music from the first clip, and one-shot effects indexed by SoundType, on one
 * AudioSource.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : SingletonMono<SoundManager>
{
	public List<AudioClip> lstSound;
	AudioSource source;

	// Start is called before the first frame update
	void Start()
    {
		source = this.GetComponent<AudioSource>();
		source.clip = lstSound[0];
		source.loop = true;
		source.Play();
	}

	public void PlaySound(SoundType soundType, float volume = 1)
	{
		// Setting the source volume also changes the music's volume.
		source.volume = volume;
		source.PlayOneShot(lstSound[(int)soundType]);
	}
}
