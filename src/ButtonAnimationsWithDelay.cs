using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shows the button after its delay (also when it is activated), and hides it on Exit.
/// </summary>
public class ButtonAnimationsWithDelay : MonoBehaviour {
    public float delay = 0.1f;
    public float duration = 0.15f;

    private float enterTimer = -1f;
    private bool disableWhenHidden;

    private void OnEnable() {
        transform.localScale = new Vector3(0f, 1f, 1f);
        Enter();
    }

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
    /// Hides the button, then deactivates it.
    /// </summary>
    public void ExitAndDisable() {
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

        if (disableWhenHidden && transform.localScale.x <= 0f) {
            gameObject.SetActive(false);
        }
    }
}
