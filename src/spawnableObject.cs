using UnityEngine;

/// <summary>
/// The pooled container of a spawned object: disabling it hands the object back.
/// </summary>
public class spawnableObject : MonoBehaviour {
}
