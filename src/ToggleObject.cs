using UnityEngine;

/// <summary>
/// Something a lever toggles.
/// </summary>
public abstract class ToggleObject : MonoBehaviour {
    public abstract void ToggleWithLever();
}
