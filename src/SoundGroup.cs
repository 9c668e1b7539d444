/*
 * Collects BasicSound instances under one GROUP value and applies volume, fades, ducking, play,
 * stop and unload to every member. Sounds register through SoundManager.Instance.SoundGroups,
 * indexed by the enum value. The list is created on the first Add, so most methods return early
 * while it is null. Fade and Duck skip main sources; Unduck reaches them too, but their own Fade
 * ignores it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundGroup {
    public enum GROUP {
        /// <summary>
        /// Each value's integer indexes SoundManager's group list (Ambience is 2), so inserting or
        /// reordering values shifts every index.
        /// </summary>
        Other, Stinger, Ambience, Dialogue, Monologue, FootSteps, Feedback, FailUseItem, Ambience_Reception, Ambience_Outside, Ambience_Fox, Ambience_Rat, Ambience_Suite, Ambience_Parrot
    }

    public List<BasicSound> sounds;
    /// <summary>
    /// Stays -1 until Volume is set on a group with at least one sound.
    /// </summary>
    private float volume = -1;

    //ctor
    public SoundGroup(GROUP groupName) {
        GroupName = groupName;
    }

    //properties
    public GROUP GroupName {
        get;
        private set;
    }
    public float Volume {
        set {
            if (sounds == null)
                return;
            // Applied instantly with no fade, and main sources are included.
            for (int i = 0; i < sounds.Count; i++) {
                sounds[i].Volume = value;
                volume = value;
            }
        }
        get {
            return volume;
        }
    }

    //methods
    public void Add(BasicSound sound) {
        if (sounds == null)
            sounds = new List<BasicSound>();

        if(!sounds.Contains(sound))
            sounds.Add(sound);
    }
    public string GetRandom() {
        if (sounds != null && sounds.Count > 0)
            return sounds[UnityEngine.Random.Range(0, sounds.Count)].ClipName;
        return string.Empty;
    }
    public bool Contains(BasicSound sound) {
        return sounds.Contains(sound);
    }
    public void Remove(BasicSound sound) {
        if (sounds == null)
            return;
        sounds.Remove(sound);
    }

    public void Fade(float time, float targetVolume) {
        if (sounds == null)
            return;

        foreach (BasicSound sound in sounds) {
            if (sound.IsMainSource)
                continue;
            sound.Fade(time, targetVolume);
        }
    }
    public void Duck(float targetVolume) {
        if (sounds == null)
            return;

        foreach (BasicSound sound in sounds) {
            if (sound.IsMainSource)
                continue;
            // Ducking always uses a fixed half-second fade.
            sound.Fade(0.5f, targetVolume);
        }
    }
    public void Unduck() {
        if (sounds == null)
            return;

        foreach (BasicSound sound in sounds) {
            // Each sound returns over three seconds to its own StandardVolume, not to the group's
            // Volume.
            sound.FadeToOriginalVolume(3);
        }
    }

    public void Play() {
        if (sounds == null)
            return;

        for (int i = 0; i < sounds.Count; i++) {
            sounds[i].PlaySound();
        }
    }
    public void Stop() {
        if (sounds == null)
            return;

        for (int i = 0; i < sounds.Count; i++) {
            sounds[i].StopSound();
        }
    }
    public void Unload() {
        if (sounds == null)
            return;

        for (int i = 0; i < sounds.Count; i++) {
            // Each member's Unload raises its OnDone.
            sounds[i].Unload();
        }
    }
    public void UnloadAfterDone() {
        if (sounds == null)
            return;

        for (int i = 0; i < sounds.Count; i++) {
            // Unity cannot start coroutines on inactive objects, so those sounds keep their clips.
            if (sounds[i].gameObject.activeInHierarchy)
                sounds[i].StartCoroutine(sounds[i].UnloadAfterFinished());
        }
    }
}
