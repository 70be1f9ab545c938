using UnityEngine;

/// <summary>
/// Returns the button to its rest position each time it is shown.
/// </summary>
public class ButtonAnimations : MonoBehaviour {
    private Vector2 startPos;

    private void Awake() {
        startPos = GetComponent<RectTransform>().anchoredPosition;
    }

    private void OnEnable() {
        GetComponent<RectTransform>().anchoredPosition = startPos;
    }

    public void setStartPos(Vector2 pos) {
        startPos = pos;
    }
}
