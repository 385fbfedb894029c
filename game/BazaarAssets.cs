/*
 * Supplies Soomla's store asset definitions for the Bazaar portals, built from StoreManager's
 * product list. Only market-purchasable items exist: currencies, goods and categories are empty,
 * consumable products become currency packs, and the rest become non-consumable items, each keyed
 * by its Bazaar id. It reads StoreManager.Instance and PortalManager.Instance, so both must be
 * awake before Soomla queries it.
 */
using UnityEngine;
using Soomla.Store;

public class BazaarAssets : IStoreAssets 
{
	
	VirtualCurrencyPack[] _consumablePacks;
	NonConsumableItem[] _nonConsumablePacks;

	public int GetVersion() 
	{
		return PortalManager.Instance.BundleVersionCode;
	}
	
	public VirtualCurrency[] GetCurrencies() 
	{
		return new VirtualCurrency[]{};
	}
	
	public VirtualGood[] GetGoods() 
	{
		return new VirtualGood[]{};
	}
	
	public VirtualCategory[] GetCategories() 
	{
		return new VirtualCategory[]{};
	}
	
	/// <summary>
	/// Makes two passes over ProductsArr with the same filter: the first sizes the array and the
	/// second fills it, so both conditions must stay identical. Example: products A (Bazaar id "x",
	/// consumable), B (empty id) and C ("y", non-consumable) give one pack, for A. B is skipped,
	/// and C goes to GetNonConsumableItems.
	/// </summary>
	public VirtualCurrencyPack[] GetCurrencyPacks() 
	{
		//count non empty bazaar id
		int counter = 0;
		for (int i = 0; i < StoreManager.Instance.ProductsArr.Length; i++)
		{
			if (string.IsNullOrEmpty(StoreManager.Instance.ProductsArr[i].BazaarId) == false && StoreManager.Instance.ProductsArr[i].IsConsumable)
				counter++;
		}

		//create store data
		_consumablePacks = new VirtualCurrencyPack[counter];
		int index = 0;
		for (int i = 0; i < StoreManager.Instance.ProductsArr.Length; i++)
		{
			// The Bazaar id fills both the item id and the market product id. The other text
			// fields are empty and the numeric fields are 0.
			if (string.IsNullOrEmpty(StoreManager.Instance.ProductsArr[i].BazaarId) == false && StoreManager.Instance.ProductsArr[i].IsConsumable)
				_consumablePacks[index++] = new VirtualCurrencyPack(string.Empty,string.Empty,StoreManager.Instance.ProductsArr[i].BazaarId,0,string.Empty,new PurchaseWithMarket(StoreManager.Instance.ProductsArr[i].BazaarId, 0));
		}

		return _consumablePacks;
	}
	
	/// <summary>
	/// Mirrors GetCurrencyPacks for products whose IsConsumable is false, each marked NONCONSUMABLE
	/// in its MarketItem.
	/// </summary>
	public NonConsumableItem[] GetNonConsumableItems() 
	{
		//count non empty bazaar id
		int counter = 0;
		for (int i = 0; i < StoreManager.Instance.ProductsArr.Length; i++)
		{
			if (string.IsNullOrEmpty(StoreManager.Instance.ProductsArr[i].BazaarId) == false && !StoreManager.Instance.ProductsArr[i].IsConsumable)
				counter++;
		}
		
		//create store data
		_nonConsumablePacks = new NonConsumableItem[counter];
		int index = 0;
		for (int i = 0; i < StoreManager.Instance.ProductsArr.Length; i++)
		{
			if (string.IsNullOrEmpty(StoreManager.Instance.ProductsArr[i].BazaarId) == false && !StoreManager.Instance.ProductsArr[i].IsConsumable)
				_nonConsumablePacks[index++] = new NonConsumableItem(string.Empty,string.Empty,StoreManager.Instance.ProductsArr[i].BazaarId,new PurchaseWithMarket(new MarketItem(StoreManager.Instance.ProductsArr[i].BazaarId, MarketItem.Consumable.NONCONSUMABLE, 0)));
		}

		return _nonConsumablePacks;
	}
}
