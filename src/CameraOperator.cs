/*
 * Moves a camera rig onto the target each frame and turns a stand toward the target's direction of
 * travel, ignoring small differences in heading. It also points camD straight down along the
 * helicopter's heading, and tracks whether camA or camB is the camera in use. main is set in
 * Awake, so other scripts can read it from then on.
 */
using UnityEngine;

public class CameraOperator : MonoBehaviour {
    public static CameraOperator main;
	public Transform target;
	public Transform stand;
    public Camera camA;
    public Camera camB;
    public Camera camD;
    Camera currentCamera;

    float backlash = 2;
	Quaternion rotation;

    float delta;

    void Awake()
    {
        main = this;
        currentCamera = camA;
    }

    void LateUpdate()
    {
        camD.transform.rotation = Quaternion.Euler(90f, Helicopter.main.transform.rotation.eulerAngles.y + 90f, 0f);

        transform.position = target.position;
		
        // Adding twice the target's right axis keeps the look direction nonzero when the target is
        // at rest.
        rotation = Quaternion.LookRotation(target.rigidbody.velocity + (target.rotation * Vector3.right * 2f));
		
		// Only the yaw is kept, so the stand stays level.
		rotation = Quaternion.Euler(0,rotation.eulerAngles.y,0);
  	    
        delta = Quaternion.Angle(stand.rotation, rotation);

        // The stand turns only by the part of the gap beyond the 2-degree dead zone, at ten times
        // that part per second: a 12-degree gap turns at 100 degrees per second.
        if (delta > backlash)
            stand.rotation = Quaternion.RotateTowards(stand.rotation, rotation, (delta - backlash) * 10f * Time.deltaTime);
    }

    public Camera GetCurrentCamera()
    {
        // The cached camera is kept while it stays enabled; otherwise camA is used if enabled,
        // else camB.
        if (!currentCamera.enabled)
        {
            currentCamera = camA.enabled ? camA : camB;
        }

        return currentCamera;
    }
}
