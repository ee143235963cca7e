/*
 * Plays the "video" Unity Ads placement if ready and none is showing; otherwise the callback is
 * never invoked.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using System;

public static class UnityAds
{
    public static void ShowAd(Action<ShowResult> resultCallback)
    {
		if (!Advertisement.isShowing && Advertisement.IsReady("video"))
		{
			ShowOptions options = new ShowOptions();
			options.resultCallback += resultCallback;

			Advertisement.Show("video", options);
		}
    }
}
