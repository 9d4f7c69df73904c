/*
 * Counts a timer down by the frame time and returns reset_value once it reaches zero.
 */
using UnityEngine;

public class Timer
{
    public float UpdateTimers(float given_timer, float reset_value = 0)
    {
        given_timer -= Time.deltaTime;

        if(given_timer <= 0)
        {
            given_timer = reset_value;
        }

        return given_timer;
    }
}
