using UnityEngine;

/// <summary>
/// HUD marker of a task's target. The scene holds one template, main; each task takes a copy of its
/// own. In the info state the message shows at a height of the screen; in the following state it
/// hides and the marker follows the target on the current camera's screen.
/// </summary>
public class TargetLock : MonoBehaviour
{
	public static TargetLock main;
	/// <summary>
	/// Seconds that a lock takes to fade out once it is turned off without force.
	/// </summary>
	public const float FADE_TIME = 1f;
	
	private UILabel label;
	private UISprite marker;
	private Transform target;
	private string message = "";
	private Color color = Color.white;
	private bool info = false;
	private float infoPosition = 0f;
	private float fade = -1f; // below 0 while the lock is not fading
	
	void Awake ()
	{
		// Copies wake too; main stays the scene's template.
		if(!main)
		{
			main = this;
		}
		label = GetComponent<UILabel>();
		marker = GetComponent<UISprite>();
	}
	
	public TargetLock GetNewTargetLock (Transform t)
	{
		TargetLock tl = (TargetLock)Instantiate(this, transform.position, transform.rotation);
		tl.transform.parent = transform.parent;
		tl.target = t;
		return tl;
	}
	
	// The setters only keep state, which Update shows, so they are harmless on a removed lock.
	public void SetMessage (string m)
	{
		message = m;
	}
	
	public void SetColor (Color c)
	{
		color = c;
	}
	
	public void SetInfoPosition (float y)
	{
		infoPosition = y;
	}
	
	public void SetInfoState ()
	{
		info = true;
	}
	
	public void SetFallowingState ()
	{
		info = false;
	}
	
	public void Off (bool force)
	{
		if(force && this)
		{
			Destroy(gameObject);
		}
		else if(fade < 0f)
		{
			fade = FADE_TIME;
		}
	}
	
	void Update ()
	{
		if(!target)
		{
			return;
		}
		
		label.text = message;
		label.enabled = info;
		label.color = marker.color = color;
		
		if(info)
		{
			transform.position = new Vector3(0.5f, infoPosition, 0f);
		}
		else
		{
			transform.position = CameraOperator.main.GetCurrentCamera().WorldToViewportPoint(target.position);
		}
		
		if(fade >= 0f)
		{
			fade -= Time.deltaTime;
			label.alpha = marker.alpha = Mathf.Max(0f, fade / FADE_TIME);
			if(fade <= 0f)
			{
				Destroy(gameObject);
			}
		}
	}
}
