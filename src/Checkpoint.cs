/*
 * Runs one mission checkpoint. When enabled it shows a target lock with a brief, then counts how
 * long the helicopter stays inside the radius. After operation_duration seconds it tells its
 * parent to take the next step and disables itself. The countdown runs every frame, but the inside
 * test runs only at intervals. OnFail stops the counting until the object is disabled and enabled
 * again.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	public float checkpoint_raduis = 1;
	public float operation_duration = 5;
	public string briefText;
	public float timeToTask = -1;

	public Color lockColor;

	float update_delay = 0.2f;
	float last_update = -1e9f;
	float distance = 1e9f;
	float briefTime = 1e9f;

	bool inside = false;
	float inside_duration = 0;
	
	TargetLock targetLock;

	bool failed = false;
	
	bool forceFlag = true;
	void OnEnable()
	{
        targetLock = TargetLock.main.GetNewTargetLock(transform);

		// Nothing is counted for the first 4 seconds, while the brief is on screen.
		briefTime = Time.time + 4;
		distance = 1e9f;
		inside = false;
		inside_duration = 0;

		targetLock.SetMessage(briefText);
		targetLock.SetInfoState();
		targetLock.SetColor(lockColor);
		targetLock.SetInfoPosition(0.3f);

		if(Missions.main)
			Missions.main.SetTimer(timeToTask);
	}

	void OnDisable()
	{
		failed = false;
		if(targetLock)
			targetLock.Off(forceFlag);
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = new Color(0,.5f,1,0.3f);
		Gizmos.DrawSphere(transform.position, checkpoint_raduis);
		Gizmos.color = new Color(0,.5f,1,1);
		Gizmos.DrawWireSphere(transform.position, checkpoint_raduis);
		Gizmos.DrawLine(transform.position - Vector3.right*checkpoint_raduis*0.1f, transform.position + Vector3.right*checkpoint_raduis*0.1f);
		Gizmos.DrawLine(transform.position - Vector3.up*checkpoint_raduis*0.1f, transform.position + Vector3.up*checkpoint_raduis*0.1f);
		Gizmos.DrawLine(transform.position - Vector3.forward*checkpoint_raduis*0.1f, transform.position + Vector3.forward*checkpoint_raduis*0.1f);
	}

	void Update()
	{
		if(briefTime > Time.time)
			return;

		if(inside && !failed)
		{
			inside_duration += Time.deltaTime;
			// Whole seconds left are rounded up: with a 5 s duration and 3.2 s inside, this shows
			// "Wait 2 sec.".
			targetLock.SetMessage("Wait "+Mathf.CeilToInt(operation_duration - inside_duration)+" sec.");
			targetLock.SetInfoState();
		}
		else
		{
			// Leaving the radius, or failing, resets the count to zero.
			inside_duration = 0;
			targetLock.SetFallowingState();
		}

		if(inside_duration >= operation_duration)
		{
			transform.parent.SendMessage("NextStep");
			// forceFlag is cleared before the disable, so OnDisable passes false to Off.
			ForceFlagOff();
			gameObject.SetActive(false);
		}

		if(last_update + update_delay > Time.time)
			return;

		// The test above adds update_delay again, so the next check comes 0.4 s after this one.
		last_update = Time.time + update_delay;

		if(Helicopter.main)
		{
			distance = (transform.position - Helicopter.main.transform.position).sqrMagnitude;
			
			// This is squared distance minus squared radius, so it is negative inside the sphere.
			distance -= checkpoint_raduis*checkpoint_raduis;
			
			// With a radius above 1, the helicopter is inside when within the sphere; with a
			// radius below 1, the test is inverted and it counts at or beyond the radius.
			inside = distance <= 0 && checkpoint_raduis >= 1;
			inside = inside || (distance >= 0 && checkpoint_raduis <= 1);
		}
	}
	
	public void ForceFlagOn()
	{
		forceFlag = true;
	}
	
	public void ForceFlagOff()
	{
		forceFlag = false;
	}

	/// <summary>
	/// After a failure, Update treats the helicopter as outside and the lock is switched off with
	/// true; repeated calls do nothing.
	/// </summary>
	void OnFail()
	{
		if(failed)
			return;

		print("Checkpoint: Failed");
		if(targetLock)
			targetLock.Off(true);
		failed = true;
	}
}
