/*
 * Burns away a paper material by raising its _Cutoff value by speed per second. Once the value
 * passes maxRange, playback stops and the object deactivates itself after delayDisableTime
 * seconds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;

public class PaperFireAnimator : MonoBehaviour
{
    public bool canPlay = true;
    public float delayDisableTime = 0.25f;
    public float speed = 0.03f;

    private float cutoff = -0.15f;
    private float initRange;
    private float maxRange = 1.1f;

    // Use this for initialization
    void Start()
    {
        renderer.material.SetFloat("_Cutoff", -0.35f);
    }

    // Update is called once per frame
    void Update()
    {
        if (canPlay)
        {
            cutoff += speed * Time.deltaTime;
            // With the defaults, the value starts at -0.15 and rises 0.03 per second, passing 1.1
            // after about 42 seconds; clearing canPlay keeps the coroutine from being started
            // twice.
            if (cutoff > maxRange)
            {
                canPlay = false;
                StartCoroutine(delayDisable(delayDisableTime));
            }
            renderer.material.SetFloat("_Cutoff", cutoff);
        }
    }

    IEnumerator delayDisable(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        gameObject.SetActive(false);
    }
}
