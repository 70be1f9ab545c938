/*
 * Shows one of two child objects depending on a bool. isState starts true and setState returns
 * early when the value does not change, so the children's initial active states stay as they are
 * until false is set.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSwitchableButton : MonoBehaviour
{
    public GameObject trueState;
    public GameObject falseState;
    private bool isState = true;

    private void OnEnable()
    {
        setState(isState);
    }

    public void setState(bool b)
    {
        if (b == isState)
        {
            return;
        }
        Debug.Log("Setting switchable Button to: " + b);
        trueState.SetActive(b);
        falseState.SetActive(!b);
        isState = b;
    }
}
