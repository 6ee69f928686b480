/*
 * Plays one-shot clips through the AudioSource of the instance stored in Awake.
 */
using UnityEngine;

public class MasterSound : MonoBehaviour 
{
	public static MasterSound main;
	
	void Awake ()
	{
		main = this;
	}
	
	public static void Play (AudioClip clip)
	{
		main.audio.PlayOneShot(clip);
	}
}
