/*
 * Moves the GUI from the playing state to the in-game menu when Escape is pressed (the Android
 * back key) or when the application pauses. In any other state it does nothing.
 */
using UnityEngine;

public class AndroidManager : MonoBehaviour {

    void Update() {
    
        if (Input.GetKeyDown (KeyCode.Escape)) {
           // FSM stays null until GUIManager.Start runs, so these checks cover the early frames.
           if (Singleton<GUIManager>.Instance != null && Singleton<GUIManager>.Instance.FSM != null && Singleton<GUIManager>.Instance.FSM.CurrentState == Singleton<GUIManager>.Instance.StateGUIPlaying) {
                Singleton<GUIManager>.Instance.FSM.ChangeState(Singleton<GUIManager>.Instance.StateGUIIngameMenu);
            }
        }
    }

    void OnApplicationPause() {

            if (Singleton<GUIManager>.Instance != null && Singleton<GUIManager>.Instance.FSM != null && Singleton<GUIManager>.Instance.FSM.CurrentState == Singleton<GUIManager>.Instance.StateGUIPlaying) {
                Singleton<GUIManager>.Instance.FSM.ChangeState(Singleton<GUIManager>.Instance.StateGUIIngameMenu);
            }
    }
}
