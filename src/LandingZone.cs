/*
 * Mission task that the helicopter completes by staying landed in a square zone for
 * operation_duration seconds. OnEnable gets a marker, holds Update for a 4 s brief and passes
 * timeToTask to Missions.main.SetTimer. Update counts continuous landed time and shows a
 * countdown. When the count reaches the duration, it sends NextStep to the parent and deactivates
 * itself. The ground-contact and footprint test runs on a delay and works like the fuel pad's.
 * forceFlag is the argument passed to targetLock.Off on disable.
 */
using UnityEngine;

public class LandingZone : MonoBehaviour 
{
	public string briefText;
	public Color lockColor;
	public float zone_size = 1f;
	public float operation_duration = 5f;
	public float timeToTask = -1f;

	private bool landing = false;
	private float landing_duration = 0f;
	private Vector3 geoPosition;
	private TargetLock targetLock;
	private float briefTime = 1000000000.0f;
	private float update_delay = 0.2f;
	private float last_update = -1000000000.0f;
	private bool failed = false;
	private bool forceFlag = true;
	
	void Start ()
	{
	
	}
	
	void OnEnable ()
	{	
		targetLock = TargetLock.main.GetNewTargetLock(transform);
		
		briefTime = Time.time + 4f;
		landing = false;
		landing_duration = 0f;
		
		targetLock.SetMessage(briefText);
		targetLock.SetInfoState();
		targetLock.SetColor(lockColor);
		targetLock.SetInfoPosition(0.3f);

		if(Missions.main)
		{
			Missions.main.SetTimer(timeToTask);
		}
	}
	
	void OnDisable ()
	{
		// Clearing here lets a re-enabled zone count landings again after OnFail.
		failed = false;
		if(targetLock != null)
		{
			targetLock.Off(forceFlag);
		}
	}
	
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1f, 0.5f, 0f, 0.3f);
        Gizmos.DrawCube(transform.position + Vector3.up * 0.5f, (Vector3.right + Vector3.forward) * zone_size + Vector3.up);
        Gizmos.color = new Color(1f, 0.5f, 0f, 1f);
        Gizmos.DrawWireCube(transform.position + Vector3.up * 0.5f, (Vector3.right + Vector3.forward) * zone_size + Vector3.up);
    }

	void Update ()
	{
		if(briefTime > Time.time)
		{
			return;
		}

		if(landing && !failed)
		{
			landing_duration += Time.deltaTime;
			// Example: duration 5 and 1.2 s landed gives CeilToInt(3.8), which shows "Wait 4
			// sec.".
			targetLock.SetMessage("Wait " + Mathf.CeilToInt(operation_duration - landing_duration).ToString() + " sec.");
			targetLock.SetInfoState();
		}
		else
		{
			// Any frame that is not landed, or is failed, restarts the count, so the landing must
			// be uninterrupted.
			landing_duration = 0f;
			targetLock.SetFallowingState();
		}
		
		if(landing_duration >= operation_duration)
		{
            transform.parent.SendMessage("NextStep");
			// Cleared before deactivation, so the OnDisable it triggers calls Off(false) for a
			// completed task.
			ForceFlagOff();
			gameObject.SetActive(false);
		}

		if(last_update + update_delay > Time.time)
		{
			return;
		}
        last_update = Time.time + update_delay;

		if(Helicopter.main != null)
		{
			geoPosition = Helicopter.main.transform.position;
			geoPosition.y = Helicopter.main.GetGnd();
			// Reset before the checks, so any early return means not landed.
			landing = false;
			
			if(geoPosition.y > 0f)
			{
				return;
			}
			
			if(Mathf.Abs(geoPosition.x - transform.position.x) > zone_size / 2f)
			{
				return;
			}
			
			if(Mathf.Abs(geoPosition.z - transform.position.z) > zone_size / 2f)
			{
				return;
			}
			
			landing = true;
		}
	}

	public void ForceFlagOn ()
	{
		forceFlag = true;
	}
	public void ForceFlagOff ()
	{
		forceFlag = false;
	}
	
	public bool isLanding ()
	{
		return landing;
	}
	
	void OnFail ()
	{
		if(failed)
		{
			return;
		}
		
		print ("LandingZone: Failed");
		if(targetLock != null)
		{
			targetLock.Off(true);
		}
		failed = true;
	}
}
