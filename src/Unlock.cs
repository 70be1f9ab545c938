using System;
using UnityEngine;

/// <summary>
/// An item of the unlock shop: an upgrade, or a power-up that joins the run once equipped.
/// </summary>
[Serializable]
public class Unlock {
    public int id;
    public string title;
    public string description;
    public int cost;
    public Sprite icon;
    public bool isPowerup;
    public int powerupID;
}
