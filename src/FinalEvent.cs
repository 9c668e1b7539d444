/*
 * Plays the ending as a list of timed camera steps, then loads the credits scene. Input is locked
 * and the GUI switches to its outro state. Each step switches camera, runs its start events, waits
 * its duration and runs its end events.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class FinalEvent : GameEvent
{
    /// <summary>
    /// One shot in the ending; null entries in either event list are skipped, and each event is
    /// executed with null data.
    /// </summary>
    [Serializable]
    public class FinalEventStep
    {
        public Camera cameraInStep;
        public float duration;
        public List<GameEvent> extraEventsAtBeginning;
        public List<GameEvent> extraEventsAtEnd;
    }

    [SerializeField]
    private List<FinalEventStep> finalSequence;


    public override void Execute(Action.ActionData data)
    {
        StartCoroutine(final());
    }

    private IEnumerator final()
    {
        yield return new WaitForSeconds(0.1f);
        InputManager.Instance.onAllInputEnabled = false;
        GUIManager.Instance.FSM.ChangeState(GUIManager.Instance.StateGUIOutro);
        foreach(FinalEventStep FinalStep in finalSequence)
        {
            CameraManager.Instance.SwitchCamera(FinalStep.cameraInStep);
            foreach (var item in FinalStep.extraEventsAtBeginning)
            {
                if (item != null)
                {
                    item.Execute(null);
                }
            }

            yield return new WaitForSeconds(FinalStep.duration);
            foreach (var item in FinalStep.extraEventsAtEnd)
            {
                if (item != null)
                {
                    item.Execute(null);
                }
            }
        }

        // Input comes back only after the last step, just before the credits load.
        InputManager.Instance.onAllInputEnabled = true;
        Application.LoadLevel(Scenes.CREDITS);
    }
}
