using System;

/// <summary>
/// A consumable of the store: its product id and the currency it gives.
/// </summary>
[Serializable]
public class PurchasableObject {
    public string purchasingID;
    public int currencyAmount;
}
