/// <summary>
/// A part that enters after its delay and leaves on Exit.
/// </summary>
public class delayedEntry : UiFadeIn {
}
