/*
 * Opens a door by rotating it up to 90 degrees or sliding it along local x, in response to a lever
 * toggle or the player entering its death trigger. Doors needing several presses open in equal
 * steps, one per press; others open fully at once. Each opening disables the blocking collider at
 * once and replaces any running coroutine and tween. When the tween time passes it adds a punch,
 * particles, camera shake and a sound. Awake stores the start pose and OnEnable restores it, so a
 * re-enabled door starts closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Door : ToggleObject {

    public Transform door;
    public Collider2D deathTrigger;
    public Collider2D col;

    [Header("Timer")]
    public float doorOpeningDuration = .2f;
    /// <summary>
    /// Lever toggles needed to open fully; above 1 each toggle opens one fraction.
    /// </summary>
    public int numberOfButtonsToOpen = 1;
    public float distanceToMove = 0.4f;

    private Vector3 startPos;
    private Quaternion startRot;

    private Coroutine doorRotationCoroutine;
    public ParticleSystem particles;
    /// <summary>
    /// Partial openings since the last enable.
    /// </summary>
    private int openedAmount = 0;

    public bool isSlidingDoor;

    private void OpenDoor(bool partially) {
        col.enabled = false;

        // Make sure rotation only happens once
        if (doorRotationCoroutine != null) {
            StopCoroutine(doorRotationCoroutine);
        }

        if (!isSlidingDoor) {
            if (partially) {
                openedAmount++;
                // E.g. 3 buttons: 30, 60, then 90 degrees.
                float rotateAmount = 90f / numberOfButtonsToOpen * openedAmount;
                doorRotationCoroutine = StartCoroutine(rotatePartially(rotateAmount));
            } else {
                doorRotationCoroutine = StartCoroutine(rotate());
            }
        } else {
            if (partially) {
                openedAmount++;
                // E.g. distance 0.4 and 2 buttons: 0.2, then 0.4 from the start position.
                float rotateAmount = distanceToMove / numberOfButtonsToOpen * openedAmount;
                doorRotationCoroutine = StartCoroutine(slidePartially(rotateAmount));
            } else {
                doorRotationCoroutine = StartCoroutine(slide());
            }
        }

        
    }

    public void PlayerSteppedOnDoor() {
        OpenDoor(false);
    }

    public override void ToggleWithLever() {
        OpenDoor((numberOfButtonsToOpen > 1));
    }

    private void OnEnable() {
        col.enabled = true;
        deathTrigger.enabled = true;

        // Make sure rotation only happens once
        if(doorRotationCoroutine != null) {
            StopCoroutine(doorRotationCoroutine);
        }

        openedAmount = 0;
        door.localRotation = startRot;
        door.localPosition = startPos;
    }

    private IEnumerator rotate() {

        // DOKill stops earlier tweens so they do not compete with the new target.
        door.DOKill();
        door.DOLocalRotate(new Vector3(0, 0, 90 - door.localRotation.z), doorOpeningDuration, RotateMode.Fast);
        // First intial open
        yield return new WaitForSeconds(doorOpeningDuration);

        particles.Emit(10);
        door.DOPunchRotation(new Vector3(0, 0, 10), doorOpeningDuration, 4, 1);
        Singleton<GamePlayManager>.Instance.mainCamera.camShake.Shake(0.06f, 0.15f);

        playDoorSound();
    }

    private IEnumerator rotatePartially(float rotateAmount) {

        door.DOKill();
        door.DOLocalRotate(new Vector3(0, 0, rotateAmount), doorOpeningDuration, RotateMode.Fast);
        // First intial open
        yield return new WaitForSeconds(doorOpeningDuration);

        door.DOPunchRotation(new Vector3(0, 0, 10), doorOpeningDuration, 4, 1);

        // Within 5 degrees of fully open counts as the last step and gets the stronger shake and
        // more particles.
        if ((90 - door.localEulerAngles.z) < 5) {
            Singleton<GamePlayManager>.Instance.mainCamera.camShake.Shake(0.06f, 0.15f);
            particles.Emit(10);
        } else {
            particles.Emit(3);
        }

        playDoorSound();
    }

    private IEnumerator slide() {
        
        door.DOKill();
        door.DOLocalMove(startPos + new Vector3(distanceToMove, 0, 0), doorOpeningDuration);
        // First intial open
        yield return new WaitForSeconds(doorOpeningDuration);

        particles.Emit(3);
        door.DOPunchPosition(new Vector3(distanceToMove * 0.05f, 0), doorOpeningDuration, 4, 1);
        Singleton<GamePlayManager>.Instance.mainCamera.camShake.Shake(0.06f, 0.15f);

        playDoorSound();
    }

    private IEnumerator slidePartially(float slideDistance) {

        door.DOKill();
        door.DOLocalMove(startPos + new Vector3(slideDistance, 0, 0), doorOpeningDuration);
        // First intial open
        yield return new WaitForSeconds(doorOpeningDuration - 0.06f);

        door.DOPunchPosition(new Vector3(distanceToMove * 0.05f, 0), doorOpeningDuration, 4, 1);

        // Within 0.1 of the full distance the door counts as fully open and its death trigger is
        // switched off.
        if ((startPos.x + distanceToMove - door.localPosition.x) < 0.1) {
            Singleton<GamePlayManager>.Instance.mainCamera.camShake.Shake(0.06f, 0.15f);
            particles.Emit(2);
            deathTrigger.enabled = false;
        } else {
            particles.Emit(1);
        }

        playDoorSound();
    }

    private void Awake() {
        startPos = door.localPosition;
        startRot = door.localRotation;
    }

    private void playDoorSound() {
        Singleton<AudioManager>.Instance.PlaySound(13);
    }
}
