/// <summary>
/// Serializable inspector entry that maps a game item id to its store ids and a consumable flag.
/// </summary>
[System.Serializable]
public class ProductData
{
    public string ItemId;
    public string AppleFreeId;
    public string ApplePaidId;
    public string BazaarId;
    public bool IsConsumable;
}
