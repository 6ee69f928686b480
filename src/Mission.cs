/*
 * Runs a mission as an ordered chain of child objects, with one task active at a time. OnEnable
 * records the start time, collects the children by sibling index and deactivates them. It then
 * activates the first child through NextStep, and tasks such as LandingZone send NextStep to
 * advance. Past the last child, outside free mode, it calls LevelComplete, with healthPack true
 * above 90% health.
 */
using UnityEngine;
using System.Collections.Generic;

public class Mission : MonoBehaviour 
{
	public const float MISSION_STARTUP = 5f;
	
	protected float missionStart = 0;
	private Dictionary<int, GameObject> tasks = new Dictionary<int, GameObject>();
	private int currentStep = -1;
	
	void FindAllTask ()
	{
		tasks.Clear();
		for(int i = 0; i < transform.childCount; i ++)
		{
			tasks.Add(i, transform.GetChild(i).gameObject);
			// Set before deactivation, so a LandingZone's OnDisable calls Off(true).
			tasks[i].SendMessage("ForceFlagOn", SendMessageOptions.DontRequireReceiver);
			tasks[i].SetActive(false);
		}
	}
	
	public bool isStarting ()
	{
		return (Time.time - missionStart <= MISSION_STARTUP);
	}
	
	void OnEnable ()
	{
        missionStart = Time.time;
		
		currentStep = -1;
		FindAllTask();
		
		NextStep();
	}

	void OnDisable ()
	{
		currentStep = -1;
		FindAllTask();
	}
	
	public void NextStep ()
	{
		currentStep ++;
		
		// A mission with no children does nothing.
		if(tasks.Count == 0)
		{
			return;
		}
		
		if(tasks.ContainsKey(currentStep))
		{
			tasks[currentStep].SetActive(true);
		}
		else
		{
			if(Missions.main.IsItFreeMode())
			{
				return;
			}
			bool notBad = true;
			bool healthPack = (Helicopter.main.GetHealth() > 0.9f);
			
			Missions.main.LevelComplete(notBad, healthPack);
		}
	}
	
	public bool isInLastStep ()
	{
		return currentStep == (tasks.Count-1);
	}
	
	public LandingZone getFinalDestination ()
	{
		// The final destination is the last child's LandingZone.
		return tasks[tasks.Count-1].GetComponent<LandingZone>();
	}
	public bool isFinishing ()
	{
		return (isInLastStep() && getFinalDestination().isLanding());
	}
	
	void Update ()
	{
	}
}
