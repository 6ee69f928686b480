using UnityEngine;

/// <summary>
/// Level manager: the level being played, the task timer and the saved results. Level 0 is free
/// flight.
/// </summary>
public class Missions : MonoBehaviour
{
	public static Missions main;
	/// <summary>
	/// Seconds left at or under which the timer is critical.
	/// </summary>
	public const float CRITICAL_TIME = 10f;
	
	public bool lockLevels = true;
	public GameObject mainMenu;
	public Mission[] levels; // level n is levels[n - 1]
	
	private int mission = 0;
	private float timer = -1f; // seconds left for the task; below 0 there is no timer
	
	void Awake ()
	{
		main = this;
	}
	
	void Update ()
	{
		if(timer < 0f)
		{
			return;
		}
		
		timer -= Time.deltaTime;
		if(timer > 0f)
		{
			return;
		}
		
		// Time is up: the task has failed.
		timer = -1f;
		Transform level = levels[mission - 1].transform;
		for(int i = 0; i < level.childCount; i ++)
		{
			level.GetChild(i).SendMessage("OnFail", SendMessageOptions.DontRequireReceiver);
		}
		foreach(FuelStation fs in Object.FindObjectsOfType(typeof(FuelStation)))
		{
			fs.SendMessage("OnFail");
		}
	}
	
	public int GetMission ()
	{
		return mission;
	}
	
	public bool IsItFreeMode ()
	{
		return mission == 0;
	}
	
	public void SetLevel (int n)
	{
		mission = n;
		mainMenu.SetActive(false);
		for(int i = 0; i < levels.Length; i ++)
		{
			levels[i].gameObject.SetActive(i == n - 1);
		}
		
		// Respawn at the level's start; Helicopter.OnEnable resets the craft.
		Transform start = levels[n - 1].transform;
		Helicopter.main.transform.position = start.position;
		Helicopter.main.transform.rotation = start.rotation;
		Helicopter.main.gameObject.SetActive(false);
		Helicopter.main.gameObject.SetActive(true);
	}
	
	public void SetTimer (float t)
	{
		timer = t;
	}
	
	public string GetTimer ()
	{
		return (timer < 0f) ? "-" : Mathf.CeilToInt(timer).ToString();
	}
	
	public bool IsCriticalTime ()
	{
		return timer >= 0f && timer <= CRITICAL_TIME;
	}
	
	public void LevelComplete (bool notBad, bool healthPack)
	{
		string key = "Mission " + mission.ToString() + " ";
		PlayerPrefs.SetInt(key + "1", 1);
		PlayerPrefs.SetInt(key + "2", notBad ? 1 : 0);
		PlayerPrefs.SetInt(key + "3", healthPack ? 1 : 0);
		
		timer = -1f;
		levels[mission - 1].gameObject.SetActive(false);
		mission = 0;
		mainMenu.SetActive(true);
	}
}
