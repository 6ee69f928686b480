/*
 * Singleton that writes HUD control values into Helicopter.main: power, side, roll and front go
 * into its keyMap, and TurnEngine sets the engine flag.
 */
using UnityEngine;

public class HUDInput : MonoBehaviour 
{
	public static HUDInput main;
	
	private float f = 0;
	
	void Awake ()
	{
		main = this;
	}
	
	public void SetPower (float v)
	{
		Helicopter.main.keyMap["power"] = v;
	}
	
	public void SetSide (float v)
	{
		Helicopter.main.keyMap["side"] = v;
	}
	
	public void SetWheelPosition (float x, float y)
	{
		Helicopter.main.keyMap["roll"] = x;
		Helicopter.main.keyMap["front"] = y;
	}
	
	public void TurnEngine (bool b)
	{
		Helicopter.main.engine = b;
	}
}
