using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A level: its section pool, colours, backdrop, story parts and tutorial.
/// </summary>
[Serializable]
public class LevelContainer {
    public int id;
    public Pool spawnPool;
    public Color BackgroundColor;
    public List<OverworldSectionLevel> StoryParts = new List<OverworldSectionLevel>();
    public OverworldSectionLevel StartTutorial;
    public GameObject Backdrop;
}
