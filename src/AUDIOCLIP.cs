/// <summary>
/// Indexes into AudioManager's clips; 13 (door) and 17 (bullet) are played by number.
/// </summary>
public enum AUDIOCLIP {
    BUTTON_PRESS2 = 1,
    MENU_THEME = 2,
    MENU_SELECT = 3,
    POINTS = 4,
    UITICK = 6,
}
