/*
 * Spawns a glass-shatter particle effect at a set spawn point, lets it remove itself after five
 * seconds, and records an analytics checkpoint.
 */
using UnityEngine;
using System;

public class BreakCarWindow : GameEvent
{
    [SerializeField]
    private GameObject particleParentSpawnPoint;

    [SerializeField]
    private GameObject shatterGlassParticlesPrafab;
    
    private GameObject particles;
    
    public override void Execute(Action.ActionData data)
    {
        particles = (GameObject)Instantiate(shatterGlassParticlesPrafab);
        particles.transform.parent = particleParentSpawnPoint.transform;
        // Parenting comes first, so a zero local position puts the particles exactly on the spawn
        // point; the rotation is copied in world space.
        particles.transform.localPosition = new Vector3(0, 0, 0);
        particles.transform.rotation = particleParentSpawnPoint.transform.rotation;
        particles.GetComponent<DelayKillSelf>().KillYourself(5f);
        
        GameAnalyticsManager.Instance.Checkpoint("BreakCarWindow");
    }
}
