using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sits on the canvas and holds its screens and panels.
/// </summary>
public class UIManager : Singleton<UIManager> {
    public UiScrInGame scrInGame;
    public UiScrGameOver scrGameOver;
    public UiScrPause scrPause;
    public UiScrStory scrStory;

    public UiPanel infoPanel;
    public Text infoTitle;
    public Text infoText;
    public UiStorePanel storePanel;

    public void activateInfoPanel(string title, string text) {
        infoTitle.text = title;
        infoText.text = text;
        infoPanel.gameObject.SetActive(true);
    }

    public void activatePanelStore() {
        storePanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// The game-over ad part is over, so its countdown is hidden.
    /// </summary>
    public void GameOverAdEnded() {
        scrGameOver.adsCountdown.gameObject.SetActive(false);
    }
}
