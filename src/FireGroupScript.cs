/*
 * Turns the object to face whichever camera CameraManager reports, both on each camera switch and
 * whenever the object is enabled, unless allowAutoRotate is off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class FireGroupScript : MonoBehaviour
{
    float originalY;

    float whenToStart;

    public bool allowAutoRotate = true;

    void Start()
    {
        Singleton<CameraManager>.Instance.OnCameraSwitched += rotateObjectToFaceNewCamera;
        originalY = transform.position.y;
    }

    void OnDrawGizmos()
    {
    }

    void OnEnable()
    {
        originalY = transform.position.y;
        rotateObjectToFaceNewCamera(Singleton<CameraManager>.Instance.CurrentCamera);
    }

    void Update()
    {
    }

    void rotateObjectToFaceNewCamera(Camera cam)
    {
        if (allowAutoRotate)
        {
            // The target uses the height saved in originalY rather than the camera's height, so
            // while the object stays at that height it only turns about the vertical axis.
            transform.LookAt(new Vector3(cam.transform.position.x, originalY, cam.transform.position.z));
        }
    }

    IEnumerator waitForAnimationEnd(float wait)
    {
        yield return new WaitForSeconds(wait);
    }

    IEnumerator delayStart(float wait)
    {
        yield return new WaitForSeconds(wait);
    }
}
