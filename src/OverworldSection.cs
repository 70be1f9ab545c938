using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One section of the overworld: empty, a story, or a level to play.
/// </summary>
public class OverworldSection : MonoBehaviour {
    public enum sectionType { empty, story, levelSection }

    public int ID;
    public bool isPassed;
    public sectionType type;
    public int associatedLevel;
    public List<string> entryText = new List<string>();
    public float sectionOffsetFactor = 1f;
    public float xOffset;

    public bool isSectionPassed() {
        return isPassed;
    }

    public void passLevel() {
        isPassed = true;
    }
}
