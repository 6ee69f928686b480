/*
 * Keeps one listener alive across scene loads. It stores the click URL and image of each received
 * banner and logs banner events when m_debug is set. Handlers are attached in OnEnable and removed
 * in OnDisable.
 */
using System;
using MG.Events;
using UnityEngine;

using MG.Enums;
using MG.Utils;

public class MoreGamersListener : MonoBehaviour 
{
	// Debug flag
	[SerializeField]
	private bool m_debug;

	private string m_URLToOpen;
	private Texture2D m_bannerTexture;
	
	void OnEnable()
	{
		MoreGamers.OnBannerReceived 	+= OnBannerReceivedHandler;
		MoreGamers.OnBannerFailedToLoad += OnBannerFailedToLoadHandler;
	}
	
	void OnDisable()
	{
		MoreGamers.OnBannerReceived 	-= OnBannerReceivedHandler;
		MoreGamers.OnBannerFailedToLoad -= OnBannerFailedToLoadHandler;
	}

	private static bool instanceCreated = false;
	
	void Awake ()
	{
		// A static flag makes later copies destroy themselves, so only the first instance
		// survives; the flag is not cleared anywhere here.
		if(instanceCreated) {
			Destroy(gameObject);
			return;
		}
		
		DontDestroyOnLoad(gameObject);
		instanceCreated = true;
		
		m_URLToOpen = null;
		m_bannerTexture = null;
	}
	
	void OnBannerReceivedHandler(object sender, EventBannerArgs args)
	{
		if(m_debug)
			Debug.Log("Banner received: "+args.ClickURL);

		// Each new banner overwrites the previous URL and texture.
		m_URLToOpen = args.ClickURL;
		m_bannerTexture = args.Image;
	}
	
	void OnBannerFailedToLoadHandler(object sender, EventArgs args)
	{
		if(m_debug)
			Debug.Log("Banner failed to load");
	}
}
