/*
 * Drives a reusable enemy: health and its bar, attack animation, death with a score pickup, and
 * pause handling. Awake registers it with PauseManager and collects every child animator and
 * particle system, inactive ones included. OnEnable resets colliders, sprites, health and bar for
 * reuse. Each frame compares its height with the player's, deactivating when far below and
 * triggering the player's lightning attack when close. attacked reports whether health ran out;
 * death hides the enemy, spawns the pickup and deactivates after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class Enemy : MonoBehaviour, IPausable {

    public bool paused;
    public int killValueLevel = 1;

    public GameObject pointsGainSprite;
    public Transform pointsGainSpawnPoint;

    public SpriteRenderer enemySprite;
    public SpriteRenderer deathsprite;
    public Collider2D trigger;
    public Collider2D hitBox;

    private Color hpBarColor = new Color(1f, 1f, 1f);
    public SpriteRenderer hpBar;

    public int HP = 50;
    /// <summary>
    /// Float so the bar fraction curHP / HP is not truncated.
    /// </summary>
    private float curHP = 50f;
    public int Damage = 1;

    public bool hasBeenAttacked;

    public List<ParticleSystem> particles = new List<ParticleSystem>();
    public List<Animator> animators = new List<Animator>();
    private List<Animator> pausedAnimators = new List<Animator>();

    public Animator animator;
    public GameObject attackContainer;
    public GameObject attackSwipe;

    private void Awake() {
        Singleton<PauseManager>.Instance.AddToPause(this);

        particles = new List<ParticleSystem>();
        particles.AddRange(GetComponentsInChildren<ParticleSystem>(true));

        animators = new List<Animator>();
        animators.AddRange(GetComponentsInChildren<Animator>(true));

        // Prefab bar color, restored on enable and faded back to after each hit.
        hpBarColor = hpBar.color;
    }

    private void OnEnable() {
        trigger.enabled = true;
        hitBox.enabled = true;

        // Enable main sprite
        SpriteRenderer spriteRenderer = (enemySprite != null) ? enemySprite : GetComponent<SpriteRenderer>();
        spriteRenderer.enabled = true;

        // Re-enables the renderer that spriteWhiteCountdown turned off during the last death.
        deathsprite.GetComponent<SpriteRenderer>().enabled = true;
        deathsprite.transform.gameObject.SetActive(false);

        curHP = HP;

        //set HP bar
        hpBar.transform.localScale = Vector3.one;
        hpBar.color = hpBarColor;

        hasBeenAttacked = false;
    }

    private bool hasTriedForLightning = false;

    private void LateUpdate() {
        Vector2 diff = Singleton<Player>.Instance.transform.position - transform.position;

        // diff.y is player height minus enemy height: above 15 the enemy is over 15 units below
        // and deactivates; below 0.7, before any damage, it triggers the lightning attack.
        if (diff.y > 15f) {
            gameObject.SetActive(false);
        } else if(!hasBeenAttacked && diff.y < 0.7f) {
            Singleton<Player>.Instance.lightningAttackTriggered(this);
        }
    }

    public void OnPause() {
        paused = true;

        // Only enabled animators are disabled and remembered, so resume does not wake ones that
        // were already off.
        if (animators.Count > 0) {
            foreach(Animator a in animators.Where(x => x != null)) {
                if (a.enabled) {
                    a.enabled = false;
                    pausedAnimators.Add(a);
                }
            }
        }

        if (particles.Count > 0) {
            foreach (ParticleSystem p in particles.Where(x => x != null)) {
                if (p.gameObject.activeInHierarchy && p.isPlaying) {
                    // Only active, playing systems are paused; OnResume plays only paused ones.
                    p.Pause();
                }
            }
        }
    }

    public void OnResume() {
        paused = false;

        if (animators.Count > 0) {
            foreach (Animator a in pausedAnimators.Where(x => x != null)) {
                a.enabled = true;
            }
            pausedAnimators.Clear();
        }

        if (particles.Count > 0) {
            foreach (ParticleSystem p in particles.Where(x => x != null)) {
                if (p.gameObject.activeInHierarchy && p.isPaused) {
                    p.Play();
                }
            }
        }
    }

    public void Attack() {
        Debug.Log("ENEMY " + name + "IS attacking!!");

        if (animator != null) {
            animator.SetTrigger("Attack");
        }

        if(attackContainer != null) {
            attackSwipe.SetActive(true);
            // Mirrors the attack horizontally toward the player's side.
            attackContainer.transform.localScale =
            (Singleton<Player>.Instance.transform.position.x - transform.position.x < 0) ?
            new Vector2(-1, 1) : new Vector2(1, 1);
        }
    }

    /// <summary>
    /// Returns true once health is zero or below. E.g. HP 50 hit for 20: curHP 30, the bar scales
    /// to 0.6 while flashing white and fading back to its color.
    /// </summary>
    public bool attacked(int damage) {
        curHP -= damage;
        Debug.Log(gameObject.name + "Attacked for: " + damage + ", HP left: " + curHP);

        if (curHP <= 0) {
            hpBar.color = Color.white;
            hpBar.transform.DOScaleX(0, 0.1f);
            hasBeenAttacked = true;
            return true;
        } else {
            hpBar.color = Color.white;
            hpBar.transform.DOScaleX(curHP / HP, 0.15f);
            hpBar.DOColor(hpBarColor, 0.5f);
            hasBeenAttacked = true;

            return false;
        }
    }

    public GameObject death() {
        trigger.enabled = false;
        hitBox.enabled = false;

        // Toggle main sprite off
        SpriteRenderer spriteRenderer = (enemySprite != null) ? enemySprite : GetComponent<SpriteRenderer>();
        spriteRenderer.enabled = false;

        deathsprite.transform.gameObject.SetActive(true);

        // The white death sprite shows for 0.15 s and the enemy deactivates after 1 s.
        StartCoroutine(spriteWhiteCountdown(0.15f));

        StartCoroutine(deathCountdown(1f));

        //give score
        GameObject note = Instantiate(pointsGainSprite, (Vector2)((pointsGainSpawnPoint != null) ? pointsGainSpawnPoint.position : transform.position), Quaternion.identity);
        Rigidbody2D rb = note.GetComponent<Rigidbody2D>();
        Debug.Log(Singleton<Player>.Instance.getVelocity());
        // Launches the pickup along the player's velocity plus one unit downward, scaled by 5.
        rb.AddForce((Singleton<Player>.Instance.getVelocity() + Vector2.down * 1f) * 5);

        // Returns the spawned pickup, not the enemy.
        return rb.gameObject;
    }

    public IEnumerator spriteWhiteCountdown(float time) {
        yield return new WaitForSeconds(time);
        deathsprite.GetComponent<SpriteRenderer>().enabled = false;
    }

    public IEnumerator deathCountdown(float time) {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }
}
