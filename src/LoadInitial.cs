public class LoadInitial : UnityEngine.MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // Goes straight to the main menu scene as soon as this scene starts.
        UnityEngine.Application.LoadLevel(Scenes.MAIN_MENU);
    }
}
