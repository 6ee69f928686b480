// Stand-in for the analytics plugin: a hit is written to the log instead of being sent.
using UnityEngine;

public class Analytics
{
	public static Analytics gua = new Analytics();

	public void sendEventHit (string category, string action, string label, int value)
	{
		Debug.Log("Analytics: " + category + " / " + action + " / " + label + " / " + value);
	}
}
