using UnityEngine;

/// <summary>
/// Base of the screens: each enable runs the screen's own SecondOnEnable.
/// </summary>
public class UiScreen : MonoBehaviour {
    private void OnEnable() {
        SecondOnEnable();
    }

    protected virtual void SecondOnEnable() {
    }
}
