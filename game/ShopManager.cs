/*
 * Runs the in-game shop. Item states, the coin balance and reward flags are kept in PlayerPrefs,
 * and every setter also refreshes the matching UI. Start builds a price display for each item,
 * restores saved states, makes sure one flag item is enabled, applies the rate reward and the
 * buttons for each portal, then listens for store purchases. Flag items exclude each other:
 * enabling one disables any other enabled flag and sets its bullet color on the fighter. A
 * ShopItems value is used directly as an index into ItemsDateArr and the enabled cache.
 */
using UnityEngine;

[System.Serializable]
public class ItemData {
    public int Price;
    public SpriteRenderer BackSprite;
    public Transform Icon;
    public string EnglishInfo;
    public string PersianInfo;

    [HideInInspector]
    public GameObject CoinObj;
    [HideInInspector]
    public GameObject PriceTextObj;
}

[System.Serializable]
public class FlagData {
    public ShopItems Item;
    public Color BulletColor = Color.white;
}

public class ShopManager : MonoBehaviour
{	
	public int VideoCoins;
    public int RateCoins;
    public int ScoreCoins;

    public Vector3 CoinPos;
    public Vector3 CoinTextPos;
    public Vector3 IconPosInInfoWindow;
    public Vector3 IconPosInShopMenu;

    public TextMesh UserCoinsText;
    public TextMesh EnglishInfo;
    public TextMesh PersianInfo;
    public TextMesh ItemPrice;
    public TextMesh VideoCoinsText;
    public TextMesh RateCoinsText;
    public TextMesh ScoreCoinsEnglishText;
    public TextMesh ScoreCoinsPersianText;

    public Transform CoinPrefab;
    public Transform CoinTextPrefab;
	public GameObject ItemInfoWindow;
    public GameObject RateBtnObj;
    public GameObject VideoAdBtnObj;
    public GameObject UnlockAllBtnObj;
    public GameObject FreeCoinsX2BtnObj;
    public GameObject PurchaseAreaObj;
    public GameObject RestorePurchasesBtnObj;    

    public string EnglishScoreCoinsString1;
    public string EnglishScoreCoinsString2;
    public string PersianScoreCoinsString1;
    public string PersianScoreCoinsString2;

    /// <summary>
    /// Indexed by ShopItemStates value, with one background color per state.
    /// </summary>
    public Color[] StateColors;
    public ItemData[] ItemsDateArr;
    public FlagData[] FlagItemsArr;
    
    private int _curItemInfo;
    /// <summary>
    /// Cache of which items are Purchased_Enabled. It is rebuilt in Start, and IsItemEnabled reads
    /// it, so it is valid only after Start.
    /// </summary>
    private bool[] _itemsEnabledArr;
	
	/************************************************/
    private static ShopManager _reference = null;

	public int ItemInfoIndex {
		get { return _curItemInfo; }
	}

    public static ShopManager Instance {
        get { return _reference; }
    }

    /************************************************/
    private void Awake()
	{
		_reference = this;

        // Assigning the property to itself runs the setter, which pushes the saved balance into
        // UserCoinsText.
        CoinsCount = CoinsCount;
		
		// The purchase area is hidden on the GooglePlay portal, and the restore button is kept
		// only on the Apple portal.
		if (PortalManager.MyPortal == PortalNames.GooglePlay) {
            PurchaseAreaObj.SetActive(false);
		}
		
		if (PortalManager.MyPortal != PortalNames.Apple) {
            RestorePurchasesBtnObj.SetActive(false);
		}

	}
    /************************************************/
    private void Start()
	{
		Transform bgTr, objTr;
		for (int i=0; i<ItemsDateArr.Length; i++){
			
			bgTr = ItemsDateArr[i].BackSprite.transform;

			// The coin icon and price label are placed under the background's parent, beside it,
			// at shared local positions.
			objTr = Instantiate(CoinPrefab);
			objTr.parent = bgTr.parent;
			objTr.localPosition = CoinPos;	
			ItemsDateArr[i].CoinObj = objTr.gameObject;
			
			objTr = Instantiate(CoinTextPrefab);
			objTr.parent = bgTr.parent;
			objTr.localPosition = CoinTextPos;
			objTr.GetComponent<TextMesh>().text = ItemsDateArr[i].Price.ToString();
			ItemsDateArr[i].PriceTextObj = objTr.gameObject;
						
			ItemsDateArr[i].Icon.localPosition = IconPosInShopMenu;
		}	

		// Sized from the ShopItems enum, and each index is cast back to ShopItems, so the enum
		// values must run 0 to n-1 with an ItemsDateArr entry for each.
		_itemsEnabledArr = new bool[System.Enum.GetNames(typeof(ShopItems)).Length];
        for(int i=0; i<_itemsEnabledArr.Length; i++) {
            // Re-applies each saved state so the visuals and the enabled cache match PlayerPrefs.
            SetItemState((ShopItems)i, GetItemState((ShopItems)i));
        }

        bool enableYellowFlag = true;
        // If no flag is enabled, YellowFlag becomes the default. Setting i to the length ends the
        // loop at the first enabled flag.
        for (int i=0; i<FlagItemsArr.Length; i++) {
            if (GetItemState(FlagItemsArr[i].Item) == ShopItemStates.Purchased_Enabled) {
                enableYellowFlag = false;i=FlagItemsArr.Length;
            }
        }
        if (enableYellowFlag) {
            SetItemState(ShopItems.YellowFlag, ShopItemStates.Purchased_Enabled);
        }

		// Assigning each property to itself refreshes the reward labels and hides buy buttons for
		// purchases already made.
		FreeCoinsX2 = FreeCoinsX2;
		UnlockAll = UnlockAll;
		
        /*** RATE OPEN ***/
		if (GameScene.Instance.RateOpend) {

			GameScene.Instance.RateOpend = false;

			// A rate reward is paid once per bundle version, only when the saved version is older.
			// With RateCoins 50 and FreeCoinsX2 owned, 100 coins are added.
			if (GameScene.Instance.LastRatedBundleVersion < 
			    PortalManager.Instance.BundleVersionCode) {

                AudioManager.Instance.PlaySFX((int)SFXjingles.RateAward,1.0f);
                CoinsCount += RateCoins * (FreeCoinsX2 ? 2 : 1);
                GameScene.Instance.LastRatedBundleVersion = PortalManager.Instance.BundleVersionCode;								  
                RateBtnObj.SetActive(false);
			}
		}
		
        /*** DISABLING RATE BTN ***/
        if (GameScene.Instance.LastRatedBundleVersion >=
            PortalManager.Instance.BundleVersionCode ||
            (PortalManager.MyPortal == PortalNames.Apple && 
             (int)(System.DateTime.Now.Ticks/System.TimeSpan.TicksPerDay) < PortalManager.Instance.AppleReleaseDay)){
			// Hidden once the current version has been rated, or on Apple before AppleReleaseDay.
			// The day is counted as whole days from DateTime.Now.Ticks divided by TicksPerDay.
			RateBtnObj.SetActive(false);
		}

        // Each Start adds 300 coins while the Unlimited key is 1.
        if (PlayerPrefs.GetInt("Unlimited",0)==1) {
            CoinsCount += 300;
		}

        /*** DISABLING VIDEO AD BTN ***/
		if (PortalManager.MyPortal == PortalNames.Amazon){
			VideoAdBtnObj.SetActive(false);
		}
        
        /*** STORE EVENTS ***/
        StoreManager.OnPurchaseFinishedEvent += StoreManager_OnPurchaseFinishedEvent;
        StoreManager.OnStoreFocus += StoreManager_OnStoreFocus;

	}
	/************************************************/
    private void StoreManager_OnPurchaseFinishedEvent(PurchaseState state, string itemId)
    {
        // Purchases and restores both go to purchaseSuccessful, and every other outcome is
        // ignored.
        switch (state) {
            case PurchaseState.Purchased: 
                purchaseSuccessful(itemId); 
                break;
            case PurchaseState.Restored: 
                purchaseSuccessful(itemId); 
                break;
            case PurchaseState.Declined: break;
            case PurchaseState.Error: break;
            case PurchaseState.Validation_Failed: break;
            default: break;
        }
    }
	/************************************************/
    private void purchaseSuccessful(string itemId)
    {
        // Any successful purchase or restore also turns ads off, whatever the item id is.
        RemoveAds = true;

        // An unknown id changes nothing beyond RemoveAds.
        switch (itemId) {
            case "coinx2": FreeCoinsX2 = true; break;
            case "coin1": CoinsCount += 3000; break;
            case "coin2": CoinsCount += 8000; break;
            case "unlockall": UnlockAll = true; break;
        }
    }
	/************************************************/
    private void StoreManager_OnStoreFocus(bool focus)
    {
    }
	/************************************************/
	public void SetItemState(ShopItems item, ShopItemStates state)
	{	
		// DISABLE PLANE'S ROTATION BULLET COLORS
		bool found = false;
        // This first pass only checks whether the item is a flag. Setting i to the length ends the
        // loop.
        for (int i=0; i<FlagItemsArr.Length; i++) {
            if (FlagItemsArr[i].Item == item) {
                found = true;i=FlagItemsArr.Length;
            }
        }

        // Enabling a flag sets its bullet color and disables any other enabled flag. The nested
        // call passes Purchased_Disabled, so it never enters this branch again.
        if (found && state == ShopItemStates.Purchased_Enabled) {
			
            for (int i=0; i<FlagItemsArr.Length; i++) {
				
                if (FlagItemsArr[i].Item == item) {
					
                    // i is the flag's position in FlagItemsArr and is passed as the fighter visual
                    // index.
                    GameScene.Instance.SetFighterVisual(i, FlagItemsArr[i].BulletColor);

                } else if (GetItemState(FlagItemsArr[i].Item) == ShopItemStates.Purchased_Enabled) {
					
                    SetItemState(FlagItemsArr[i].Item, ShopItemStates.Purchased_Disabled);					
                }
            }
		}
		
		// SETTING SHOP ITEM STATE VISUAL
		switch (state) {
		// NotPurchased keeps the price visible, while both purchased states hide the coin and
		// price.
		case ShopItemStates.NotPurchased:
			_itemsEnabledArr[(int)item] = false;
			break;
		case ShopItemStates.Purchased_Disabled:
			
			ItemsDateArr[(int)item].CoinObj.SetActive(false);
			ItemsDateArr[(int)item].PriceTextObj.SetActive(false);
			_itemsEnabledArr[(int)item] = false;
			break;
		case ShopItemStates.Purchased_Enabled:
			
			ItemsDateArr[(int)item].CoinObj.SetActive(false);
			ItemsDateArr[(int)item].PriceTextObj.SetActive(false);
			_itemsEnabledArr[(int)item] = true;
			break;
		}
		
		// CHANGING VISUAL OF BACKGROUND
		ItemsDateArr[(int)item].BackSprite.color = StateColors[(int)state];
		// Each state change is saved under the item's enum name, the same key GetItemState reads.
		PlayerPrefs.SetInt(item.ToString(),(int)state);
	}
	/************************************************/
	public void ShowItemInfo(ShopItems item)
	{
		_curItemInfo = (int)item;
		
		// Moves the icon into the info window. HideItemInfo uses the same _curItemInfo to move it
		// back.
		ItemsDateArr[_curItemInfo].Icon.parent = ItemInfoWindow.transform;
		ItemsDateArr[_curItemInfo].Icon.localPosition = IconPosInInfoWindow;
        EnglishInfo.text = ItemsDateArr[_curItemInfo].EnglishInfo;
        PersianInfo.text = ItemsDateArr[_curItemInfo].PersianInfo;
		ItemPrice.text = ItemsDateArr[_curItemInfo].Price.ToString();
		
		GameScene.Instance.ShopMenuObj.SetActive(false);
		ItemInfoWindow.SetActive(true);
	}
	/************************************************/
	public void HideItemInfo()
	{
		ItemsDateArr[_curItemInfo].Icon.parent = ItemsDateArr[_curItemInfo].BackSprite.transform.parent;
		ItemsDateArr[_curItemInfo].Icon.localPosition = IconPosInShopMenu;
		
		ItemInfoWindow.SetActive(false);
		GameScene.Instance.ShopMenuObj.SetActive(true);
	}
	/************************************************/
	public void BuyCurItem()
	{
        // Deducts the price and enables the item. For a flag item this also disables the other
        // flags.
        CoinsCount -= ItemsDateArr[_curItemInfo].Price;
        SetItemState((ShopItems)_curItemInfo, ShopItemStates.Purchased_Enabled);
	}
	/************************************************/
	public ShopItemStates GetItemState(ShopItems item)
	{	
		// Items never saved read as NotPurchased.
		return (ShopItemStates)PlayerPrefs.GetInt(item.ToString(),(int)ShopItemStates.NotPurchased);
	}
	/************************************************/
	public bool IsItemEnabled(ShopItems item)
	{	
		return _itemsEnabledArr[(int)item];
	}
	/************************************************/
	public int CoinsCount {
		get { return PlayerPrefs.GetInt("CoinsCount",0); }
		// Every write also refreshes the balance label.
		set { UserCoinsText.text = value.ToString();
		      PlayerPrefs.SetInt("CoinsCount",value); }
	}
	/************************************************/
	public bool UnlockAll {
		get { return PlayerPrefs.GetInt("UnlockAll",0) == 1; }
		// Moves only NotPurchased items to Purchased_Disabled, so items already enabled stay
		// enabled. It walks ItemsDateArr's indices cast to ShopItems.
		set { if (value) {
				for (int i=0; i<ItemsDateArr.Length; i++) {
					if (GetItemState((ShopItems)i) == ShopItemStates.NotPurchased) {
						SetItemState((ShopItems)i,ShopItemStates.Purchased_Disabled);
					}
				}
				UnlockAllBtnObj.SetActive(false);
			}
			PlayerPrefs.SetInt("UnlockAll", value ? 1 : 0); }
	}
	/************************************************/
	public bool FreeCoinsX2 {
		get { return PlayerPrefs.GetInt("FreeCoinsX2",0) == 1; }
		// Labels show the doubled reward when value is true, so VideoCoins 25 displays as 50.
		set { RateCoinsText.text = (RateCoins*(value ? 2 : 1)).ToString();
			  VideoCoinsText.text = (VideoCoins*(value ? 2 : 1)).ToString(); 
              ScoreCoinsEnglishText.text = value ? EnglishScoreCoinsString2 : EnglishScoreCoinsString1; 
              ScoreCoinsPersianText.text = value ? PersianScoreCoinsString2 : PersianScoreCoinsString1; 
			  // Setting false saves the flag but does not show the button again.
			  if (value) {
					FreeCoinsX2BtnObj.SetActive(false);
				}
			  PlayerPrefs.SetInt("FreeCoinsX2", value ? 1 : 0); }
	}
	/************************************************/
	public bool RemoveAds {
		get { return PlayerPrefs.GetInt("RemoveAds",0) == 1; }
		set { PlayerPrefs.SetInt("RemoveAds", value ? 1 : 0); }
	}
	/************************************************/
}
