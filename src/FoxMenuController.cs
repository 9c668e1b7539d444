/*
 * Starts loading the main_beta scene in the background as soon as the menu starts. The scene is
 * held back from activating until StartGame shows the loading screen and two seconds pass.
 */
using System.Collections;
using UnityEngine;

public class OnEnable: BaseOnEnable{}

public class FoxMenuController : MainMenuController { 

    private AsyncOperation op;    
    [SerializeField]
    private GameObject loadingScreen;

    void Start() {

        loadingScreen.SetActive(false);
        op = Application.LoadLevelAsync("main_beta");
        // While this is false, the scene can finish loading but is not switched to; StartGame
        // depends on op having been set here.
        op.allowSceneActivation = false;
    }

    public void StartGame() {

        StartCoroutine(loading());
    }

    IEnumerator loading() {

        loadingScreen.SetActive(true);
        yield return new WaitForSeconds(2);
        
        op.allowSceneActivation = true;
    }

}
