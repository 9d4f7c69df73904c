/*
 * Runs in-app purchases through SOOMLA for a no-ads good and five mode unlocks. Start attaches
 * handlers to StoreEvents, and each handler only sets a flag on the shared ReferenceManager. The
 * Buy and Restore methods read those flags right after calling the store, then clear them at the
 * end. A bought or restored good is mirrored into a PlayerPrefs key set to 1, and for no-ads the
 * AdManager banner and interstitial are destroyed. Mode purchases that get past the early checks
 * end by switching the game to LOADING.
 */
using UnityEngine;
using System.Collections;
using Soomla;
using Soomla.Store;
using System.Collections.Generic;
using System;

namespace Soomla.Store.Example{	
	public class ExampleWindow : MonoBehaviour {

		/// <summary>
		/// Shared flag holder that the handlers write and the purchase methods read and clear.
		/// Start assigns it from the singleton, replacing any inspector value, and every handler
		/// dereferences it.
		/// </summary>
		public ReferenceManager m_ReferenceManager;
		/// <summary>
		/// Maps each good ID to its CanAfford result. It is filled by setupItemsAffordability when
		/// the store reports it is initialized.
		/// </summary>
		Dictionary<string,bool> itemsAffordability;
		/// <summary>
		/// The first instance wins. Later copies remove only this component in Awake, not their
		/// GameObject.
		/// </summary>
		public static ExampleWindow s_Instance = null;
		/// <summary>
		/// Becomes _2X in Awake when the larger screen side exceeds 640 pixels, and otherwise keeps
		/// its initial value.
		/// </summary>
		public string fontSuffix = string.Empty;
		
		void Awake ()
		{
			// Only the first instance survives scene loads. A duplicate still runs the font check
			// below before its removal takes effect.
			if ( s_Instance == null )
			{
				s_Instance = this;
				DontDestroyOnLoad ( gameObject );
			}
			else
			{
				Destroy ( this );
			}

			// A 1080x1920 screen gives a max of 1920, which is above 640, so the suffix is _2X; a
			// 480x640 screen keeps the default.
			if (Mathf.Max(Screen.width, Screen.height) > 640) fontSuffix = "_2X";
		}
		
		/// <summary>
		/// Handlers are attached before SoomlaStore.Initialize so the initialized event can reach
		/// onSoomlaStoreInitialized.
		/// </summary>
		void Start () {
			print("START_EXAMPLE_WINDOW");
			m_ReferenceManager = g_SingletonMonoBehaviour<ReferenceManager>.g_Instance;
			//setting up mobile event handlers(onMarketPurchase etc...)
			StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
			StoreEvents.OnMarketPurchaseStarted += onMarketPurchaseStarted;
			StoreEvents.OnMarketPurchaseCancelled += onMarketPurchaseCancelled;
			StoreEvents.OnItemPurchaseStarted += onItemPurchaseStarted;
			StoreEvents.OnItemPurchased += onItemPurchased;
            StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStatrted;
            StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;
			StoreEvents.OnUnexpectedErrorInStore += onUnexpectedErrorInStore;


			// With no network the store is not initialized here. Each purchase method calls
			// Initialize again when Initialized is false.
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				print("NO INTERNET CONNECTION!!! --> SOOMLA_STORE_INIT"); return;
			}
			SoomlaStore.Initialize (new ShapeTwistAssets());
		}
		
		void Update () {

		}
		
		public void Init () {
		}
		
		public void DebugTheInstance () {
			print ("soomla is on");
		}
		
		/// <summary>
		/// Shows the platform spinner and finishes after one frame. The spinner itself keeps
		/// running until Handheld.StopActivityIndicator is called.
		/// </summary>
		IEnumerator StartActivityIndicator(){
			
			Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
			Handheld.StartActivityIndicator();
			yield return 0;
		}
		
		/// <summary>
		/// Hides the spinner. Every purchase path that starts the spinner calls this before it
		/// returns, including the paths where an exception is caught.
		/// </summary>
		void StopActivityInidcator(){
			StopCoroutine(StartActivityIndicator());
			Handheld.StopActivityIndicator();
		}
		
		/// <summary>
		/// Calls RestoreTransactions only if the restore-started flag is already set. If the
		/// finished flag is set, a positive no-ads balance becomes NoAds=1 and the ads are removed.
		/// The five mode checks run whatever the flags say, and they only add missing keys and
		/// never clear them. The Buy methods also call this when their key already exists.
		/// </summary>
		public void RestorePurchasedItems(){
			
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				print("NO INTERNET CONNECTION!!! --> SOOMLA_STORE_RESTORE_PURCHASE"); return;
			}
			
			if(SoomlaStore.Initialized == false){	SoomlaStore.Initialize(new ShapeTwistAssets());  }
			
			//Loading spinner
			StartCoroutine(StartActivityIndicator());		
			
			if(m_ReferenceManager.onRestoreTransactionsStatrted == true){	SoomlaStore.RestoreTransactions(); }
			
			//Checking restore onRestoreTransactionsFinished on(onUnexpectedError, onMarketPurchaseStarted, onMarketPurchaseCancelled)
			if(m_ReferenceManager.onRestoreTransactionsFinished == true)
			{
				//if balance of NOADS >0 assing called no more ads preference
				if(StoreInventory.GetItemBalance(ShapeTwistAssets.NO_ADS_LTVG_SHAPE_TWIST_ANDROID.ItemId) > 0)
				{
					// The HasKey guard keeps an existing NoAds value. The ads are destroyed either
					// way once the balance is positive.
					if(PlayerPrefs.HasKey("NoAds") == false) {	PlayerPrefs.SetInt("NoAds", 1); }
                    // The null checks let this run when no banner or interstitial is loaded.
                    if(g_SingletonMonoBehaviour<AdManager>.g_Instance.GetBanner () != null)
                    {
                        g_SingletonMonoBehaviour<AdManager>.g_Instance.DestroyBanner ();
                    }
                    if(g_SingletonMonoBehaviour<AdManager>.g_Instance.GetInterstitial () != null)
                    {
                        g_SingletonMonoBehaviour<AdManager>.g_Instance.DestroyInterstitial ();
                    }
					
				}
			}
			
			// Mode keys come from the inventory balance alone, so a balance of 1 with no EASY key
			// gives EASY=1.
			if(StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_EASY_MODE.ItemId) > 0)
			{
				if(PlayerPrefs.HasKey("EASY") == false) {	PlayerPrefs.SetInt("EASY", 1); }    				
			}
			
			if(StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_NORMAL_MODE.ItemId) > 0)
			{
				if(PlayerPrefs.HasKey("NORMAL") == false) {	PlayerPrefs.SetInt("NORMAL", 1); }    
			}
			
			if(StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_HARD_MODE.ItemId) > 0)
			{
				if(PlayerPrefs.HasKey("HARD") == false) {	PlayerPrefs.SetInt("HARD", 1); }    
			}
			
			if(StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_VERY_HARD_MODE.ItemId) > 0)
			{
				if(PlayerPrefs.HasKey("VERY HARD") == false) {	PlayerPrefs.SetInt("VERY HARD", 1); }    
			}
			
			if(StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_IMPOSSIBLE_MODE.ItemId) > 0)
			{
				if(PlayerPrefs.HasKey("IMPOSSIBLE") == false) {	PlayerPrefs.SetInt("IMPOSSIBLE", 1); }    
			}

			// Both restore flags are cleared so the next call needs fresh restore events and
			// cannot reuse this round's.
			m_ReferenceManager.onRestoreTransactionsStatrted = false;
			m_ReferenceManager.onRestoreTransactionsFinished = false;
			print("RESTORE___ADS_PREF_EXISTS --> " + PlayerPrefs.HasKey("NoAds"));
			print("RESTORE___ADS_SETTINGS --> " + PlayerPrefs.GetInt("NoAds"));
			print("RESTORE___ITEMZ  " + StoreInventory.GetItemBalance(ShapeTwistAssets.NO_ADS_LTVG_SHAPE_TWIST_ANDROID.ItemId));
			
			StopActivityInidcator();
		}

		/// <summary>
		/// Buys the no-ads good, then uses the event flags and the inventory balance to decide
		/// whether to set NoAds and remove ads. BuyItem is skipped while onUnexpectedError is true,
		/// and this class only ever sets that flag to true.
		/// </summary>
		public void NoMoreAds(){
		
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				print("NO INTERNET CONNECTION!!! --> SOOMLA_STORE_RESTORE_PURCHASE"); return;
			}
			
			if(SoomlaStore.Initialized == false){	SoomlaStore.Initialize(new ShapeTwistAssets());  }
			
			//Loading spinner
			StartCoroutine(StartActivityIndicator());		
			
			print("BUYNG NO MORE ADS");
			
			// Cleared before the check so a cancel from an earlier attempt does not block this
			// one. After this, the condition depends only on onUnexpectedError.
			m_ReferenceManager.onMarketPurchaseCancelled = false;
			if(m_ReferenceManager.onUnexpectedError == false && m_ReferenceManager.onMarketPurchaseCancelled == false)
			{	
				try { 
					//Buying Item
					StoreInventory.BuyItem(ShapeTwistAssets.NO_ADS_LTVG_SHAPE_TWIST_ANDROID.ItemId); 
					// Because && binds tighter than ||, this reads as started-and-onMarketPurchase
					// or started-and-onItemPurchased.
					if(m_ReferenceManager.onItemPurchaseStarted == true && m_ReferenceManager.onMarketPurchase == true || m_ReferenceManager.onItemPurchaseStarted == true && m_ReferenceManager.onItemPurchased == true)
					{
						if(PlayerPrefs.HasKey("NoAds") == false) 
						{	
							PlayerPrefs.SetInt("NoAds", 1); 
							if(g_SingletonMonoBehaviour<AdManager>.g_Instance.GetBanner () != null)
                            {
                                g_SingletonMonoBehaviour<AdManager>.g_Instance.DestroyBanner ();
                            }
                            if(g_SingletonMonoBehaviour<AdManager>.g_Instance.GetInterstitial () != null)
                            {
                                g_SingletonMonoBehaviour<AdManager>.g_Instance.DestroyInterstitial ();
                            }
						}
						else
						{
							// If NoAds already exists, the restore routine re-syncs every key from
							// inventory instead. It starts and stops its own spinner.
							RestorePurchasedItems();
						}
					}
					
					// A second path sets NoAds from a positive inventory balance even when no
					// purchase event flags were seen.
					if(PlayerPrefs.HasKey("NoAds") == false && StoreInventory.GetItemBalance(ShapeTwistAssets.NO_ADS_LTVG_SHAPE_TWIST_ANDROID.ItemId) > 0) 
					{	
						PlayerPrefs.SetInt("NoAds", 1); 
						if(g_SingletonMonoBehaviour<AdManager>.g_Instance.GetBanner () != null)
                        {
                            g_SingletonMonoBehaviour<AdManager>.g_Instance.DestroyBanner ();
                        }
                        if(g_SingletonMonoBehaviour<AdManager>.g_Instance.GetInterstitial () != null)
                        {
                            g_SingletonMonoBehaviour<AdManager>.g_Instance.DestroyInterstitial ();
                        }
					}
					
				}catch(Exception e){ 
					// Store exceptions are logged and not rethrown, so the flag reset and the
					// spinner stop below still run.
					Debug.LogError("SOOMLA/UNITY " + e.Message.ToString());  
				}
			}
			
			// The purchase flags are cleared for the next attempt. onMarketPurchaseCancelled and
			// onUnexpectedError are left as they are.
			m_ReferenceManager.onMarketPurchaseStarted = false;
			m_ReferenceManager.onMarketPurchase = false;
			m_ReferenceManager.onItemPurchaseStarted = false;
			m_ReferenceManager.onItemPurchased = false;
			print("BUY___ADS_PREF_EXISTS --> " + PlayerPrefs.HasKey("NoAds"));
			print("BUY___ADS_SETTINGS --> " + PlayerPrefs.GetInt("NoAds"));
			print("BUY___ITEMZ  " + StoreInventory.GetItemBalance(ShapeTwistAssets.NO_ADS_LTVG_SHAPE_TWIST_ANDROID.ItemId));
        
			StopActivityInidcator();
		}
		
		/// <summary>
		/// If EASY already exists, this grants one easy-mode good locally and returns, with no
		/// market call, spinner or state change. Otherwise it follows the NoMoreAds flow using the
		/// EASY key and the easy-mode good.
		/// </summary>
		public void BuyEasyMode(){
			
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				return;
			}
			
			if(SoomlaStore.Initialized == false){	SoomlaStore.Initialize(new ShapeTwistAssets());  }
			
			if(PlayerPrefs.HasKey("EASY").Equals(true))
			{
				// This literal matches the item ID of UNLOCK_EASY_MODE in ShapeTwistAssets.
				StoreInventory.GiveItem("com.alleria.shapetwist.easymode", 1);
				return;
			}
			
			//Loading spinner
			StartCoroutine(StartActivityIndicator());		
			
			m_ReferenceManager.onMarketPurchaseCancelled = false;
			if(m_ReferenceManager.onUnexpectedError == false && m_ReferenceManager.onMarketPurchaseCancelled == false)
			{	
				try { 
					//Buying Item
					StoreInventory.BuyItem(ShapeTwistAssets.UNLOCK_EASY_MODE.ItemId); 
					if(m_ReferenceManager.onItemPurchaseStarted == true && m_ReferenceManager.onMarketPurchase == true || m_ReferenceManager.onItemPurchaseStarted == true && m_ReferenceManager.onItemPurchased == true)
					{
						if(PlayerPrefs.HasKey("EASY") == false) 
						{	
							PlayerPrefs.SetInt("EASY", 1);
						}
						else
						{
							RestorePurchasedItems();
						}
					}
					
					if(PlayerPrefs.HasKey("EASY") == false && StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_EASY_MODE.ItemId) > 0) 
					{	
						PlayerPrefs.SetInt("EASY", 1);
					}
					
				}catch(Exception e){ 
					Debug.LogError("SOOMLA/UNITY " + e.Message.ToString());  
				}
			}
			
			m_ReferenceManager.onMarketPurchaseStarted = false;
			m_ReferenceManager.onMarketPurchase = false;
			m_ReferenceManager.onItemPurchaseStarted = false;
			m_ReferenceManager.onItemPurchased = false;
			print("BUY___EASY_EXISTS --> " + PlayerPrefs.HasKey("EASY"));
			print("BUY___EASY --> " + PlayerPrefs.GetInt("EASY"));
			print("BUY___EASY  " + StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_EASY_MODE.ItemId));
			
			StopActivityInidcator();
			// Reached after every market attempt, whether the purchase succeeded, was cancelled or
			// threw.
			g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetState( GameState.LOADING );
		}
		
		/// <summary>
		/// Same flow as BuyEasyMode, except for the local grant: it happens only when NORMAL exists
		/// and the balance is exactly 0.
		/// </summary>
		public void BuyNormalMode(){
			
			if(Application.internetReachability == NetworkReachability.NotReachable)	{	return;  }
			
			if(SoomlaStore.Initialized == false){	SoomlaStore.Initialize(new ShapeTwistAssets());  }
			
			
			if(PlayerPrefs.HasKey("NORMAL").Equals(true))	
			{	
				// With NORMAL set and a balance of 1, Equals(0) is false, so the code falls
				// through to a fresh market purchase.
				if(StoreInventory.GetItemBalance("com.alleria.shapetwist.normalmode").Equals(0))
				{
					StoreInventory.GiveItem("com.alleria.shapetwist.normalmode", 1);	return;
				}
			}
			
			//Loading spinner
			StartCoroutine(StartActivityIndicator());		
			
			m_ReferenceManager.onMarketPurchaseCancelled = false;
			if(m_ReferenceManager.onUnexpectedError == false && m_ReferenceManager.onMarketPurchaseCancelled == false)
			{	
				try { 
					//Buying Item
					StoreInventory.BuyItem(ShapeTwistAssets.UNLOCK_NORMAL_MODE.ItemId); 
					if(m_ReferenceManager.onItemPurchaseStarted == true && m_ReferenceManager.onMarketPurchase == true || m_ReferenceManager.onItemPurchaseStarted == true && m_ReferenceManager.onItemPurchased == true)
					{
						if(PlayerPrefs.HasKey("NORMAL") == false) 
						{	
							PlayerPrefs.SetInt("NORMAL", 1); 
						}
						else
						{
							RestorePurchasedItems();
						}
					}
					
					if(PlayerPrefs.HasKey("NORMAL") == false && StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_NORMAL_MODE.ItemId) > 0) 
					{	
						PlayerPrefs.SetInt("NORMAL", 1);
					}
					
				}catch(Exception e){ 
					Debug.LogError("SOOMLA/UNITY " + e.Message.ToString());  
				}
			}
			
			m_ReferenceManager.onMarketPurchaseStarted = false;
			m_ReferenceManager.onMarketPurchase = false;
			m_ReferenceManager.onItemPurchaseStarted = false;
			m_ReferenceManager.onItemPurchased = false;
			print("BUY___NORMAL_EXISTS --> " + PlayerPrefs.HasKey("NORMAL"));
			print("BUY___NORMAL --> " + PlayerPrefs.GetInt("NORMAL"));
			print("BUY___NORMAL  " + StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_NORMAL_MODE.ItemId));
		
			StopActivityInidcator();
			g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetState( GameState.LOADING );
		}
		
		/// <summary>
		/// Same flow as BuyEasyMode, using the HARD key and the hard-mode good.
		/// </summary>
		public void BuyHardMode(){
			
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				return;
			}
			
			if(SoomlaStore.Initialized == false){	SoomlaStore.Initialize(new ShapeTwistAssets());  }
			
			// An existing HARD key means a local grant and an early return, so LOADING is not set
			// on this path.
			if(PlayerPrefs.HasKey("HARD").Equals(true))
			{
				StoreInventory.GiveItem("com.alleria.shapetwist.hardmode", 1);
				return;
			}
			
			//Loading spinner
			StartCoroutine(StartActivityIndicator());		
			
			m_ReferenceManager.onMarketPurchaseCancelled = false;
			if(m_ReferenceManager.onUnexpectedError == false && m_ReferenceManager.onMarketPurchaseCancelled == false)
			{	
				try { 
					//Buying Item
					StoreInventory.BuyItem(ShapeTwistAssets.UNLOCK_HARD_MODE.ItemId); 
					if(m_ReferenceManager.onItemPurchaseStarted == true && m_ReferenceManager.onMarketPurchase == true || m_ReferenceManager.onItemPurchaseStarted == true && m_ReferenceManager.onItemPurchased == true)
					{
						if(PlayerPrefs.HasKey("HARD") == false) 
						{	
							PlayerPrefs.SetInt("HARD", 1); 
						}
						else
						{
							RestorePurchasedItems();
						}
					}
					
					if(PlayerPrefs.HasKey("HARD") == false && StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_HARD_MODE.ItemId) > 0) 
					{	
						PlayerPrefs.SetInt("HARD", 1);
					}
					
				}catch(Exception e){ 
					Debug.LogError("SOOMLA/UNITY " + e.Message.ToString());  
				}
			}
			
			m_ReferenceManager.onMarketPurchaseStarted = false;
			m_ReferenceManager.onMarketPurchase = false;
			m_ReferenceManager.onItemPurchaseStarted = false;
			m_ReferenceManager.onItemPurchased = false;
			print("BUY___NORMAL_EXISTS --> " + PlayerPrefs.HasKey("HARD"));
			print("BUY___NORMAL --> " + PlayerPrefs.GetInt("HARD"));
			print("BUY___NORMAL  " + StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_HARD_MODE.ItemId));
			
			StopActivityInidcator();
			g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetState( GameState.LOADING );
		}

		/// <summary>
		/// Same flow as BuyEasyMode, using the VERY HARD key and the very-hard-mode good.
		/// </summary>
		public void BuyVeryHardMode(){
			
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				return;
			}
			
			if(SoomlaStore.Initialized == false){	SoomlaStore.Initialize(new ShapeTwistAssets());  }
			
			// The key includes a space and has to match the key that RestorePurchasedItems writes.
			if(PlayerPrefs.HasKey("VERY HARD").Equals(true))
			{
				StoreInventory.GiveItem("com.alleria.shapetwist.veryhardmode", 1);
				return;
			}
			
			//Loading spinner
			StartCoroutine(StartActivityIndicator());		
			
			m_ReferenceManager.onMarketPurchaseCancelled = false;
			if(m_ReferenceManager.onUnexpectedError == false && m_ReferenceManager.onMarketPurchaseCancelled == false)
			{	
				try { 
					//Buying Item
					StoreInventory.BuyItem(ShapeTwistAssets.UNLOCK_VERY_HARD_MODE.ItemId); 
					if(m_ReferenceManager.onItemPurchaseStarted == true && m_ReferenceManager.onMarketPurchase == true || m_ReferenceManager.onItemPurchaseStarted == true && m_ReferenceManager.onItemPurchased == true)
					{
						if(PlayerPrefs.HasKey("VERY HARD") == false) 
						{	
							PlayerPrefs.SetInt("VERY HARD", 1); 
						}
						else
						{
							RestorePurchasedItems();
						}
					}
					
					if(PlayerPrefs.HasKey("VERY HARD") == false && StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_VERY_HARD_MODE.ItemId) > 0) 
					{	
						PlayerPrefs.SetInt("VERY HARD", 1);
					}
					
				}catch(Exception e){ 
					Debug.LogError("SOOMLA/UNITY " + e.Message.ToString());  
				}
			}
			
			m_ReferenceManager.onMarketPurchaseStarted = false;
			m_ReferenceManager.onMarketPurchase = false;
			m_ReferenceManager.onItemPurchaseStarted = false;
			m_ReferenceManager.onItemPurchased = false;
			print("BUY___V_HARD_EXISTS --> " + PlayerPrefs.HasKey("VERY HARD"));
			print("BUY___V_HARD --> " + PlayerPrefs.GetInt("VERY HARD"));
			print("BUY___V_HARD  " + StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_VERY_HARD_MODE.ItemId));
			
			StopActivityInidcator();
			g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetState( GameState.LOADING );
		}

		/// <summary>
		/// Same flow as BuyEasyMode, using the IMPOSSIBLE key and the impossible-mode good.
		/// </summary>
		public void BuyImpossibleMode(){
			
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				return;
			}
			
			if(SoomlaStore.Initialized == false){	SoomlaStore.Initialize(new ShapeTwistAssets());  }
			
			if(PlayerPrefs.HasKey("IMPOSSIBLE").Equals(true))
			{
				StoreInventory.GiveItem("com.alleria.shapetwist.impossible", 1);
				return;
			}
			
			//Loading spinner
			StartCoroutine(StartActivityIndicator());		
			
			m_ReferenceManager.onMarketPurchaseCancelled = false;
			if(m_ReferenceManager.onUnexpectedError == false && m_ReferenceManager.onMarketPurchaseCancelled == false)
			{	
				try { 
					//Buying Item
					StoreInventory.BuyItem(ShapeTwistAssets.UNLOCK_IMPOSSIBLE_MODE.ItemId); 
					if(m_ReferenceManager.onItemPurchaseStarted == true && m_ReferenceManager.onMarketPurchase == true || m_ReferenceManager.onItemPurchaseStarted == true && m_ReferenceManager.onItemPurchased == true)
					{
						if(PlayerPrefs.HasKey("IMPOSSIBLE") == false) 
						{	
							PlayerPrefs.SetInt("IMPOSSIBLE", 1); 
						}
						else
						{
							RestorePurchasedItems();
						}
					}
					
					if(PlayerPrefs.HasKey("IMPOSSIBLE") == false && StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_IMPOSSIBLE_MODE.ItemId) > 0) 
					{	
						PlayerPrefs.SetInt("IMPOSSIBLE", 1);
					}
					
				}catch(Exception e){ 
					Debug.LogError("SOOMLA/UNITY " + e.Message.ToString());  
				}
			}
			
			m_ReferenceManager.onMarketPurchaseStarted = false;
			m_ReferenceManager.onMarketPurchase = false;
			m_ReferenceManager.onItemPurchaseStarted = false;
			m_ReferenceManager.onItemPurchased = false;
			print("BUY___V_HARD_EXISTS --> " + PlayerPrefs.HasKey("IMPOSSIBLE"));
			print("BUY___V_HARD --> " + PlayerPrefs.GetInt("IMPOSSIBLE"));
			print("BUY___V_HARD  " + StoreInventory.GetItemBalance(ShapeTwistAssets.UNLOCK_IMPOSSIBLE_MODE.ItemId));
			
			StopActivityInidcator();
			g_SingletonMonoBehaviour<GameStateMachine>.g_Instance.SetState( GameState.LOADING );
		}

		/// <summary>
		/// Also clears the cancelled flag, so a new market flow starts out uncancelled.
		/// </summary>
		public void onMarketPurchaseStarted(PurchasableVirtualItem p_v_i){
			
			m_ReferenceManager.onMarketPurchaseStarted = true;
			m_ReferenceManager.onMarketPurchaseCancelled = false;
			
		}
		
		/// <summary>
		/// Every Buy success condition requires this flag, together with onMarketPurchase or
		/// onItemPurchased.
		/// </summary>
		public void onItemPurchaseStarted(PurchasableVirtualItem pvi){
			
			m_ReferenceManager.onItemPurchaseStarted = true;
		}
		
		/// <summary>
		/// Sets onMarketPurchase, which the Buy methods accept alongside onItemPurchaseStarted.
		/// </summary>
		public void onMarketPurchase(PurchasableVirtualItem p_v_i, string message, Dictionary<string, string> dictionary){
			
			m_ReferenceManager.onMarketPurchase = true;
			print ("________onMarketPurchase__________");
		}
		
		/// <summary>
		/// The Buy methods reset this flag just before they check it, so only a cancel after that
		/// reset blocks BuyItem.
		/// </summary>
		public void onMarketPurchaseCancelled(PurchasableVirtualItem p_v_i){
			print ("__________onMarketPurchaseCancelled___________");
			m_ReferenceManager.onMarketPurchaseCancelled = true;
		}

		/// <summary>
		/// Sets onItemPurchased, the second flag the Buy methods accept alongside
		/// onItemPurchaseStarted.
		/// </summary>
		public void onItemPurchased(PurchasableVirtualItem pvi, string payload){
			m_ReferenceManager.onItemPurchased = true;
		}
		
		/// <summary>
		/// Builds the affordability map once the store reports it is ready.
		/// </summary>
		public void onSoomlaStoreInitialized () {
			print ("______________onSoomlaStoreInitialized_____________");
			setupItemsAffordability();
		}
		
        /// <summary>
        /// Sets the flag whatever the success argument is. RestorePurchasedItems reads it before it
        /// syncs NoAds.
        /// </summary>
        public void onRestoreTransactionsFinished(bool success){
            print("______________onRestoreTransactionsFinished_____________");
            m_ReferenceManager.onRestoreTransactionsFinished = true;
        }
		
        /// <summary>
        /// RestorePurchasedItems calls RestoreTransactions only after this flag is true.
        /// </summary>
        public void onRestoreTransactionsStatrted(){
            print ("______________onRestoreTransactionsStatrted_____________");
            m_ReferenceManager.onRestoreTransactionsStatrted = true;
		}
		
        /// <summary>
        /// While this flag is true, every Buy method skips BuyItem, but the cleanup at the end
        /// still runs.
        /// </summary>
        public void onUnexpectedErrorInStore(string message){
            print ("______________onUnexpectedErrorInStore_____________");
            m_ReferenceManager.onUnexpectedError = true;
		}
		
		/// <summary>
		/// The map is rebuilt from scratch on each call. Dictionary.Add throws on a repeated key,
		/// so the IDs in StoreInfo.Goods must be unique.
		/// </summary>
		public void setupItemsAffordability () {
			itemsAffordability = new Dictionary<string, bool>();
			foreach (VirtualGood good in StoreInfo.Goods) {
				itemsAffordability.Add(good.ID, StoreInventory.CanAfford(good.ID));				
			}
		}
		
		public void WelcomeScreen() {
		}
		
		/// <summary>
		/// Starts the billing service in the background. goodsScreen stops it again.
		/// </summary>
		private void welcomeScreen() {
			SoomlaStore.StartIabServiceInBg();
		}
		
		private void goodsScreen() {
			SoomlaStore.StopIabServiceInBg();
		}
		
	}
}
