/*
 * Plays a molotov throw and then sets a room on fire. Execute enables the molotov's movement
 * script, then waits for its tween time plus 0.085 seconds. After that it lets each listed wall
 * and the floor start their fire blend and activates the particle object and every listed fire.
 * With enableAutoStartDemo set, enabling the component starts this chain by itself after
 * autoStartDemoDelay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DispenseMolotovScript : GameEvent
{
    private MolotovSpecificMoveScript molotovScript;
    public GameObject molotov = null;
    public List<GameObject> WallsToBurn;
    public GameObject FloorToBurn;
    public GameObject ParticlesToEnable;
    public List<GameObject> FiresToStart;

    public bool enableAutoStartDemo = false;
    public float autoStartDemoDelay = 4.5f;

    void Start ()
    {
        molotovScript = molotov.GetComponent<MolotovSpecificMoveScript>();
    }

    void OnEnable ()
    {
        if (enableAutoStartDemo)
        {
            molotovScript = molotov.GetComponent<MolotovSpecificMoveScript>();
            StartCoroutine(delayStart(autoStartDemoDelay));
        }
    }

    //GameEvents Rare to have to Change the Execute Method
    public override void Execute(Action.ActionData data)
    {
        molotovScript.enable();

        // For example, with a 1 s tween the fires start 1.085 s after Execute.
        StartCoroutine(delayStartFire(molotovScript.tweenDuration+0.085f));
    }

    private IEnumerator delayStartFire(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        for (int i = 0; i < WallsToBurn.Count; ++i)
        {
            WallsToBurn[i].GetComponent<FireWallLerp>().canPlay = true;
        }
        

        FloorToBurn.GetComponent<FireWallLerp>().canPlay = true;
                
        ParticlesToEnable.SetActive(true);

        for (int i = 0; i < FiresToStart.Count;++i )
        {
            FiresToStart[i].SetActive(true);
        }
    }

    private IEnumerator delayStart(float wait)
    {
        yield return new WaitForSeconds(wait);
        molotovScript.enable();

        Execute(null);
    }
}
