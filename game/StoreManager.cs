/*
 * Runs in-app purchases through Soomla on the Bazaar portals and reports results through static
 * events. Awake publishes Instance and creates the StoreEvents and CoreEvents objects. Start
 * initialises Soomla with BazaarAssets and wires its callbacks. PurchaseItem maps a game item id
 * to its Bazaar id and sends the item id as the payload. That payload returns in the purchase
 * callback and becomes the item reported by OnPurchaseFinishedEvent. A flag set between the
 * restore start and finish callbacks separates restored items from the final restore result.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;

public class StoreManager : MonoBehaviour
{
	/// <summary>
	/// BazaarAssets reads this list when Start initialises Soomla, so it must be filled before
	/// then.
	/// </summary>
	public ProductData[] ProductsArr;
	
	public delegate void PurchaseFinishedEvent(PurchaseState state, string itemId);
	public static event PurchaseFinishedEvent OnPurchaseFinishedEvent;

	public delegate void StoreFocusEvent(bool focus);
	public static event StoreFocusEvent OnStoreFocus;

	private static StoreManager _reference = null;
	
	/// <summary>
	/// _restoring is true between Soomla's restore start and finish callbacks.
	/// _isAnyBazaarPurchaseRestored records that at least one purchase arrived during a restore.
	/// </summary>
	private bool _restoring;
	private bool _isAnyBazaarPurchaseRestored;

	public static StoreManager Instance
	{
		get
		{
			return _reference;
		}
	}

	void Awake()
	{
		_reference = this;
		
		// Parented under this object so they share its place and lifetime in the hierarchy.
		StoreEvents storeEvents = new GameObject ("StoreEvents").AddComponent<StoreEvents> ();
		storeEvents.transform.parent = gameObject.transform;

		CoreEvents coreEvents = new GameObject ("CoreEvents").AddComponent<CoreEvents> ();
		coreEvents.transform.parent = gameObject.transform;
	}

	void Start()
	{
		// Other portals get no Soomla setup, and PurchaseItem does nothing for them either.
		if (PortalManager.MyPortal == PortalNames.Bazaar || PortalManager.MyPortal == PortalNames.PlayBazaar)
		{
			//Setup the Store
			SoomlaStore.Initialize(new BazaarAssets());

			// The payload is the ItemId that PurchaseItem passed to BuyMarketItem, so it is
			// forwarded as the game's item id.
			StoreEvents.OnMarketPurchase += (PurchasableVirtualItem pvi, string purchaseToken, string payload) => {
				onPurchaseSuccessful(payload);
			};

			StoreEvents.OnUnexpectedErrorInStore += (string message) => {
			};

			StoreEvents.OnMarketPurchaseCancelled += (PurchasableVirtualItem pvi) => {
			};

			StoreEvents.OnRestoreTransactionsStarted += delegate {
				_restoring = true;
			};

			// The end of a restore is reported, as RestoreSuccessful with an empty item, only if
			// the restore succeeded and some purchase came back while restoring. Otherwise no
			// event marks its end.
			StoreEvents.OnRestoreTransactionsFinished += (bool success) => {
				_restoring = false;
				if(success && _isAnyBazaarPurchaseRestored)
					onPurchaseFinished(true,true,string.Empty);
			};
		}
	}

	/// <summary>
	/// Finds the first product whose ItemId equals item, compared case-sensitively. An unknown id
	/// buys nothing.
	/// </summary>
	public void PurchaseItem(string item)
	{
		if (PortalManager.MyPortal == PortalNames.Bazaar || PortalManager.MyPortal == PortalNames.PlayBazaar)
		{
			for (int i = 0; i < ProductsArr.Length; i++)
			{
				if (ProductsArr[i].ItemId == item)
				{
					SoomlaStore.BuyMarketItem(ProductsArr[i].BazaarId, item);
					break;
				}
			}
		}
	}
	
	/// <summary>
	/// During a restore, each returned item is reported as PurchaseSuccessfulNoAlarm and flagged
	/// for the final restore event. A normal purchase reports PurchaseSuccessful and then raises
	/// OnStoreFocus with false.
	/// </summary>
	private void onPurchaseSuccessful(string item)
	{
		onPurchaseFinished(true,_restoring,item);

		if(_restoring)
			_isAnyBazaarPurchaseRestored = true;
		else
			setActivityView(false);
	}
	
	/// <summary>
	/// Maps the outcome to a state. Success without restore gives PurchaseSuccessful. Success with
	/// restore gives PurchaseSuccessfulNoAlarm for a named item, or RestoreSuccessful for an empty
	/// one. Failure gives RestoreFailed or PurchaseFailed. Nothing is computed when no listener is
	/// attached.
	/// </summary>
	private void onPurchaseFinished(bool success, bool restore, string item)
	{
		if (OnPurchaseFinishedEvent != null)
		{
			PurchaseState state;
			if (success)
			{
				if (restore)
				{
					if (string.IsNullOrEmpty(item))
						state = PurchaseState.RestoreSuccessful;
					else
						state = PurchaseState.PurchaseSuccessfulNoAlarm;
				}
				else
				{
					state = PurchaseState.PurchaseSuccessful;
				}
			}
			else
			{
				state = restore ? PurchaseState.RestoreFailed : PurchaseState.PurchaseFailed;
			}
			
			OnPurchaseFinishedEvent(state, item);
		}
	}
	
	private void setActivityView(bool focus)
	{
		if(OnStoreFocus != null)
			OnStoreFocus(focus);
	}

	public void AppleRestoreTransactions()
	{
	}
}
