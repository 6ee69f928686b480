using UnityEngine;

using MG.Enums;
using MG.Utils;

/// <summary>
/// Requests one banner-sized ad, only when this component starts.
/// </summary>
public class Example : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		// Simple Banner Example
		// The MoreGamersListener script will be listening for the result.
		// This is optional and is just there to demonstrate the different outcomes.
		Singleton<MoreGamers>.Instance.banner( BannerSize.BANNER_BANNER );
	}
}
