/*
 * Fills the in-app store with one item per consumable from IAPManager, each showing its currency
 * amount, localized price and product id. Items are built only when the panel is enabled with the
 * store initialized and the item list still empty, so this happens once. If the store is not
 * initialized, an error info panel is shown and nothing is built, so a later enable can try again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiStorePanel : MonoBehaviour {

    public UiConsumableIAPItem itemPrefab;
    public Transform itemContainer;
    public UiPanel panel;
    List<UiConsumableIAPItem> items = new List<UiConsumableIAPItem>();

    private void OnEnable()
    {
        bool storeInit = Singleton<IAPManager>.Instance.IsInitialized();
        if (storeInit && items.Count == 0)
        {
            foreach(PurchasableObject p in Singleton<IAPManager>.Instance.consumables)
            {
                UiConsumableIAPItem item = Instantiate(itemPrefab, itemContainer);
                item.Initialize(p.currencyAmount, Singleton<IAPManager>.Instance.getLocalizedPrize(p.purchasingID), "Unlock more upgrades!", p.purchasingID);
                items.Add(item);
            }
        }
        else if(!storeInit)
        {
            Singleton<UIManager>.Instance.activateInfoPanel("Store error", "In App Purchaser not initialized");
        }
    }

	private void Update () {
		
	}
}
