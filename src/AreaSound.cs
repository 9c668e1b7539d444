using UnityEngine;

//plays a sound when the play radius is entered
public class AreaSound : BasicSound
{
    [SerializeField]
    protected TriggeredExternally triggeredOnDone;

    [SerializeField]
    protected float FadeLength = 5.0f;

    protected override void OnEnterPlayRadius()
    {
        AudioSource.volume = 0.0f;
        AudioSource.Play();
        Fade(FadeLength, 1.0f);
        // Added on every entry (once: one still waiting from an entry left during its fade-out is
        // taken off first) and removed in the handler, so each playback triggers triggeredOnDone
        // once.
        OnDone -= OnDoneHandler;
        OnDone += OnDoneHandler;
    }

    void Update()
    {
        //double check
        if (isInsidePlayRadius && !AudioSource.isPlaying)
            Unload();
        // Reloads the clip when it has been unloaded while the player is still inside and sound is
        // on.
        if (isInsidePlayRadius && AudioSource.clip == null && SoundManager.Instance.IsSoundOn)
            PlaySound(null);
    }

    protected override void OnExitPlayRadius()
    {
        Fade(FadeLength, 0.0f);
        // Unloads once fading out is finished, not immediately.
        currentFader.OnDone += FadeDoneHandler;
    }
    protected override void OnExitLoadRadius()
    {
        base.OnExitLoadRadius();
        Fade(FadeLength, 0.0f);
        UnloadAfterFinished();
    }

    void OnDoneHandler(BasicSound sound)
    {
        OnDone -= OnDoneHandler;
        if (triggeredOnDone != null)
        {
            triggeredOnDone.Trigger();
        }
    }

    void FadeDoneHandler(SoundFader fader)
    {
        Unload();
        Destroy(currentFader);
    }
}
