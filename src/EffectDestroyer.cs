/*
 * Destroys the object once its particle system has stopped playing.
 */
using UnityEngine;

public class EffectDestroyer : MonoBehaviour
{
	void Update()
	{
		if(!particleSystem.isPlaying)
			Destroy(gameObject);
	}
}
