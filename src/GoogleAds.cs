/*
 * Wraps Google Mobile Ads. Awake builds a bottom smart banner and an interstitial from the Android
 * unit ids, listens for the interstitial closing and starts loading it. Each close requests a new
 * ad so one can be ready for the next show. The banner loads a fresh ad each time it is shown.
 */
using System.Collections;
using GoogleMobileAds.Api;
using UnityEngine;

public class GoogleAds : Singleton<GoogleAds>
{
	BannerView bannerView;
	InterstitialAd interstitialAd;
 	
 	/// <summary>
 	/// In test mode every request names the simulator and deviceId as test devices.
 	/// </summary>
 	[SerializeField] bool enableTestMode = true;
	[SerializeField] string deviceId = string.Empty;
	[SerializeField] string androidBannerAdUnitId = string.Empty;
	[SerializeField] string androidInterstitialAdUnitId = string.Empty;

    protected GoogleAds() {}

	public void Awake()
	{
		bannerView = new BannerView(androidBannerAdUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		interstitialAd = new InterstitialAd(androidInterstitialAdUnitId);

		interstitialAd.OnAdClosed += HandleOnInterstitialAdClosed;

		requestInterstitialAd();
	}

	public void showBannerAd()
	{
		requestBannerAd();
		bannerView.Show();
	}

	public void hideBannerAd()
	{
		bannerView.Hide();
	}

	/// <summary>
	/// Waits startDelay seconds; if no ad has loaded by then nothing is shown and nothing is
	/// retried.
	/// </summary>
	public void showInterstitialAd(float startDelay)
	{
		StartCoroutine( _showInterstitialAd(startDelay) );
	}

	IEnumerator _showInterstitialAd(float startDelay)
	{
		yield return new WaitForSeconds(startDelay);
		if(interstitialAd.IsLoaded())
		{
            interstitialAd.Show ();
		}
	}

	void requestBannerAd()
	{
		if(enableTestMode)
		{
			bannerView.LoadAd(new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice(deviceId).Build());
		}
		else
		{
			bannerView.LoadAd(new AdRequest.Builder().Build());
		}
	}

	void requestInterstitialAd()
	{
		if(enableTestMode)
		{
			interstitialAd.LoadAd(new AdRequest.Builder().AddTestDevice("SIMULATOR").AddTestDevice(deviceId).Build());
		}
		else
		{
			interstitialAd.LoadAd(new AdRequest.Builder().Build());
		}
	}
	
	void HandleOnInterstitialAdClosed(object sender, System.EventArgs args)
	{
		requestInterstitialAd();
	}
}
