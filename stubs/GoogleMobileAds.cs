// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no ad network; each call prints
// one line. The plug-in's own types that the game ships (AdPosition and others) stay in src/.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public Builder AddTestDevice(string deviceId)
			{
				return this;
			}

			public AdRequest Build()
			{
				return new AdRequest();
			}
		}
	}

	public class BannerView
	{
		private readonly string adUnitId;

		/// <summary>
		/// The position is the game's own AdPosition (src/), taken as an Enum so that this assembly
		/// needs none of the game's.
		/// </summary>
		public BannerView(string adUnitId, AdSize adSize, Enum position)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			Engine.Print("Banner Ad", "requested from " + adUnitId);
		}

		public void Show()
		{
			Engine.Print("Banner Ad", "shown");
		}

		public void Hide()
		{
			Engine.Print("Banner Ad", "hidden");
		}
	}

	public class InterstitialAd
	{
		private readonly string adUnitId;
		private bool loaded;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public event EventHandler<EventArgs> OnAdClosed;

		public void LoadAd(AdRequest request)
		{
			loaded = true;
			Engine.Print("Interstitial Ad", "loaded from " + adUnitId);
		}

		/// <summary>
		/// True once loaded, false once shown.
		/// </summary>
		public bool IsLoaded()
		{
			return loaded;
		}

		/// <summary>
		/// The player closes it at once.
		/// </summary>
		public void Show()
		{
			loaded = false;
			Engine.Print("Interstitial Ad", "shown, then closed");
			OnAdClosed?.Invoke(this, EventArgs.Empty);
		}
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
	}

	public class CustomNativeEventArgs : EventArgs
	{
	}
}
