/*
 * Keeps bgCamera active exactly while this menu object is enabled.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour 
{
	public GameObject bgCamera;
	
	void Start ()
	{
	
	}
	
	void OnEnable ()
	{
		bgCamera.SetActive(true);
	}
	
	void OnDisable ()
	{
		bgCamera.SetActive(false);
	}
	
	void Update ()
	{
	}
}
