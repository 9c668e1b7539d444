/*
 * Keeps track of which scene camera is active and switches by disabling the old camera and
 * enabling the new one. It remembers the last camera it left so that camera can be returned to.
 * Start takes the main camera as current and finds the GUI camera by its tag. Listeners of
 * OnCameraSwitched are told after each real switch.
 */
using UnityEngine;

public class CameraManager : Singleton<CameraManager>
{
    public delegate void OnCameraSwitchedDelegate(Camera camera);
    public event OnCameraSwitchedDelegate OnCameraSwitched;

    Camera guiCam;


    Camera currentCamera;
    public Camera CurrentCamera
    {
        get { return currentCamera; }
    }

    Camera previousCamera;
    public Camera PreviousCamera
    {
        get { return previousCamera; }
    }

    public Camera GUICamera
    {
        get { return guiCam; }
    }

	private void Start ()
    {
        guiCam = GameObject.FindGameObjectWithTag("GUICamera").camera;
        currentCamera = Camera.main;
	}

    public void SwitchCamera(Camera newCamera)
    {
        // Asking for the camera already in use returns early, so no event fires and the previous
        // camera is not overwritten.
        if(currentCamera == newCamera)
        {
            return;
        }

        if(currentCamera != null)
        {
            currentCamera.enabled = false;
            previousCamera = currentCamera;
        }
        currentCamera = newCamera;
        if (newCamera != null)
        {
            newCamera.enabled = true;
        }

        if (OnCameraSwitched != null)
        {
            OnCameraSwitched(newCamera);
        }
    }

    /// <summary>
    /// The camera being left becomes the new previous camera, so repeated calls toggle between the
    /// same two cameras.
    /// </summary>
    public void SwitchToPreviousCamera()
    {
        if (previousCamera != null)
        {
            SwitchCamera(previousCamera);
        }
    }
}
