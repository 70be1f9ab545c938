/// <summary>
/// A text that fades in on enable and out on Exit.
/// </summary>
public class UiFadeInText : UiFadeIn {
}
