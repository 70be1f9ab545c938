/*
 * Plays clips from the clips array by index on four separate sources. Each call is gated on the
 * MainManager sound or music setting as read at call time.
 */
using UnityEngine;

/// <summary>
/// Plays the clips by index: sounds only while the sound setting is on, music only while music is on.
/// </summary>
public class AudioManager : Singleton<AudioManager> {
    public AudioClip[] clips;
    public AudioSource soundSource;
    public AudioSource uiSource;
    public AudioSource uiLoopSource;
    public AudioSource musicSource;

    public void PlaySound(int id) {
        play(soundSource, id, false, Singleton<MainManager>.Instance.settingSound);
    }

    public void PlayUiSound(int id) {
        play(uiSource, id, false, Singleton<MainManager>.Instance.settingSound);
    }

    public void PlayUiSoundUntilStop(int id) {
        play(uiLoopSource, id, true, Singleton<MainManager>.Instance.settingSound);
    }

    public void StopUiSound(int id) {
        // Stops only if the loop source still holds that clip, so a different loop started since
        // then keeps playing.
        if (uiLoopSource.clip == clips[id]) {
            uiLoopSource.Stop();
        }
    }

    public void PlayMusic(int id) {
        play(musicSource, id, true, Singleton<MainManager>.Instance.settingMusic);
    }

    private void play(AudioSource source, int id, bool loop, bool setting) {
        // With the setting off, the source is stopped instead, so calling PlayMusic after music is
        // switched off silences what was playing.
        if (!setting) {
            source.Stop();
            return;
        }
        source.clip = clips[id];
        source.loop = loop;
        source.Play();
    }
}
