/*
 * A BasicSound subclass that adds no behavior; both callbacks are empty.
 */
using UnityEngine;

public class FootstepSound : BasicSound {

    void Start () {
	
	}

    void Update () {
	
	}
}
