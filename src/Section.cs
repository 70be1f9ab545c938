using UnityEngine;

/// <summary>
/// A piece of the cave, length units tall, spawned by a Pool.
/// </summary>
public class Section : MonoBehaviour {
    public int id;
    public float length = 4f;
    public GameObject coins;
    public GameObject[] flyingEnemies = new GameObject[0];
    public GameObject[] wallEnemies = new GameObject[0];

    /// <summary>
    /// A level's own layout: mirrored or not, with or without coins, and the flying and wall enemy of
    /// that index.
    /// </summary>
    public void setUp(bool flipped, bool currency, bool flyingEnemy, bool wallEnemy, int flyingEnemyIndex, int wallEnemyIndex) {
        transform.localScale = new Vector3(flipped ? -1f : 1f, 1f, 1f);
        if (coins != null) {
            coins.SetActive(currency);
        }
        for (int i = 0; i < flyingEnemies.Length; i++) {
            flyingEnemies[i].SetActive(flyingEnemy && i == flyingEnemyIndex);
        }
        for (int i = 0; i < wallEnemies.Length; i++) {
            wallEnemies[i].SetActive(wallEnemy && i == wallEnemyIndex);
        }
    }
}
