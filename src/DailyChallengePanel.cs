/*
 * Fills the daily challenge popup each time it is enabled: description, progress as "current /
 * target", and reward. It also shows a request button whose visibility and text depend on whether
 * the manager allows a new challenge. Panel height and progress position follow the description's
 * preferred height. Pressing the button asks the manager for a challenge and redraws.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup window.
/// </summary>
public class DailyChallengePanel : MonoBehaviour {
    public Text textDescription, textValue, rewardValue;

    public Button newChallengeButton;
    public Text textButton;
    public RectTransform rt;
    private DailyChallengeManager.DailyChallenge currentChallenge;

    private int numberOfRows = 1;

    private void Awake() {
        
    }

    private void OnEnable() {
        updatePanel();
    }

    private void updatePanel() {
        currentChallenge = Singleton<DailyChallengeManager>.Instance.getCurrentChallenge();

        if (currentChallenge != null) {
            textValue.gameObject.SetActive(true);
            textDescription.text = currentChallenge.Description();
            rewardValue.text = currentChallenge.reward.ToString();

            float height = textDescription.preferredHeight;

            textValue.text = Singleton<DailyChallengeManager>.Instance.getProgress() + " / " + currentChallenge.completionValue;
            RectTransform tr = textValue.GetComponent<RectTransform>();
            // Progress sits 130 units below the top plus the description height, e.g. a 60-unit
            // description places it at -190.
            tr.anchoredPosition = new Vector2(tr.anchoredPosition.x, -130f - height);

            if (Singleton<DailyChallengeManager>.Instance.canRequestNewChallenge()) {
                newChallengeButton.gameObject.SetActive(true);
                newChallengeButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 42f);
                newChallengeButton.GetComponent<ButtonAnimations>().setStartPos(new Vector2(0f, 42f));
                textButton.text = "Request new challenge";
                // The panel grows with the description: 455 plus its height with the button, 315
                // plus its height without it.
                rt.sizeDelta = new Vector2(rt.sizeDelta.x, 455f + height);
            } else {
                newChallengeButton.gameObject.SetActive(false);
                rt.sizeDelta = new Vector2(rt.sizeDelta.x, 315f + height);
            }
        } else {
            textDescription.text = "Get a reward for taking a daily challenge!";
            textValue.text = string.Empty;
            textValue.gameObject.SetActive(false);

            // With no challenge and no request allowed, the button and panel size are left as they
            // were.
            if (Singleton<DailyChallengeManager>.Instance.canRequestNewChallenge()) {
                newChallengeButton.gameObject.SetActive(true);
                textButton.text = "Get a daily challenge";
                rt.sizeDelta = new Vector2(rt.sizeDelta.x, 400f);
            } 
        }
    }

    public void requestNewChallenge() {
        // Redraws whether or not the request was accepted, since its result is not checked.
        Singleton<DailyChallengeManager>.Instance.requestNewChallenge();
        updatePanel();
    }
}
