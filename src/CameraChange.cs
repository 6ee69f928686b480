/*
 * Swaps which of the operator's two cameras is enabled when LB or RB is pressed, or on a click.
 */
using UnityEngine;

public class CameraChange : MonoBehaviour
{
	bool state = true;
	void Update()
	{
		if(Input.GetButtonDown("LB") || Input.GetButtonDown("RB"))
			OnClick();
	}
	
	void OnClick()
	{
		CameraOperator.main.camA.enabled = state;
		state = !state;
		CameraOperator.main.camB.enabled = state;
	}
}
