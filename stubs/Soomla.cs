// Stand-in for the SOOMLA Store Unity SDK (Soomla.Store): an in-memory store whose billing market answers "not paid" unless a test sets SoomlaStore.MarketPays.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	/// <summary>
	/// These three classes are empty in this stub, whereas in SOOMLA they are virtual items that
	/// carry data such as names and item ids.
	/// </summary>
	public class VirtualCurrency { }

	public class VirtualCurrencyPack { }

	public class VirtualCategory { }

	public class MarketItem
	{
		public enum Consumable { NONCONSUMABLE, CONSUMABLE, SUBSCRIPTION }

		public string ProductId { get; private set; }
		public Consumable IsConsumable { get; private set; }
		public double Price { get; private set; }

		public MarketItem(string productId, Consumable consumable, double price)
		{
			ProductId = productId;
			IsConsumable = consumable;
			Price = price;
		}
	}

	public abstract class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem { get; private set; }

		public PurchaseWithMarket(MarketItem marketItem)
		{
			MarketItem = marketItem;
		}
	}

	public abstract class PurchasableVirtualItem
	{
		public string Name { get; private set; }
		public string Description { get; private set; }
		public string ItemId { get; private set; }
		public string ID { get { return ItemId; } }
		public PurchaseType PurchaseType { get; private set; }

		protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
		{
			Name = name;
			Description = description;
			ItemId = itemId;
			PurchaseType = purchaseType;
		}
	}

	public abstract class VirtualGood : PurchasableVirtualItem
	{
		protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public class LifetimeVG : VirtualGood
	{
		public LifetimeVG(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType)
		{
		}
	}

	public static class StoreEvents
	{
		public static event Action OnSoomlaStoreInitialized;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
		public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled;
		public static event Action<PurchasableVirtualItem> OnItemPurchaseStarted;
		public static event Action<PurchasableVirtualItem, string> OnItemPurchased;
		public static event Action OnRestoreTransactionsStarted;
		public static event Action<bool> OnRestoreTransactionsFinished;
		public static event Action<string> OnUnexpectedErrorInStore;

		internal static void Clear()
		{
			OnSoomlaStoreInitialized = null;
			OnMarketPurchaseStarted = null;
			OnMarketPurchaseCancelled = null;
			OnItemPurchaseStarted = null;
			OnItemPurchased = null;
			OnRestoreTransactionsStarted = null;
			OnRestoreTransactionsFinished = null;
			OnUnexpectedErrorInStore = null;
		}

		// Each raise logs first, then calls the subscribers.
		internal static void SoomlaStoreInitialized()
		{
			Debug.Log("store event: SoomlaStoreInitialized");
			if (OnSoomlaStoreInitialized != null) OnSoomlaStoreInitialized();
		}

		internal static void MarketPurchaseStarted(PurchasableVirtualItem item)
		{
			Debug.Log("store event: MarketPurchaseStarted " + item.ItemId);
			if (OnMarketPurchaseStarted != null) OnMarketPurchaseStarted(item);
		}

		internal static void MarketPurchaseCancelled(PurchasableVirtualItem item)
		{
			Debug.Log("store event: MarketPurchaseCancelled " + item.ItemId);
			if (OnMarketPurchaseCancelled != null) OnMarketPurchaseCancelled(item);
		}

		internal static void ItemPurchaseStarted(PurchasableVirtualItem item)
		{
			Debug.Log("store event: ItemPurchaseStarted " + item.ItemId);
			if (OnItemPurchaseStarted != null) OnItemPurchaseStarted(item);
		}

		internal static void ItemPurchased(PurchasableVirtualItem item, string payload)
		{
			Debug.Log("store event: ItemPurchased " + item.ItemId);
			if (OnItemPurchased != null) OnItemPurchased(item, payload);
		}

		internal static void RestoreTransactionsStarted()
		{
			Debug.Log("store event: RestoreTransactionsStarted");
			if (OnRestoreTransactionsStarted != null) OnRestoreTransactionsStarted();
		}

		internal static void RestoreTransactionsFinished(bool success)
		{
			Debug.Log("store event: RestoreTransactionsFinished " + success);
			if (OnRestoreTransactionsFinished != null) OnRestoreTransactionsFinished(success);
		}

		internal static void UnexpectedErrorInStore(string message)
		{
			Debug.Log("store event: UnexpectedErrorInStore " + message);
			if (OnUnexpectedErrorInStore != null) OnUnexpectedErrorInStore(message);
		}
	}

	public static class StoreInfo
	{
		public static readonly List<VirtualGood> Goods = new List<VirtualGood>();

		internal static VirtualGood Find(string itemId)
		{
			foreach (VirtualGood good in Goods)
			{
				if (good.ItemId == itemId)
					return good;
			}
			return null;
		}
	}

	public static class SoomlaStore
	{
		// Whether the billing market takes the money. Only a test's own call may set this;
		// nothing in the game or the host does, so by default every purchase is cancelled.
		public static bool MarketPays;

		public static bool Initialized { get; private set; }

		// Ids of non-consumable goods the market has been paid for; these are what a restore brings back.
		static readonly HashSet<string> marketPurchases = new HashSet<string>();

		public static void Initialize(IStoreAssets assets)
		{
			StoreInfo.Goods.Clear();
			StoreInfo.Goods.AddRange(assets.GetGoods());
			Initialized = true;
			Debug.Log("store initialized with " + StoreInfo.Goods.Count + " goods (assets version " + assets.GetVersion() + ")");
			StoreEvents.SoomlaStoreInitialized();
			RestoreTransactions();
		}

		public static void RestoreTransactions()
		{
			StoreEvents.RestoreTransactionsStarted();
			foreach (string itemId in marketPurchases)
			{
				if (StoreInventory.GetItemBalance(itemId) < 1)
					StoreInventory.GiveItem(itemId, 1);
			}
			StoreEvents.RestoreTransactionsFinished(true);
		}

		public static void StartIabServiceInBg()
		{
			// This stub only logs here; in SOOMLA this call keeps the Android billing service
			// bound while the app is in the background.
			Debug.Log("billing service started in background");
		}

		public static void StopIabServiceInBg()
		{
			Debug.Log("billing service stopped in background");
		}

		// The market's side of a purchase: answers whether it was paid, and records a paid non-consumable.
		internal static bool MarketBuy(MarketItem marketItem, string itemId)
		{
			if (!MarketPays)
				return false;
			if (marketItem.IsConsumable == MarketItem.Consumable.NONCONSUMABLE)
				marketPurchases.Add(itemId);
			return true;
		}

		public static void Reset()
		{
			Initialized = false;
			StoreInfo.Goods.Clear();
			StoreInventory.Clear();
			marketPurchases.Clear();
			MarketPays = false;
			StoreEvents.Clear();
		}
	}

	public static class StoreInventory
	{
		static readonly Dictionary<string, int> balances = new Dictionary<string, int>();

		public static void BuyItem(string itemId)
		{
			VirtualGood good = StoreInfo.Find(itemId);
			if (good == null)
			{
				StoreEvents.UnexpectedErrorInStore("unknown item id: " + itemId);
				return;
			}
			PurchaseWithMarket market = good.PurchaseType as PurchaseWithMarket;
			if (market == null)
			{
				StoreEvents.UnexpectedErrorInStore("item is not sold through the market: " + itemId);
				return;
			}
			// The market answers at once from MarketPays, so the whole purchase, including all its
			// events, finishes inside this call. In SOOMLA, a market purchase goes through the
			// store's purchase screen and completes later through events.
			StoreEvents.MarketPurchaseStarted(good);
			if (!SoomlaStore.MarketBuy(market.MarketItem, itemId))
			{
				StoreEvents.MarketPurchaseCancelled(good);
				return;
			}
			// The good is given before OnItemPurchased, so its subscribers already see the new balance.
			StoreEvents.ItemPurchaseStarted(good);
			GiveItem(itemId, 1);
			StoreEvents.ItemPurchased(good, "");
		}

		public static void GiveItem(string itemId, int amount)
		{
			balances[itemId] = GetItemBalance(itemId) + amount;
			Debug.Log("gave " + amount + " of " + itemId + ", balance " + balances[itemId]);
		}

		public static int GetItemBalance(string itemId)
		{
			int balance;
			return balances.TryGetValue(itemId, out balance) ? balance : 0;
		}

		// A market good is affordable as far as the store can tell: the market decides at purchase time.
		public static bool CanAfford(string itemId)
		{
			VirtualGood good = StoreInfo.Find(itemId);
			return good != null && good.PurchaseType is PurchaseWithMarket;
		}

		internal static void Clear()
		{
			balances.Clear();
		}
	}
}
