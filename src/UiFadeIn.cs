/*
 * Fades the alpha of every Graphic under this object, inactive ones included, from 0 to 1 each
 * time it is enabled, and back to 0 on Exit. Only one fade coroutine runs at a time: each new fade
 * stops the previous one. isFading stays true while a fade is waiting or running.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades its Graphics in on enable, after the delay, and out on Exit.
/// </summary>
public class UiFadeIn : MonoBehaviour {
    public float duration = 0.5f;
    public float delay = 0f;
    public bool isFading;

    private Coroutine fade;

    private void OnEnable() {
        setAlpha(0f);
        fadeTo(1f, duration, delay);
    }

    public void Exit() {
        Exit(duration);
    }

    public void Exit(float time) {
        fadeTo(0f, time, 0f);
    }

    /// <summary>
    /// Ends a running fade at once, fully shown.
    /// </summary>
    public void forceEnable() {
        if (fade != null) {
            StopCoroutine(fade);
        }
        setAlpha(1f);
        isFading = false;
    }

    private void fadeTo(float alpha, float time, float wait) {
        if (fade != null) {
            StopCoroutine(fade);
        }
        fade = StartCoroutine(fading(alpha, time, wait));
    }

    private IEnumerator fading(float alpha, float time, float wait) {
        isFading = true;
        yield return new WaitForSeconds(wait);
        Graphic[] graphics = GetComponentsInChildren<Graphic>(true);
        // The first Graphic's alpha is the start value for all of them, so an Exit during a
        // fade-in continues from the current value, for example 0.4 down to 0.
        float from = (graphics.Length > 0) ? graphics[0].color.a : alpha;
        for (float t = 0f; t < time; t += Time.deltaTime) {
            setAlpha(Mathf.Lerp(from, alpha, t / time));
            yield return null;
        }
        setAlpha(alpha);
        isFading = false;
    }

    private void setAlpha(float alpha) {
        foreach (Graphic g in GetComponentsInChildren<Graphic>(true)) {
            g.color = new Color(g.color.r, g.color.g, g.color.b, alpha);
        }
    }
}
