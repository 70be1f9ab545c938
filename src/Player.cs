using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Falls at fallingSpeed while playing and not paused; its lightning attack hits the enemies it passes, and
/// kills in quick succession make a combo.
/// </summary>
public class Player : Singleton<Player>, IPausable {
    public enum State { Normal }

    public State state = State.Normal;
    public float fallingSpeed = 3f;
    public int currentLvl;
    public float scoreMultiplier = 1f;
    public int lightningDamage = 50;
    public float comboTime = 1.5f;

    public int kills;
    public int bestCombo;

    private bool paused;
    private int combo;
    private float lastKillTime;
    private List<Enemy> comboEnemies = new List<Enemy>();

    private void Start() {
        Singleton<PauseManager>.Instance.AddToPause(this);
    }

    private void Update() {
        transform.position = transform.position + (Vector3)(getVelocity() * Time.deltaTime);

        if (combo > 0 && Time.time - lastKillTime > comboTime) {
            endCombo();
        }
    }

    /// <summary>
    /// Back where a run starts, with the run's counters cleared.
    /// </summary>
    public void resetRun() {
        transform.position = Vector3.zero;
        kills = 0;
        bestCombo = 0;
        combo = 0;
        comboEnemies.Clear();
    }

    public void OnPause() {
        paused = true;
    }

    public void OnResume() {
        paused = false;
    }

    public Vector2 getVelocity() {
        return (state == State.Normal && !paused) ? Vector2.down * fallingSpeed : Vector2.zero;
    }

    public float playerScoreMultiplier() {
        return scoreMultiplier;
    }

    public int getCurrency() {
        return Singleton<MainManager>.Instance.getCurrency();
    }

    public void lightningAttackTriggered(Enemy e) {
        if (!e.attacked(lightningDamage)) {
            return;
        }

        e.death();
        Singleton<SpawnManager>.Instance.addKill(e.killValueLevel);
        kills++;

        // A lapsed chain was already ended by Update this frame.
        combo++;
        comboEnemies.Add(e);
        lastKillTime = Time.time;
    }

    private void endCombo() {
        if (combo >= 2) {
            Singleton<SpawnManager>.Instance.addComboScore(combo, comboEnemies);
            if (combo > bestCombo) {
                bestCombo = combo;
            }
        }
        combo = 0;
        comboEnemies = new List<Enemy>();
    }
}
