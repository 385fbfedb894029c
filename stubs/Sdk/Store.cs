// Stand-in for the Soomla store SDK (not the real SDK; no market is reached). Initialize keeps
// the catalog that the assets give; a purchase is always answered unpaid (cancelled). Only a
// caller's own raise of StoreEvents.OnMarketPurchase reports a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla
{
	public class CoreEvents : MonoBehaviour { }
}

namespace Soomla.Store
{
	public interface IStoreAssets
	{
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
		NonConsumableItem[] GetNonConsumableItems();
	}

	public class VirtualCurrency { }
	public class VirtualGood { }
	public class VirtualCategory { }

	public class MarketItem
	{
		public enum Consumable { NONCONSUMABLE, CONSUMABLE, SUBSCRIPTION }

		public string ProductId;
		public Consumable consumable;

		/// <summary>
		/// This stub drops the price, unlike Soomla's MarketItem, which keeps it as Price.
		/// </summary>
		public MarketItem(string productId, Consumable consumable, double price)
		{
			ProductId = productId;
			this.consumable = consumable;
		}
	}

	public class PurchaseType { }

	public class PurchaseWithMarket : PurchaseType
	{
		public MarketItem MarketItem;
		public PurchaseWithMarket(string productId, double price) : this(new MarketItem(productId, MarketItem.Consumable.CONSUMABLE, price)) { }
		public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
	}

	public class PurchasableVirtualItem
	{
		public string ItemId;
		public PurchaseType PurchaseType;

		public PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
		{
			ItemId = itemId;
			PurchaseType = purchaseType;
		}
	}

	public class VirtualCurrencyPack : PurchasableVirtualItem
	{
		/// <summary>
		/// The amount and the currency id are ignored here, unlike Soomla's VirtualCurrencyPack,
		/// which keeps them.
		/// </summary>
		public VirtualCurrencyPack(string name, string description, string itemId, int currencyAmount, string currencyItemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class NonConsumableItem : PurchasableVirtualItem
	{
		public NonConsumableItem(string name, string description, string itemId, PurchaseType purchaseType)
			: base(name, description, itemId, purchaseType) { }
	}

	public class StoreEvents : MonoBehaviour
	{
		public static Action<PurchasableVirtualItem, string, string> OnMarketPurchase = delegate { };
		public static Action<string> OnUnexpectedErrorInStore = delegate { };
		public static Action<PurchasableVirtualItem> OnMarketPurchaseCancelled = delegate { };
		public static Action OnRestoreTransactionsStarted = delegate { };
		public static Action<bool> OnRestoreTransactionsFinished = delegate { };
	}

	public static class SoomlaStore
	{
		private static readonly List<PurchasableVirtualItem> _catalog = new List<PurchasableVirtualItem>();

		public static void Initialize(IStoreAssets assets)
		{
			_catalog.Clear();
			_catalog.AddRange(assets.GetCurrencyPacks());
			_catalog.AddRange(assets.GetNonConsumableItems());
		}

		// Nothing is paid here: every purchase ends cancelled.
		public static void BuyMarketItem(string productId, string payload)
		{
			PurchasableVirtualItem item = _catalog.Find(i => ((PurchaseWithMarket)i.PurchaseType).MarketItem.ProductId == productId);
			if (item == null)
			{
				Console.WriteLine("[store] no product " + productId);
				if (StoreEvents.OnUnexpectedErrorInStore != null)
					StoreEvents.OnUnexpectedErrorInStore("no product " + productId);
				return;
			}
			Console.WriteLine("[store] purchase of " + productId + " not paid: cancelled");
			if (StoreEvents.OnMarketPurchaseCancelled != null)
				StoreEvents.OnMarketPurchaseCancelled(item);
		}

		internal static void Reset() { _catalog.Clear(); }
	}
}
