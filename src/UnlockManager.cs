using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the unlocks; what is bought and what is equipped is saved in PlayerPrefs.
/// </summary>
public class UnlockManager : Singleton<UnlockManager> {
    public List<Unlock> unlocks = new List<Unlock>();

    public List<Unlock> getUnlocks() {
        return unlocks;
    }

    public bool isUnlocked(int id) {
        return PlayerPrefs.GetInt("unlockBought" + id, 0) == 1;
    }

    public bool isUsed(int id) {
        return PlayerPrefs.GetInt("unlockUsed" + id, 0) == 1;
    }

    public void buyUnlock(int id) {
        Singleton<MainManager>.Instance.spendCurrency(unlocks.Find(u => u.id == id).cost);
        PlayerPrefs.SetInt("unlockBought" + id, 1);
    }

    /// <summary>
    /// Equips the unlock, or removes it when it is equipped.
    /// </summary>
    public void toggleUnlock(int id) {
        PlayerPrefs.SetInt("unlockUsed" + id, isUsed(id) ? 0 : 1);
    }
}
