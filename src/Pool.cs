using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Section prefabs by id; spawning reuses an inactive copy of that id, else makes one under the pool.
/// </summary>
public class Pool : MonoBehaviour {
    public List<Section> sections = new List<Section>();
    private List<Section> spawned = new List<Section>();

    public Section spawnSpecificGo(int id, Vector2 pos, float depth) {
        Section s = spawned.FirstOrDefault(x => x.id == id && !x.gameObject.activeSelf);
        if (s == null) {
            s = Instantiate(sections[id], transform);
            s.id = id;
            spawned.Add(s);
        }
        s.transform.position = pos;
        // A reused copy's enemies and bullet containers come back; setUp may still hide them.
        foreach (Enemy e in s.GetComponentsInChildren<Enemy>(true)) e.gameObject.SetActive(true);
        foreach (spawnableObject o in s.GetComponentsInChildren<spawnableObject>(true)) o.gameObject.SetActive(true);
        s.gameObject.SetActive(true);
        return s;
    }

    public Section spawnSpecificGo(int id, Vector2 pos, float depth, bool flipped, bool currency, bool flyingEnemy, bool wallEnemy, int flyingEnemyIndex, int wallEnemyIndex) {
        Section s = spawnSpecificGo(id, pos, depth);
        s.setUp(flipped, currency, flyingEnemy, wallEnemy, flyingEnemyIndex, wallEnemyIndex);
        return s;
    }

    /// <summary>
    /// Any section but the idle one (id 0).
    /// </summary>
    public Section spawnRandomGo(Vector2 pos, float depth, int spawnedSections) {
        return spawnSpecificGo(Random.Range(1, sections.Count), pos, depth);
    }

    public void despawnAll() {
        foreach (Section s in spawned) {
            s.gameObject.SetActive(false);
        }
    }
}
