/*
 * A panel that hides itself by deactivating its GameObject on Exit.
 */
using UnityEngine;

public class UiPanel : MonoBehaviour {
    public void Exit() {
        gameObject.SetActive(false);
    }
}
