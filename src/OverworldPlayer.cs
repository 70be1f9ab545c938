using UnityEngine;

/// <summary>
/// The player's figure on the overworld; enters levels and shows or hides the overworld screen.
/// </summary>
public class OverworldPlayer : MonoBehaviour {
    public GameObject overworldScreen;

    public void MoveToWorld(int i) {
        transform.position = new Vector3(Singleton<OverworldManager>.Instance.getTotalDistanceToIndex(i), transform.position.y);
    }

    /// <summary>
    /// Loads the current section's level and shows its story, with the game paused until it closes.
    /// </summary>
    public void enterLevel() {
        overworldScreen.SetActive(false);
        OverworldSectionLevel section = (OverworldSectionLevel)Singleton<OverworldManager>.Instance.currentSection;
        Singleton<SpawnManager>.Instance.loadLevel(section.associatedLevel, section);
        Singleton<PauseManager>.Instance.Pause();
        Singleton<SpawnManager>.Instance.displayLevelStory(true);
    }

    public void backToMain() {
        overworldScreen.SetActive(false);
    }

    public void enterOverworld(int storyProgress) {
        overworldScreen.SetActive(true);
    }
}
