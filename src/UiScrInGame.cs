using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UiScrInGame : UiScreen {
    public Text scoreText;

    public void setScore(int score) {
        scoreText.text = score.ToString();
    }

    public void setScoreFlash() {
        scoreText.transform.DOKill();
        scoreText.transform.DOPunchPosition(new Vector3(0f, 10f, 0f), 0.2f, 4, 1);
    }

    /// <summary>
    /// Level and infinite runs both start the score from zero.
    /// </summary>
    public void Reset(bool levelMode) {
        setScore(0);
    }
}
