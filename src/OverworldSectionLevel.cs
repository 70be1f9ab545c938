using System;
using System.Collections.Generic;

/// <summary>
/// A level section: the sections it spawns in order, and, as a story part, when it may spawn.
/// </summary>
public class OverworldSectionLevel : OverworldSection {
    [Serializable]
    public class extendedLevelSection {
        public int id;
        public bool flipped;
        public bool currencySpawn;
        public bool flyingEnemySpawn;
        public bool wallEnemySpawn;
        public int flyingEnemySpawnIndex;
        public int wallEnemySpawnIndex;
    }

    public List<extendedLevelSection> extendedLevelSectionList = new List<extendedLevelSection>();
    public int spawnablePieceForStory;
    public float spawnChanceMultiplier = 1f;
    public int progressRequirement;
}
