/*
 * Holds a Text reference and replaces its string on setText.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiButtonWithText : MonoBehaviour {
    public Text text;

    public void setText(string s) {
        text.text = s;
    }
}
