/// <summary>
/// Fades every Graphic under it in on enable, and out on fadeOut.
/// </summary>
public class UiFadeInEverything : UiFadeIn {
    public void fadeOut(float time) {
        Exit(time);
    }
}
