/*
 * Shows the player's currency on a count-up text. On enable and start it counts up silently from
 * zero to the current amount, while refreshCurrentCoins animates from the previously set value to
 * the new amount with tick sounds.
 */
using System.Collections; using System.Collections.Generic; using UnityEngine; using UnityEngine.UI; public class UiSetTextToCurrency : MonoBehaviour {

    public UiTextCountToValue txt;

    private void OnEnable()
    {
        updateCurrentCoins();
    }

    private void Start()
    {
        updateCurrentCoins();
    }

    public void updateCurrentCoins()
    {
        txt.setValueSilent(Singleton<MainManager>.Instance.getCurrency());
        Debug.Log("Setting coins to: " + Singleton<MainManager>.Instance.getCurrency());
    }

    public void refreshCurrentCoins()
    {
        txt.changeValue(Singleton<MainManager>.Instance.getCurrency());
    }
    
}
