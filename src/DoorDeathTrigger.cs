/*
 * Opens the linked door fully when an object tagged Player enters.
 */
using UnityEngine;

public class DoorDeathTrigger : MonoBehaviour {
    
    public Door door;

    private void OnTriggerEnter2D(Collider2D col) {
        if (col.tag.Equals("Player")) {
            door.PlayerSteppedOnDoor();
        }
    }
}
