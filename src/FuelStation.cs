/*
 * Marks a refuelling pad with a target-lock marker and refills the helicopter while it sits landed
 * on the pad. OnEnable requests a marker from TargetLock.main and sets its text, colour and info
 * position. Update shows the marker when fuel is below 200 units or while landed. While landed and
 * not failed, it calls Helicopter.main.Refueling each frame and shows the fill percentage. A
 * throttled check sets landing for the following frames, and Helicopter.OnEnable sends Reset to
 * every station to clear landing and failed.
 */
using UnityEngine;

public class FuelStation : MonoBehaviour 
{
	public string briefText;
	public Color lockColor;
	public float station_size = 1f;
	
	private bool landing = false;
	private Vector3 geoPosition;
	private TargetLock targetLock;
	/// <summary>
	/// Starts far in the future, so Update holds until OnEnable zeroes it.
	/// </summary>
	private float briefTime = 1000000000.0f;
	private float update_delay = 0.2f;
	/// <summary>
	/// Starts far in the past, so the first ground check runs at once.
	/// </summary>
	private float last_update = -1000000000.0f;
	private bool failed = false;
	
	void OnEnable ()
	{
		targetLock = TargetLock.main.GetNewTargetLock(transform);
		
		briefTime = 0f;
		landing = false;
		
		targetLock.SetMessage(briefText);
		targetLock.SetInfoState();
		targetLock.SetColor(lockColor);
		targetLock.SetInfoPosition(0f);
	}
	
	void OnDisable ()
	{
		if(targetLock != null)
		{
			targetLock.Off(false);
		}
	}
	
	void Start ()
	{
		targetLock.Off(true);
	}
	
	void OnDrawGizmos ()
	{
        Gizmos.color = new Color(1f, 0f, 0.5f, 0.3f);
        // Draws the pad footprint: station_size by station_size, one unit tall.
        Gizmos.DrawCube(transform.position + Vector3.up * 0.5f, (Vector3.right + Vector3.forward)*station_size + Vector3.up);
        Gizmos.color = new Color(1f, 0f, 0.5f, 1f);
        Gizmos.DrawWireCube(transform.position + Vector3.up * 0.5f, (Vector3.right + Vector3.forward)*station_size + Vector3.up);
    }
	
	void Update ()
	{
		if(landing)
		{
			// While landed, the brief delay never holds Update back.
			briefTime = 0f;
		}
		
		if(briefTime > Time.time)
		{
			return;
		}

		targetLock.SetFallowingState();	
		
		// Pre-landing
		if(Helicopter.main.GetFuel() < 200f || landing) {
			if(targetLock == null && !landing)
			{
				OnEnable();
				targetLock.SetMessage(briefText);
				targetLock.SetInfoState();
				briefTime = Time.time + 4f;
				return;
			}
		} else {
			targetLock.Off(false);
		}
	
		// Landing
		if(landing && Helicopter.main != null && !failed)
		{
			if(targetLock == null)
			{
				OnEnable();
			}
			
			landing = true;
			Helicopter.main.Refueling();
			// Example: 249.1 of 500 units gives 49.82, which rounds up to "50%".
			targetLock.SetMessage("The tank is filled to " + Mathf.CeilToInt(Helicopter.main.GetFuel()/Helicopter.main.tankSize*100f).ToString() + "%");
			targetLock.SetInfoState();
		}
		else
		{
			targetLock.SetFallowingState();
		}

		if(last_update + update_delay > Time.time)
		{
			return;
		}
        // The stamp is set one delay ahead, so with 0.2 the next check runs 0.4 s later.
        last_update = Time.time + update_delay;
		
		if(Helicopter.main != null)
		{
			geoPosition = Helicopter.main.transform.position;
			// Y now holds the rounded radar height, so a value above 0 means not touching the
			// ground.
			geoPosition.y = Helicopter.main.GetGnd();
			// Cleared first, so any early return below leaves the helicopter counted as not
			// landed.
			landing = false;
			
			if(geoPosition.y > 0f)
			{
				return;
			}
			
			// The pad is a square: with station_size 4 the helicopter must be within ±2 on x and
			// on z.
			if(Mathf.Abs(geoPosition.x - transform.position.x) > station_size / 2f)
			{
				return;
			}
			
			if(Mathf.Abs(geoPosition.z - transform.position.z) > station_size / 2f)
			{
				return;
			}
			
			landing = true;
		}
	}
	
	void OnFail ()
	{
		if(failed)
		{
			return;
		}
		
		print ("FuelStation: Failed");
		if(targetLock != null)
		{
			targetLock.Off(true);
		}
		failed = true;
		
		Analytics.gua.sendEventHit("Player", "Failed", Helicopter.main.transform.position.ToString(), -1);
	}
	
	void OnUnfail ()
	{
		failed = false;
	}
	
	void Reset ()
	{
		failed = false;
		landing = false;
	}
}
