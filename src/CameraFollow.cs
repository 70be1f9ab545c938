/*
 * Moves the camera one OverworldManager.sectionStep right or left per snap, and reset returns it
 * to the position recorded in Awake. The steps add up, so a snap to the next world followed by a
 * snap back ends where it began.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour {
    public Camera cam;
    public CameraShake camShake;
    private Vector3 startPos;

    private void Awake() {
        startPos = transform.position;
    }

    public void reset() {
        transform.position = startPos;
    }

    public void snapToNextWorld() {
        transform.position = transform.position + new Vector3(Singleton<OverworldManager>.Instance.sectionStep, 0f);
    }

    public void snapToPrevWorld() {
        transform.position = transform.position - new Vector3(Singleton<OverworldManager>.Instance.sectionStep, 0f);
    }
}
