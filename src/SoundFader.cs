using UnityEngine;

public class SoundFader : MonoBehaviour {

    public delegate void OnDoneDelegate(SoundFader fader);
    public OnDoneDelegate OnDone;

    private bool fade;

    void Update() {
        if (fade && CurrentSource != null && CurrentTime < TotalTime) {
            // Lerps from the current volume rather than the start, so the fade is eased and gets
            // faster near its end.
            CurrentSource.volume = Mathf.Lerp(CurrentSource.volume, CurrentTargetVolume, CurrentTime / TotalTime);
            CurrentTime += Time.deltaTime;
        }

        // Ends once TotalTime is reached, so a zero-time fade ends on the next frame.
        if (fade && CurrentTime >= TotalTime) {
            CurrentSource.volume = CurrentTargetVolume;
            fade = false;
            if (OnDone != null)
                OnDone(this);
        }
    }

    public void Init(AudioSource source, float fadeTime, float targetVolume, OnDoneDelegate onDone = null) {
        CurrentSource = source;
        TotalTime = fadeTime;
        CurrentTime = 0;
        CurrentTargetVolume = targetVolume;
        OnDone = onDone;
        // Init only configures the fade; StartFade must be called to run it. Any earlier OnDone is
        // replaced.
        fade = false;
    }
    public float CurrentTime {
        get;
        private set;
    }
    public float TotalTime {
        get;
        private set;
    }
    public float CurrentTargetVolume {
        get;
        private set;
    }
    public AudioSource CurrentSource {
        get;
        private set;
    }

    public void StartFade() {
        fade = true;
    }
    public void Pause() {
        fade = false;
    }
}
