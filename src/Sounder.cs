/*
 * Plays a clip chosen by name on the one shared source, at the given volume or 1 when none is
 * given. If several clips share a name, the last one plays. IsPlaying checks the source's current
 * clip, so a later Play replaces it.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sounds by clip name.
/// </summary>
public class Sounder : MonoBehaviour {
    public static Sounder Instance;

    public AudioClip[] clips;
    public AudioSource source;

    void Awake() {
        Instance = this;
    }

    public void Play(string name) {
        Play(name, 1f);
    }

    public void Play(string name, float volume) {
        foreach (AudioClip clip in clips) {
            if (clip.name == name) {
                source.clip = clip;
                source.volume = volume;
                source.Play();
            }
        }
    }

    public bool IsPlaying(string name) {
        return source.isPlaying && source.clip.name == name;
    }
}
