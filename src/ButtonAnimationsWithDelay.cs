using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shows the button after its delay on Enter, and hides it on Exit.
/// </summary>
public class ButtonAnimationsWithDelay : MonoBehaviour {
    public float delay = 0.1f;
    public float duration = 0.15f;

    private float enterTimer = -1f;
    private bool disableWhenHidden;

    public void Enter() {
        disableWhenHidden = false;
        enterTimer = delay;
    }

    public void Exit() {
        enterTimer = -1f;
        disableWhenHidden = false;
        transform.DOKill();
        transform.DOScaleX(0f, duration);
    }

    /// <summary>
    /// Hides the button, then deactivates it; one already deactivated stays as it is.
    /// </summary>
    public void ExitAndDisable() {
        if (!gameObject.activeSelf) {
            return;
        }
        Exit();
        disableWhenHidden = true;
    }

    private void Update() {
        if (enterTimer >= 0f) {
            enterTimer -= Time.deltaTime;
            if (enterTimer < 0f) {
                transform.DOKill();
                transform.DOScaleX(1f, duration);
            }
        }

        // Deactivated at full size, so it shows again when it is next activated.
        if (disableWhenHidden && transform.localScale.x <= 0f) {
            disableWhenHidden = false;
            transform.localScale = Vector3.one;
            gameObject.SetActive(false);
        }
    }
}
