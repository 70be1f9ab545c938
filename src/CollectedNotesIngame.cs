/*
 * Shows how many collectables of a level are taken as "taken/total", then hides itself. On enable
 * it reads the current level from SpawnManager, fills the text and restarts a countdown. The
 * countdown waits 2 seconds, exits both fades, and deactivates the object 1 second later.
 * Initialize fills the text for a given level without starting the countdown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CollectedNotesIngame : MonoBehaviour {
    public Text statusText;
    public UiFadeIn imgFade;
    public UiFadeInText txtFade;

    private int idForProgressLevel;

    private Coroutine c;

    public void Initialize(int lvlID) {
        // A level id of 0 keeps the previous id and text.
        if(lvlID == 0) {
            return;
        }
        
        idForProgressLevel = lvlID;
        retrieveStatus();
    }

    private void OnEnable() {
        if(Singleton<SpawnManager>.Instance.currentLevel == null) {
            return;
        }

        idForProgressLevel = Singleton<SpawnManager>.Instance.currentLevel.id;
        retrieveStatus();
        if(c != null) {
            StopCoroutine(c);
        }
        c = StartCoroutine(disableCountdown());
    }

    private void retrieveStatus() {
        int tot = 0;
        bool[] array = Singleton<MainManager>.Instance.getCollectableTakenForLevel(idForProgressLevel);
        foreach(bool b in array) {
            if(b) {
                tot++;
            }
        }

        // E.g. flags true, false, true give "2/3".
        statusText.text = tot + "/" + array.Length;
    }

    private IEnumerator disableCountdown() {
        yield return new WaitForSeconds(2f);
        txtFade.Exit();
        imgFade.Exit();
        yield return new WaitForSeconds(1f);
        gameObject.SetActive(false);
    }
}
