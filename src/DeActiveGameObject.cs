/*
 * Hides its own GameObject once endTime seconds have passed since it was last enabled; each enable
 * restarts the count from zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeActiveGameObject : MonoBehaviour
{

    public float endTime;

    float time;
    bool _timerStart;

    void OnEnable()
    {
        _timerStart = true;
        time = 0;
    }

    IEnumerator GameObjDeactive(float t)
    {
        yield return new WaitForSeconds(t);
        this.gameObject.SetActive(false);
    }

    void FixedUpdate()
    {
        if (_timerStart)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so time grows by one
            // physics step per call.
            time += Time.deltaTime;
            if (time >= endTime)
            {
                this.gameObject.SetActive(false);
                _timerStart = false;
                time = 0;

            }
        }
    }
}
