// Stand-in for the Google Mobile Ads Unity SDK (GoogleMobileAds.Api): banners and interstitials that load at once (offline they fail to load) and only log instead of drawing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public enum AdPosition { Top, Bottom }

	public enum Gender { Unknown, Male, Female }

	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

	public class AdRequest
	{
		// What the builder was given, kept as is.
		public List<string> TestDevices { get; private set; }
		public List<string> Keywords { get; private set; }
		public Dictionary<string, string> Extras { get; private set; }
		public Gender Gender { get; private set; }
		public DateTime? Birthday { get; private set; }
		public bool? ChildDirected { get; private set; }

		AdRequest()
		{
			TestDevices = new List<string>();
			Keywords = new List<string>();
			Extras = new Dictionary<string, string>();
		}

		public class Builder
		{
			AdRequest request = new AdRequest();

			public Builder AddTestDevice(string deviceId) { request.TestDevices.Add(deviceId); return this; }
			public Builder AddKeyword(string keyword) { request.Keywords.Add(keyword); return this; }
			public Builder SetGender(Gender gender) { request.Gender = gender; return this; }
			public Builder SetBirthday(DateTime birthday) { request.Birthday = birthday; return this; }
			public Builder TagForChildDirectedTreatment(bool tag) { request.ChildDirected = tag; return this; }
			public Builder AddExtra(string key, string value) { request.Extras[key] = value; return this; }
			public AdRequest Build() { return request; }
		}
	}

	// Shared by both ad kinds: a load succeeds at once when online and the ad is not destroyed.
	public abstract class AdBase
	{
		// Nobody closes an ad or leaves the app in the stand-in, so these are never raised.
		#pragma warning disable 0067
		public event EventHandler<EventArgs> AdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> AdFailedToLoad;
		public event EventHandler<EventArgs> AdOpened;
		public event EventHandler<EventArgs> AdClosing;
		public event EventHandler<EventArgs> AdClosed;
		public event EventHandler<EventArgs> AdLeftApplication;
		#pragma warning restore 0067

		protected readonly string adUnitId;
		protected bool loaded;
		protected bool destroyed;

		protected AdBase(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		protected abstract string Kind { get; }

		public void LoadAd(AdRequest request)
		{
			string error = null;
			if (destroyed)
				error = "ad was destroyed";
			else if (Application.internetReachability == NetworkReachability.NotReachable)
				error = "no network connection";

			if (error != null)
			{
				loaded = false;
				Debug.Log(Kind + " failed to load: " + adUnitId + " (" + error + ")");
				if (AdFailedToLoad != null)
					AdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = error });
				return;
			}
			loaded = true;
			Debug.Log(Kind + " loaded: " + adUnitId);
			if (AdLoaded != null)
				AdLoaded(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			loaded = false;
			destroyed = true;
			Debug.Log(Kind + " destroyed: " + adUnitId);
		}

		protected void RaiseOpened()
		{
			if (AdOpened != null)
				AdOpened(this, EventArgs.Empty);
		}
	}

	public class BannerView : AdBase
	{
		public BannerView(string adUnitId, AdSize adSize, AdPosition position) : base(adUnitId)
		{
		}

		protected override string Kind { get { return "banner"; } }

		public bool IsShowing { get { return loaded && !destroyed; } }
	}

	public class InterstitialAd : AdBase
	{
		public static int ShownCount;

		public InterstitialAd(string adUnitId) : base(adUnitId)
		{
		}

		protected override string Kind { get { return "interstitial"; } }

		public bool IsLoaded()
		{
			return loaded && !destroyed;
		}

		// A loaded interstitial is used up by showing it; it needs a new LoadAd to show again.
		public void Show()
		{
			if (!IsLoaded())
			{
				Debug.Log("interstitial not ready: " + adUnitId);
				return;
			}
			loaded = false;
			ShownCount++;
			Debug.Log("interstitial shown: " + adUnitId);
			RaiseOpened();
		}

		public static void Reset()
		{
			ShownCount = 0;
		}
	}
}
