/*
 * Defines the store catalogue passed to SoomlaStore.Initialize: one no-ads good and five mode
 * unlocks. Each is a lifetime good bought once through the platform market as a non-consumable at
 * 0.99. ExampleWindow reads the static goods' ItemId to buy items, check balances and restore.
 * There are no currencies, currency packs or categories, so every item is bought with real money
 * through the market rather than with virtual coins.
 */
using UnityEngine;
using Soomla.Store;

namespace Soomla.Store.Example{
	public class ShapeTwistAssets : IStoreAssets {
		
		/** Static Final Members **/	
		public static VirtualGood NO_ADS_LTVG_SHAPE_TWIST_ANDROID = new LifetimeVG(
			"No Ads",                                                           // Name
			"No More Ads!",                                                 	// Description
			"com.alleria.shapetwist.noads",                              	// Product ID
			new PurchaseWithMarket(   	new MarketItem("com.alleria.shapetwist.noads", MarketItem.Consumable.NONCONSUMABLE, 0.99)));
		
		public int GetVersion() {
			return 3;
		}
		
		/// <summary>
		/// Empty, so PurchaseWithMarket is the only way any good can be bought.
		/// </summary>
		public VirtualCurrency[] GetCurrencies() {
			return new VirtualCurrency[]{};
		}
		
		/// <summary>
		/// Only the goods listed here are handed to the store, and setupItemsAffordability later
		/// iterates them through StoreInfo.Goods. NO_ADS_LTVG_SHAPE_TWIST_iOS is not among them.
		/// </summary>
		public VirtualGood[] GetGoods() {
			return new VirtualGood[] {NO_ADS_LTVG_SHAPE_TWIST_ANDROID, UNLOCK_EASY_MODE, UNLOCK_NORMAL_MODE, UNLOCK_HARD_MODE, UNLOCK_VERY_HARD_MODE, UNLOCK_IMPOSSIBLE_MODE};
		}
		
		public VirtualCurrencyPack[] GetCurrencyPacks () {
			return new VirtualCurrencyPack[] {};
		
		}

		/// <summary>
		/// The item ID and the market product ID are the same string, so one ID names both the
		/// inventory entry and the market product. BuyEasyMode repeats this literal in GiveItem.
		/// </summary>
		public static VirtualGood UNLOCK_EASY_MODE = new LifetimeVG(
			"Unlock Easy Mode",                                                // Name
			"Unlocks easy mode.",                                                	// Description
			"com.alleria.shapetwist.easymode",                            	// Product ID
			new PurchaseWithMarket(   	new MarketItem("com.alleria.shapetwist.easymode", MarketItem.Consumable.NONCONSUMABLE, 0.99)));
			
		/// <summary>
		/// BuyNormalMode passes this same ID as a literal to GetItemBalance and GiveItem, so a
		/// change here needs the same change there.
		/// </summary>
		public static VirtualGood UNLOCK_NORMAL_MODE = new LifetimeVG(
			"Unlock Normal Mode",                                               // Name
			"Unlocks normal mode.",                                                	// Description
			"com.alleria.shapetwist.normalmode",                             	// Product ID
			new PurchaseWithMarket(   	new MarketItem("com.alleria.shapetwist.normalmode", MarketItem.Consumable.NONCONSUMABLE, 0.99)));
			
		/// <summary>
		/// BuyHardMode repeats this ID literally in GiveItem.
		/// </summary>
		public static VirtualGood UNLOCK_HARD_MODE = new LifetimeVG(
			"Unlock Hard Mode",                                                // Name
			"Unlocks hard mode.",                                                	// Description
			"com.alleria.shapetwist.hardmode",                            	// Product ID
			new PurchaseWithMarket(   	new MarketItem("com.alleria.shapetwist.hardmode", MarketItem.Consumable.NONCONSUMABLE, 0.99)));
			
		/// <summary>
		/// BuyVeryHardMode repeats this ID literally in GiveItem.
		/// </summary>
		public static VirtualGood UNLOCK_VERY_HARD_MODE = new LifetimeVG(
			"Unlock Very Hard Mode",                                    	    // Name
			"Unlocks veru hard mode.",                                          	// Description
			"com.alleria.shapetwist.veryhardmode",                        	// Product ID
			new PurchaseWithMarket(   	new MarketItem("com.alleria.shapetwist.veryhardmode", MarketItem.Consumable.NONCONSUMABLE, 0.99)));
			
		/// <summary>
		/// BuyImpossibleMode repeats this ID literally in GiveItem.
		/// </summary>
		public static VirtualGood UNLOCK_IMPOSSIBLE_MODE = new LifetimeVG(
			"Unlock Impossible Mode",                                           // Name
			"Unlocks impossible mode.",                                            // Description
			"com.alleria.shapetwist.impossible",                          	// Product ID
			new PurchaseWithMarket(   	new MarketItem("com.alleria.shapetwist.impossible", MarketItem.Consumable.NONCONSUMABLE, 0.99)));

		/** Virtual Categories **/
		public VirtualCategory[] GetCategories() {
			// No categories are defined, so the goods are not grouped.
			return new VirtualCategory[] { };
		}
		
		/// <summary>
		/// Its item and product IDs are empty, and it is not returned by GetGoods, so it is not
		/// part of the catalogue given to the store.
		/// </summary>
		public static VirtualGood NO_ADS_LTVG_SHAPE_TWIST_iOS = new LifetimeVG(
			"No Ads",                                                           // Name
			"No More Ads!",                                                 	// Description
			"",                         	// Product ID
			new PurchaseWithMarket(   	new MarketItem("", MarketItem.Consumable.NONCONSUMABLE, 0.99)));
	}
}
