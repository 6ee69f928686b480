using UnityEngine;

/// <summary>
/// The helicopter's rotor: turns about its own up axis at a rate in proportion to its speed.
/// </summary>
public class Rotor : MonoBehaviour
{
	/// <summary>
	/// Degrees per second for each unit of speed.
	/// </summary>
	public const float DEGREES_PER_SPEED = 20f;
	
	private float speed = 0f;
	
	public void SetSpeed (float s)
	{
		speed = s;
	}
	
	void Update ()
	{
		transform.Rotate(0f, speed * DEGREES_PER_SPEED * Time.deltaTime, 0f);
	}
}
