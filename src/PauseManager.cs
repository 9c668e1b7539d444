/*
 * Pauses or resumes every active IPausable component, including subclasses, and keeps the device
 * screen awake from Start onward.
 */
using UnityEngine;

public class PauseManager : Singleton<PauseManager>
{
	public PauseManager() {}

    void Start ()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void Pause(bool pause)
    {
        IPausable[] pausables = Object.FindObjectsOfType(typeof(IPausable)) as IPausable[];

        foreach (IPausable p in pausables)
        {
            p.Pause(pause);
        }
    }
}
