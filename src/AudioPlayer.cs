/*
 * Plays music and sound through two AudioSources; the last AudioPlayer to awaken becomes instance.
 */
using UnityEngine;

public class AudioPlayer : MonoBehaviour {
    public static AudioPlayer instance;

    public AudioSource music;
    public AudioSource sound;
    public AudioClip[] musicClips;

    private void Awake() {
        instance = this;
    }

    public void updateMusicState(bool on) {
        music.mute = !on;
        if (!on)
            music.Stop();
    }

    public void updateSoundState(bool on) {
        sound.mute = !on;
    }

    public void setMusicVolume(float volume) {
        music.volume = volume;
    }

    public void setSoundVolume(float volume) {
        sound.volume = volume;
    }

    /// <summary>
    /// An unknown name leaves the clip null. Nothing plays while music is muted, and
    /// updateMusicState(true) does not restart it.
    /// </summary>
    public void playMusic(string name) {
        music.clip = System.Array.Find(musicClips, c => c.name == name);
        if (!music.mute)
            music.Play();
    }
}
