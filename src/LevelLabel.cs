/*
 * When enabled, shows "Mission " plus Missions.main.GetMission() if both the label and Missions
 * exist.
 */
using UnityEngine;

public class LevelLabel : MonoBehaviour 
{
	private UILabel label;
	
	void Awake ()
	{
		label = GetComponent<UILabel>();
	}
	
	void OnEnable ()
	{
		if(label && Missions.main)
		{
			label.text = "Mission " + Missions.main.GetMission().ToString();
		}	
	}
}
