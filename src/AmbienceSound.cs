/*
 * Loops this sound inside a shared sound group picked from SoundManager by ambienceAreaGroup, then
 * drives the whole group: fade in on entering the play radius, fade out on leaving, unload after
 * leaving the load radius.
 */
using UnityEngine;

public class AmbienceSound : AreaSound{
    [SerializeField]
    protected RandomSound stingerSound;

    [SerializeField]
    private SoundGroup.GROUP ambienceAreaGroup;
    private SoundGroup areaGroup;

    public override void Initialize(Player p){
        base.Initialize(p);
        areaGroup = SoundManager.Instance.SoundGroups[(int)ambienceAreaGroup];
        areaGroup.Add(this);
        AudioSource.loop = true;
    }

    protected override void OnEnterPlayRadius(){
        // Starts the group silent so the fade rises from 0 to 1.
        areaGroup.Volume = 0;
        areaGroup.Play();
        areaGroup.Fade(FadeLength, 1.0f);
    }
    protected override void OnExitPlayRadius(){
        areaGroup.Fade(FadeLength, 0.0f);
        stingerSound.StopSound();
    }
    protected override void OnExitLoadRadius(){
        base.OnExitLoadRadius();
        areaGroup.Fade(FadeLength, 0.0f);
        areaGroup.UnloadAfterDone();
    }
}
