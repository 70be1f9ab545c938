/*
 * Holds a power-up's standard-unlock flag and its spawnChance value, default 1.
 */
using UnityEngine;

public class Powerup : MonoBehaviour {
    public bool isUnlockedAsStandard;
    public int spawnChance = 1;
}
