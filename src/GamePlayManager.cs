using UnityEngine;

public class GamePlayManager : Singleton<GamePlayManager> {
    public CameraFollow mainCamera;
    public UiWinLevelScreen winScreen;
    public DailyChallengeCompleted challengeCompleted;

    /// <summary>
    /// Closes the win screen, submits the round to the daily challenge and goes on to the next section.
    /// </summary>
    public void completeCurrentLevel() {
        winScreen.gameObject.SetActive(false);

        Player player = Singleton<Player>.Instance;
        int reward = Singleton<DailyChallengeManager>.Instance.submitToChallenge((int)Singleton<SpawnManager>.Instance.score, player.kills, player.bestCombo);
        if (reward > 0) {
            challengeCompleted.gameObject.SetActive(true);
            challengeCompleted.setText(reward);
        }

        Singleton<OverworldManager>.Instance.levelCompleted();
        Singleton<OverworldManager>.Instance.enterOverworld();
    }
}
