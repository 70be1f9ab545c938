/*
 * Shows a reward amount with a plus sign, e.g. 50 becomes "+50".
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DailyChallengeCompleted : MonoBehaviour {
    public Text textValue;

    private void OnEnable() {
    }

    public void setText(int v) {
        textValue.text = "+" + v;
    }
}
