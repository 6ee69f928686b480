// Stand-in for the MoreGamers ad SDK. There is no ad network here, so a banner request always
// fails to load.
using System;
using UnityEngine;

namespace MG.Enums
{
	public enum BannerSize { BANNER_BANNER }
}

namespace MG.Utils
{
	public static class Singleton<T> where T : new()
	{
		public static readonly T Instance = new T();
	}
}

namespace MG.Events
{
	public class EventBannerArgs : EventArgs
	{
		public string ClickURL;
		public Texture2D Image;
	}
}

public class MoreGamers
{
	public static event EventHandler<MG.Events.EventBannerArgs> OnBannerReceived;
	public static event EventHandler OnBannerFailedToLoad;

	public void banner (MG.Enums.BannerSize size)
	{
		if (OnBannerFailedToLoad != null)
			OnBannerFailedToLoad(this, EventArgs.Empty);
	}
}
