/*
 * Binds three toggles to MainManager's music, sound and battery settings. On enable the toggles
 * are filled from the stored settings one frame later through a coroutine. SaveSettings writes all
 * three back and restarts the menu theme.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiSettingsWindow : MonoBehaviour
{
    public Toggle music;
    public Toggle sound;
    public Toggle battery;
    

    private void OnEnable()
    {
        StartCoroutine(loadAfterOneFrame());
    }
    
    private void loadSettings()
    {
        Debug.Log("Settings are loaded as: Sound: " + Singleton<MainManager>.Instance.settingSound + " and battery: " + Singleton<MainManager>.Instance.settingBattery);
        music.isOn = Singleton<MainManager>.Instance.settingMusic;
        sound.isOn = Singleton<MainManager>.Instance.settingSound;
        battery.isOn = Singleton<MainManager>.Instance.settingBattery;
    }

    public void SaveSettings()
    {
        Singleton<MainManager>.Instance.setSettings(music.isOn, sound.isOn, battery.isOn);
        Singleton<AudioManager>.Instance.PlayMusic((int)AUDIOCLIP.MENU_THEME);
    }

    private IEnumerator loadAfterOneFrame()
    {
        // In a Unity coroutine, yielding a plain value such as 1 waits one frame.
        yield return 1;
        loadSettings();
    }
}
