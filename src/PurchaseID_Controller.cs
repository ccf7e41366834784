using System;
using UnityEngine.Purchasing;

/// <summary>
/// One store product as set on AdsIds: its store id, how the store sells it and what it grants.
/// </summary>
[Serializable]
public class PurchaseID_Controller
{
    public string purchaseID;
    public ProductType purchaseableType;
    public ItemType itemType;
}

public enum ItemType
{
    Gold,
    Cash,
    UnlockAll,
    RemoveAds
}
