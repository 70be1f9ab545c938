using UnityEngine;
using DG.Tweening;

public class CameraShake : MonoBehaviour {
    /// <summary>
    /// A short shake in a random direction that ends where it began.
    /// </summary>
    public void Shake(float amount, float duration) {
        transform.DOPunchPosition((Vector3)(Random.insideUnitCircle * amount), duration, 10, 1);
    }
}
