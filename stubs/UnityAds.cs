// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): no ad network; a video is always
// ready and is always watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Finished
	}

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		/// <summary>
		/// A video plays to its end within Show, so none is showing between calls.
		/// </summary>
		public static bool isShowing
		{
			get { return false; }
		}

		public static bool IsReady(string placementId)
		{
			return true;
		}

		public static void Show(string placementId, ShowOptions options)
		{
			Engine.Print("Unity Ads", placementId + " watched to the end");
			options.resultCallback?.Invoke(ShowResult.Finished);
		}
	}
}
