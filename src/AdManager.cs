using UnityEngine;
using System;
using GoogleMobileAds.Api;

public class AdManager : MonoBehaviour {


	private BannerView bannerView;

	private InterstitialAd interstitial;

	


	public BannerView GetBanner(){
		return this.bannerView;
	}

	public InterstitialAd GetInterstitial(){
		return this.interstitial;
	}

	public void DestroyBanner(){
		bannerView.Destroy ();
		bannerView = null;
	}

	public void DestroyInterstitial(){
		interstitial.Destroy ();
	}
		

	//BANNERCOOOODE TO SHOW BANNER
	public void RequestBanner(){


		#if UNITY_IOS || UNITY_ANDROID


		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			print("NO INTERNET CONNECTION!!! --> BANNER REQUEST");
			return;
		}

		// BANNER_ID



		#if UNITY_ANDROID
		string adUnitId = "INSERT_ANDROID_BANNER_AD_UNIT_ID_HERE";
		#elif UNITY_IOS
		string adUnitId = "INSERT_IOS_BANNER_AD_UNIT_ID_HERE";
		#else
		string adUnitId = "unexpected_platform";
		#endif


		
		// Create a smart banner at the bottom of the screen.
		bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
		// Register for ad events.
		bannerView.AdLoaded += this.HandleAdLoaded;
		bannerView.AdFailedToLoad += this.HandleAdFailedToLoad;
		bannerView.AdOpened += this.HandleAdOpened;
		bannerView.AdClosing += this.HandleAdClosing;
		bannerView.AdClosed += this.HandleAdClosed;
		bannerView.AdLeftApplication += this.HandleAdLeftApplication;

		bannerView.LoadAd(createAdRequest());


		#endif

	}

	//INTERSTITIAL CODE TO SHOW ANDS
	public void RequestInterstitial(){
		#if UNITY_IOS || UNITY_ANDROID


		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			print("NO INTERNET CONNECTION!!! --> INTERSTITIAL_REQUEST");
			return;
		}

		#if UNITY_ANDROID
		string adUnitId = "INSERT_ANDROID_INTERSTITIAL_AD_UNIT_ID_HERE";
		#elif UNITY_IOS
		string adUnitId = "INSERT_IOS_INTERSTITIAL_AD_UNIT_ID_HERE";
		#else
		string adUnitId = "unexpected_platform";
		#endif

		// Initialize an InterstitialAd.
		this.interstitial = new InterstitialAd(adUnitId);

		// Register for ad events.
		this.interstitial.AdLoaded += HandleInterstitialLoaded;
		this.interstitial.AdFailedToLoad += HandleInterstitialFailedToLoad; 
		this.interstitial.AdOpened += HandleInterstitialOpened;
		this.interstitial.AdClosing += HandleInterstitialClosing;
		this.interstitial.AdClosed += HandleInterstitialClosed;
		this.interstitial.AdLeftApplication += HandleInterstitialLeftApplication;

		// Load an interstitial ad
		this.interstitial.LoadAd(createAdRequest());
		#endif
	}
		


	private AdRequest createAdRequest(){
		
		return new AdRequest.Builder()
			.AddTestDevice(SystemInfo.deviceUniqueIdentifier)
			.AddKeyword("bla")
			.SetGender(Gender.Male)
			.SetBirthday(new DateTime(1985, 1, 1))
			.TagForChildDirectedTreatment(false)
			.AddExtra("color_bg", "9B30FF")
			.Build();
	}

	//INTERSTITIAL SPECIFIC CODE

	public void ShowInterstitial(){
		if (interstitial != null && interstitial.IsLoaded()) {
			this.interstitial.Show();
		} else {
			print("Interstitial is not ready yet.");
		}
	}
		

	//BANNER_SPECIFIC_CODE
	#region Banner callback handlers

	public void HandleAdLoaded(object sender, EventArgs args)
	{
		print("HandleAdLoaded event received.");

	}


	public void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print("HandleFailedToReceiveAd event received with message: "
			+ args.Message);
	}

	public void HandleAdOpened(object sender, EventArgs args)
	{
		print("HandleAdOpened event received");
	}

	void HandleAdClosing(object sender, EventArgs args)
	{
		print("HandleAdClosing event received");
	}

	public void HandleAdClosed(object sender, EventArgs args)
	{
		print("HandleAdClosed event received");
	}

	public void HandleAdLeftApplication(object sender, EventArgs args)
	{
		print("HandleAdLeftApplication event received");
		bannerView.AdLoaded -= this.HandleAdLoaded;
		bannerView.AdFailedToLoad -= this.HandleAdFailedToLoad;
		bannerView.AdOpened -= this.HandleAdOpened;
		bannerView.AdClosing -= this.HandleAdClosing;
		bannerView.AdClosed -= this.HandleAdClosed;
		bannerView.AdLeftApplication -= this.HandleAdLeftApplication;
		bannerView.Destroy ();

		print ("CLEANED_UP_BANNER");

	}
	#endregion


	//INTERSTITIAL_SPECIFIC_CODE
	#region Interstitial callback handlers

	public void HandleInterstitialLoaded(object sender, EventArgs args)
	{
		print("HandleInterstitialLoaded event received.");

	}


	public void HandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args)
	{
		print( "HandleInterstitialFailedToLoad event received with message: "
			+ args.Message);
	}

	public void HandleInterstitialOpened(object sender, EventArgs args)
	{
		print("HandleInterstitialOpened event received");
	}

	void HandleInterstitialClosing(object sender, EventArgs args)
	{
		print("HandleInterstitialClosing event received");
	}

	public void HandleInterstitialClosed(object sender, EventArgs args)
	{
		print("HandleInterstitialClosed event received");
	}

	public void HandleInterstitialLeftApplication(object sender, EventArgs args)
	{
		print ("HandleInterstitialLeftApplication event received");
		interstitial.AdLoaded -= this.HandleInterstitialLoaded;
		interstitial.AdFailedToLoad -= this.HandleInterstitialFailedToLoad;
		interstitial.AdOpened -= this.HandleInterstitialOpened;
		interstitial.AdClosing -= this.HandleInterstitialClosing;
		interstitial.AdClosed -= this.HandleInterstitialClosed;
		interstitial.AdLeftApplication -= this.HandleInterstitialLeftApplication;
		interstitial.Destroy ();

		print ("CLEANED_UP_INTERSTITIAL");
	}
	#endregion



	public InterstitialAd GetGADInterstitial(){
		return interstitial;
	}

	}
