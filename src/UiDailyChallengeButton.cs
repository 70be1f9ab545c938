using UnityEngine;
using UnityEngine.UI;

public class UiDailyChallengeButton : MonoBehaviour {
    public Text progressText;

    /// <summary>
    /// Shows "progress / target" of the current challenge, or nothing when there is none.
    /// </summary>
    public void setChallengeProgress() {
        DailyChallengeManager.DailyChallenge c = Singleton<DailyChallengeManager>.Instance.getCurrentChallenge();
        progressText.text = (c == null) ? string.Empty : Singleton<DailyChallengeManager>.Instance.getProgress() + " / " + c.completionValue;
    }
}
