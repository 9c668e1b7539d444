/*
 * Plays a named clip at this object's position, loading and releasing it through SoundManager as
 * the player moves. Once Initialize has set the player, OnEnable subscribes NotifyMove to the
 * player's position updates. So the sound only tracks the player if Initialize ran before the
 * component was enabled, or if it is re-enabled later. NotifyMove compares the distance against
 * two radii: crossing the load radius loads or unloads the clip, and crossing the activate radius
 * calls virtual hooks that subclasses override. Group membership is kept in
 * SoundManager.Instance.SoundGroups, indexed by the enum value.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(AudioSource))]
public class BasicSound : MonoBehaviour {
    //data
    [SerializeField]
    protected string audioClipName;
    [SerializeField]
    protected float loadRadius = 5;
    [SerializeField]
    protected float activateRadius = 3;
    [SerializeField]
    protected bool interruptSoundOnExit;
    [SerializeField]
    protected List<SoundGroup.GROUP> soundGroups = new List<SoundGroup.GROUP>(); 

    //events
    public delegate void OnDoneDelegate(BasicSound sound);
    /// <summary>
    /// Raised by every Unload, including group unloads and ClipName changes.
    /// </summary>
    public OnDoneDelegate OnDone;

    //components/vars
    private bool isMainSource;
    private AudioSource audioSource;
    /// <summary>
    /// Captured from the AudioSource in Awake; it caps the ducked volume and is the target of
    /// FadeToOriginalVolume.
    /// </summary>
    private float originalVolume;
    private Player player;
    protected SoundFader currentFader;

    //properties
    public string ClipName {
        get {
            return audioClipName;
        }
        set {
            // While playing, the old name is released (raising OnDone) and playback restarts under
            // the new name; PlaySound loads it because Unload cleared the clip. Otherwise the new
            // name takes effect at the next load.
            if (AudioSource.isPlaying) {
               Unload();
               audioClipName = value;
               PlaySound();
            }
            else
                audioClipName = value;
        }
    }
    [HideInInspector]
    public bool IsMainSource {
        set {
            isMainSource = value;
            // Becoming the main source restores StandardVolume at once, undoing any ducking.
            if (isMainSource)
                Volume = StandardVolume;
        }
        get {
            return isMainSource;
        }
    }
    public AudioSource AudioSource {
        get {
            if (audioSource == null)
                audioSource = GetComponent(typeof(AudioSource)) as AudioSource;
            return audioSource;

        }
    }
    public float Volume {
        set {
            if (AudioSource)
                AudioSource.volume = value;
        }
        get {
            if (AudioSource)
                return AudioSource.volume;
            // -1 signals that there is no AudioSource.
            return -1;
        }
    }
    public float StandardVolume {
        set {
            originalVolume = value;
        }
        get {
            return originalVolume;
        }
    }
    protected bool isInsidePlayRadius {
        get;
        private set;
    }
    protected bool isInsideLoadRadius {
        get;
        private set;
    }

    //methods
    public virtual void Initialize(Player p) {
        // A second call is ignored, so group registration happens once per component.
        if (player != null)
            return;

        player = p;

        if (AudioSource == null)
            audioSource = gameObject.AddComponent<AudioSource>();

        foreach (SoundGroup.GROUP group in soundGroups)
            SoundManager.Instance.SoundGroups[(int)group].Add(this);
    }

    void Awake() {
        // Awake runs before Initialize can be called, so StandardVolume is the volume set in the
        // inspector.
        StandardVolume = AudioSource.volume;
    }

    void OnEnable() {
        if (player != null)
            player.OnPlayerPositionUpdate += NotifyMove;
    }
    void OnDisable() {
        if (player != null)
            player.OnPlayerPositionUpdate -= NotifyMove;
    }

    //group
    public void AddToGroup(SoundGroup.GROUP newGroup) {
        if (!soundGroups.Contains(newGroup)) {
            soundGroups.Add(newGroup);
            SoundManager.Instance.SoundGroups[(int)newGroup].Add(this);
        }
    }

    //sound
    protected virtual void NotifyMove(Vector3 position) {
        if (!gameObject.activeInHierarchy)
            return;

        float distanceToPlayer = Vector3.Distance(position, transform.position);

        #region load sound
        // Example with loadRadius 5: at distance 4 with no clip, the clip loads and the flag is
        // set; later, at distance 6 with the clip still present, it is unloaded. If a clip is
        // already assigned on entry, the flag stays false and the exit branch never runs.
        if (distanceToPlayer < loadRadius && AudioSource.clip == null) {
            if (!isInsideLoadRadius) {
                isInsideLoadRadius = true;
                OnEnterLoadRadius();
            }
        }
        else if (isInsideLoadRadius && distanceToPlayer > loadRadius && AudioSource.clip != null) {
            if (interruptSoundOnExit)
                Unload();
            else
                StartCoroutine(UnloadAfterFinished());
            // Called after unloading has started but before the flag is cleared.
            OnExitLoadRadius();
            isInsideLoadRadius = false;
        }
        #endregion
        #region play sound
        //play
        if (distanceToPlayer < activateRadius) {
            // The hook fires only on the transition into the radius, although the flag is written
            // on every update inside it.
            if (!isInsidePlayRadius)
                OnEnterPlayRadius();
            isInsidePlayRadius = true;
        }
        else if (isInsidePlayRadius && distanceToPlayer > activateRadius) {
            OnExitPlayRadius();
            isInsidePlayRadius = false;
        }
        #endregion
    }
    
    //clip
    protected virtual void OnEnterLoadRadius() {
        AudioSource.clip = SoundManager.Instance.LoadClip(audioClipName, this);
    }
    protected virtual void OnExitLoadRadius() { }

    //sound
    protected virtual void OnEnterPlayRadius() { }
    protected virtual void OnExitPlayRadius() { }

    public bool PlaySound(AudioClip clip = null) {
        return playSound(clip);
    }
    protected virtual bool playSound(AudioClip clip = null) {
        if (!gameObject.activeInHierarchy)
            return false;

        // A passed clip is used only when nothing is loaded; otherwise the loaded clip plays. A
        // failed load unloads and returns false.
        if (AudioSource.clip == null && clip != null) {
            AudioSource.clip = clip;
        }
        else if (AudioSource.clip == null) {
            AudioSource.clip = SoundManager.Instance.LoadClip(audioClipName, this);
            if (AudioSource.clip == null) {
                Unload();
                return false;
            }
        }
        
        //set volume according to source
        if (!IsMainSource)
            Volume = Mathf.Min(SoundManager.Instance.CurrentDuckingVolume, StandardVolume);
        //override/stop fading
        else if (currentFader != null)
            currentFader.Init(AudioSource, 0.1f, StandardVolume);

        AudioSource.Play();
        return true;
    }

    public virtual void StopSound() {
        if (AudioSource.clip != null) {
            // The important source finishes playing before it is unloaded; any other source stops
            // at once.
            if(SoundManager.Instance.CurrentImportantSource == this)
                StartCoroutine(UnloadAfterFinished());
            else {
                AudioSource.Stop();
                Unload();
            }

        }
    }

    public void Fade(float time, float targetVolume) {
        if (currentFader == null)
            currentFader = gameObject.AddComponent<SoundFader>();
        // The fader is created even for the main source, but main sources never fade; playSound
        // then uses it only to stop a running fade.
        if (!IsMainSource) {
            // Init resets the elapsed time to zero and replaces any earlier target and OnDone
            // callback.
            currentFader.Init(AudioSource, time, targetVolume);
            currentFader.StartFade();
        }
    }
    public void FadeToOriginalVolume(float time) {
        // Main sources are unchanged, because Fade skips them.
        Fade(time, originalVolume);
    }


    public IEnumerator UnloadAfterFinished() {
        // Polls once per frame end; isPlaying turns false when playback ends or is stopped.
        while (AudioSource.isPlaying)
            yield return new WaitForEndOfFrame();
        Unload();
    }
    public virtual void Unload() {
        AudioSource.clip = null;
        SoundManager.Instance.UnloadClip(audioClipName);
        // Raised even when no clip was loaded.
        if (OnDone != null)
            OnDone(this);
    }


    void OnDestroy() {
        foreach (SoundGroup.GROUP soundGroup in soundGroups)
            SoundManager.Instance.SoundGroups[(int)soundGroup].Remove(this);
    }
    void OnDrawGizmosSelected() {
        // Blue marks the load radius and red the activate radius, both drawn only in the editor.
        Gizmos.color = new Color(0, 0, 1, 0.2f);
        Gizmos.DrawSphere(transform.position, loadRadius);
        Gizmos.color = new Color(1, 0, 0, 0.2f);
        Gizmos.DrawSphere(transform.position, activateRadius);
    }
}
