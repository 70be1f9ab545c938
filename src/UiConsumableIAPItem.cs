/*
 * One store row for a consumable: Initialize fills in the amount, price and description texts and
 * keeps the product id, which Buy passes to IAPManager's BuyProductID.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiConsumableIAPItem : MonoBehaviour {
    public Text amountText;
    public Text priceText;
    public Text descriptionText;
    private string purchasingID;

    public void Initialize(int amount, string price, string description, string id) {
        amountText.text = amount.ToString();
        priceText.text = price;
        descriptionText.text = description;
        purchasingID = id;
    }

    /// <summary>
    /// Called by the buy button.
    /// </summary>
    public void Buy() {
        Singleton<IAPManager>.Instance.BuyProductID(purchasingID);
    }
}
