/*
 * On a Crush message, spawns the crush prefab as a sibling, plays the sound, then deactivates this
 * object.
 */
using UnityEngine;

public class Effector : MonoBehaviour
{
	public Transform crush;
	public AudioClip sound;
	
	void Crush()
	{
		if(crush)
		{
			Transform c = (Transform)Instantiate(crush, transform.position, transform.rotation);
			c.transform.parent = transform.parent;
		}

        if (sound)
            MasterSound.Play(sound);

        gameObject.SetActive(false);
	}
}
