/*
 * Declares a native-ad loader that loads from an AdRequest and reports through a
 * custom-template-loaded event or a failure event.
 */
using System;

namespace GoogleMobileAds.Common
{
    internal interface IAdLoaderClient
    {
        event EventHandler<GoogleMobileAds.Api.CustomNativeEventArgs> onCustomNativeTemplateAdLoaded;
        void LoadAd(GoogleMobileAds.Api.AdRequest request);
        event EventHandler<GoogleMobileAds.Api.AdFailedToLoadEventArgs> OnAdFailedToLoad;
    }
}
