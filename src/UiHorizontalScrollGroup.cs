using UnityEngine;

/// <summary>
/// The level selection's horizontal layout: each page is the canvas width times childWidthMultiplier, with
/// spacing between pages.
/// </summary>
public class UiHorizontalScrollGroup : MonoBehaviour {
    public float spacing;
    public float childWidthMultiplier = 1f;
}
