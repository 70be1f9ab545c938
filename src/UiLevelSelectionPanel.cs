using UnityEngine;

public class UiLevelSelectionPanel : MonoBehaviour {
    public int selectedLevel;

    public void setIndex(int i) {
        selectedLevel = i;
    }

    /// <summary>
    /// Called by the play button: an unlocked level starts, a locked one is offered in the store.
    /// </summary>
    public void play() {
        if (Singleton<MainManager>.Instance.isLevelUnlocked(selectedLevel)) {
            Singleton<SpawnManager>.Instance.loadLevel(selectedLevel);
        } else {
            Singleton<IAPManager>.Instance.BuyUnlockLevel(selectedLevel);
        }
    }
}
