/*
 * Plays clips picked at random from a list of names instead of the single base clip. playSound
 * sets the volume, then starts OffsetPlaySound, which waits startPlayOffset seconds and starts
 * PlayNext. PlayNext releases the previous clip, loads a random one and plays it. In Loop mode it
 * waits for the end of the clip plus a random pause, then starts itself again. StopSound stops the
 * offset routine by name and sets a flag that ends the pause.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomSound : BasicSound {

    public enum RandomMode { Loop, Once }

    //data
    [SerializeField]
    protected List<string> audioClipNames;
    [SerializeField]
    protected float startPlayOffset = 3;
    [SerializeField]
    protected bool playOnEnterPlayRadius;
    [SerializeField]
    protected float minPitch = 1;
    [SerializeField]
    protected float maxPitch = 1;
    [SerializeField]
    protected float minPauseBetweenSounds;
    [SerializeField]
    protected float maxPauseBetweenSounds;
    [SerializeField]
    protected RandomMode mode;

    //components/vars
    private float currentTimeBetweenSounds;
    private float currentPauseBetweenSounds;
    private string currentClipName;
    private bool stopped;

    private AudioClip GetRandom() {
        // The int overload of Random.Range excludes its maximum, so three names give index 0, 1 or
        // 2; the list must hold at least one name.
        return SoundManager.Instance.LoadClip(audioClipNames[UnityEngine.Random.Range(0, audioClipNames.Count)], this);
    }

    protected override void OnEnterPlayRadius() {
        // Without this flag, playback has to be started from outside.
        if (playOnEnterPlayRadius) {
            Debug.Log("entered play radius random sound " + ClipName);
            PlaySound();
        }
    }
    protected override void OnExitPlayRadius() {
        if (playOnEnterPlayRadius)
            StopSound();
    }
    protected override bool playSound(AudioClip clip = null) {
        if (!gameObject.activeInHierarchy)
            return false;

        if (!IsMainSource)
            Volume = Mathf.Min(SoundManager.Instance.CurrentDuckingVolume, StandardVolume);
        //override/stop fading
        else if (currentFader != null)
            currentFader.Init(AudioSource, 0.1f, StandardVolume);

        // Started by name so that StopCoroutine("OffsetPlaySound") in StopSound can stop it.
        StartCoroutine("OffsetPlaySound"); //WARNING: can't return success, because could be null
        return true;
    }

    protected IEnumerator OffsetPlaySound() {
        yield return new WaitForSeconds(startPlayOffset);

        if (mode == RandomMode.Loop)
            StartCoroutine(PlayNext(mode));
        else if (mode == RandomMode.Once)
            StartCoroutine(PlayNext(mode));
        // Cleared after PlayNext starts; a StopSound during the start offset stops this routine
        // before it gets here.
        stopped = false;
    }

    protected IEnumerator PlayNext(RandomMode mode) {
        // Releases the previous pick before loading the next one; on the first call nothing has
        // been stored yet.
        SoundManager.Instance.UnloadClip(currentClipName);
        AudioSource.clip = GetRandom();
        if (AudioSource.clip == null)
            yield break;
        // Later unloads use the loaded clip's own name rather than the list entry.
        currentClipName = AudioSource.clip.name;

        if (!gameObject.activeInHierarchy)
            yield break;

        if (AudioSource.clip == null) {
            AudioSource.clip = SoundManager.Instance.LoadClip(audioClipName, this);
            if (AudioSource.clip == null)
                yield break;
        }

        AudioSource.Play();

        // Once mode plays a single clip and ends without waiting.
        if (mode == RandomMode.Once)
            yield break;

        while (AudioSource.isPlaying)
            yield return new WaitForEndOfFrame();

        //wait for x seconds
        currentPauseBetweenSounds = UnityEngine.Random.Range(minPauseBetweenSounds, maxPauseBetweenSounds);
        currentTimeBetweenSounds = 0;
        while (currentTimeBetweenSounds < currentPauseBetweenSounds) {
            currentTimeBetweenSounds += Time.deltaTime;
            if (stopped)
                yield break;
            yield return new WaitForEndOfFrame();
        }

        //play next
        if (mode == RandomMode.Loop)
            StartCoroutine(PlayNext(mode));
    }
    public override void StopSound() {
        // Unlike the base, this does not call Unload, so OnDone is not raised.
        StopCoroutine("OffsetPlaySound");
        stopped = true;
        SoundManager.Instance.UnloadClip(currentClipName);
        AudioSource.clip = null;
    }
}
