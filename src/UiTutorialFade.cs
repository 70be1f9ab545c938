/*
 * A component whose enable and update hooks are empty, so it has no behaviour.
 */
using UnityEngine;

public class UiTutorialFade : MonoBehaviour {

    private void OnEnable()
    {
        
    }
    private void Update()
    {
        
    }
}
