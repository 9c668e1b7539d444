/*
 * Base component that stores a pause flag which subclasses can extend by overriding Pause.
 */
using UnityEngine;

public class IPausable : MonoBehaviour {

    protected bool isPaused;

    public virtual void Pause(bool pause)
    {
        isPaused = pause;
    }

}
