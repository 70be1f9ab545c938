/*
 * Moves a homing enemy projectile that chases the player once the player drops below it. It
 * deactivates its spawn parent after a hit or once it is left behind. Following starts when the
 * player is more than 0.15 units below. While the player stays within followDistance below and in
 * the Normal state, it moves toward the player at 1.01 times the player's falling speed. The
 * damage trigger arms after 0.9 s of following. A hit swaps to hit effects and schedules
 * deactivation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnemyBullet : MonoBehaviour, IPausable {

    private Player player;
    private SpriteRenderer spriteRenderer;
    
    [Range(0.0f, 0.02f)]
    public float speed = 0.05f;
    public float followDistance = 1.5f;

    public SpriteRenderer hitEffects;
    public GameObject followingEffects;
    public SpriteRenderer sprite;

    public spawnableObject spawnParent;

    public Collider2D trigger;

    private bool following = false;
    private bool hasStoppedFollowing = false;

    private bool paused = false;
        
    public float aliveTimer = 0f;

    private Vector2 startPos = Vector2.zero;

    void Start() {
        spriteRenderer = GetComponent<SpriteRenderer>();
        player = Singleton<Player>.Instance;
        startPos = transform.localPosition;

        Singleton<PauseManager>.Instance.AddToPause(this);
    }

    private void OnEnable() {
        // Start runs after the first OnEnable, so the spawn position is restored only on later
        // enables, once startPos is recorded.
        if(startPos != Vector2.zero) {
            transform.localPosition = startPos;
        }
        
        following = false;
        hasStoppedFollowing = false;

        aliveTimer = 0f;
        hitEffects.gameObject.SetActive(false);
        hitEffects.enabled = false;
        followingEffects.gameObject.SetActive(true);
        trigger.enabled = false;
        sprite.enabled = true;

        if(disableCor != null) {
            StopCoroutine(disableCor);
        }
    }

    public void OnPause() {
        paused = true;
    }

    public void OnResume() {
        paused = false;
    }

    void Update() {
        if (!following) {
            // This check runs even while paused.
            if (player.transform.position.y - transform.position.y < -0.15f) {
                startFollowing();
            }
        }

        if (!paused) {
            if ((player.transform.position.y - transform.position.y) > -1 * followDistance && player.state == Player.State.Normal && following && !hasStoppedFollowing) {

                aliveTimer += Time.deltaTime;
                if (aliveTimer > 0.9f && !trigger.enabled) {
                    trigger.enabled = true;
                }

                // 1.01 times the fall speed lets the bullet slowly close in on a falling player.
                transform.position = Vector2.MoveTowards(transform.position, player.transform.position, player.fallingSpeed * Time.deltaTime * 1.01f);
            }

            // A player more than 2 units below has passed the bullet, so the whole spawn parent is
            // disabled.
            if (player.transform.position.y < (transform.position.y - 2f)) {
                spawnParent.gameObject.SetActive(false);
            }

            if (spriteRenderer != null) {
                spriteRenderer.flipX = ((player.transform.position.x - transform.position.x) > 0);
            }
        }
    }

    private void startFollowing() {
        aliveTimer = 0f;
        following = true;
        Singleton<AudioManager>.Instance.PlaySound(17);
    }

    private void OnTriggerEnter2D(Collider2D col) {
        if(col.tag == "Player" && following) {
            OnHit();
        }
    }

    private void OnTriggerStay2D(Collider2D col) {
        // Stay also catches a player already inside when the trigger arms; OnHit disables the
        // trigger, so repeat hits stop.
        if (col.tag == "Player" && following) {
            OnHit();
        }
    }

    private void OnHit() {
        Debug.Log("BULLET -> HIT");
        sprite.enabled = false;
        trigger.enabled = false;
        hitEffects.gameObject.SetActive(true);
        hitEffects.enabled = true;
        followingEffects.gameObject.SetActive(false);
        disableCor = StartCoroutine(disableCountdown(0.3f));
        hasStoppedFollowing = true;
        Singleton<AudioManager>.Instance.PlaySound(17);
    }

    private Coroutine disableCor;

    private IEnumerator disableCountdown(float time) {
        // E.g. time 0.3: the hit effect shows for 0.03 s, then the parent is disabled 0.27 s
        // later.
        yield return new WaitForSeconds(time*0.1f);
        hitEffects.enabled = false;
        yield return new WaitForSeconds(time*0.9f);
        spawnParent.gameObject.SetActive(false);
    }
}
