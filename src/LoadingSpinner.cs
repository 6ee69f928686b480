/*
 * Animates a spinner through nine steps. Each step turns it a further 40 degrees and sets it to a
 * small offset from the position it had at Start.
 */
using UnityEngine;

public class LoadingSpinner : MonoBehaviour {
	private float rotateTimer = 0f;
	private float rotatePosition;
	private Vector3 pos;
	void Start () {
		pos = transform.position;
	}

	void Update () {
		rotateTimer += Time.deltaTime;

		// Advances at most one step per frame, every 0.075 s, so a full turn of nine steps takes
		// about 0.675 s.
		if(rotateTimer >= 0.075f){
			rotateTimer = 0;
			rotatePosition += 1;
		}
		
		// Wraps after step 8, so the step stays within 0 to 8 and every case below is reached.
		if(rotatePosition == 9){
			rotatePosition = 0;
		}

		switch((int)rotatePosition){
			// Offsets are added to the saved pos, not to the current position, so they do not
			// build up.
			case 0: transform.rotation = Quaternion.Euler(0,0,0); transform.position = new Vector3(pos.x + 0.012f,pos.y,pos.z); break;
			case 1: transform.rotation = Quaternion.Euler(0,0,40); transform.position = new Vector3(pos.x + 0.011f,pos.y,pos.z); break;
			case 2: transform.rotation = Quaternion.Euler(0,0,80); transform.position = new Vector3(pos.x + 0.012f,pos.y,pos.z); break;
			case 3: transform.rotation = Quaternion.Euler(0,0,120); transform.position = new Vector3(pos.x + 0.010f,pos.y,pos.z); break;
			case 4: transform.rotation = Quaternion.Euler(0,0,160); transform.position = new Vector3(pos.x + 0.008f,pos.y,pos.z); break;
			case 5: transform.rotation = Quaternion.Euler(0,0,200); transform.position = new Vector3(pos.x + 0.004f,pos.y,pos.z); break;
			case 6: transform.rotation = Quaternion.Euler(0,0,240); transform.position = new Vector3(pos.x + 0.005f,pos.y - 0.005f,pos.z); break;
			case 7: transform.rotation = Quaternion.Euler(0,0,280); transform.position = new Vector3(pos.x + 0.008f,pos.y - 0.005f,pos.z); break;
			case 8: transform.rotation = Quaternion.Euler(0,0,320); transform.position = new Vector3(pos.x + 0.011f,pos.y - 0.005f,pos.z); break;
		}
	}
}
