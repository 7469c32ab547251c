/*
 * Shows a tip that pauses play through TimeManager.scale. After one second, a click closes the
 * tip, runs complteActipn if it is set, and restores the scale to 1.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class Tip : MonoBehaviour
{

    public bool readOver;
    public Action complteActipn;
    // Use this for initialization
    void Start()
    {

        DOVirtual.DelayedCall(1, ReadOver);
        TimeManager.scale = 0;
    }
    void ReadOver()
    {
        readOver = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (readOver)
        {
            if (Input.GetMouseButtonDown(0))
            {

                // Destroy takes effect at the end of the frame, so the callback and the scale
                // reset below still run.
                Destroy(gameObject);
                if (complteActipn != null)
                {
                    complteActipn();
                }
                TimeManager.scale = 1;
            }
        }
    }
}
