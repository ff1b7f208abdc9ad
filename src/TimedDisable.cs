using UnityEngine;
using EZObjectPools;

[AddComponentMenu("EZ Object Pools/Pooled Objects/Timed Disable")]
public class TimedDisable : PooledObject
{
    /// <summary>
    /// The timer to track elapsed time since enabling
    /// </summary>
    private float timer = 0f;

    /// <summary>
    /// How much time before this pooled object is disabled?
    /// </summary>
    public float DisableTime = 0f;

    /// <summary>
    /// On enable, reset the timer
    /// </summary>
    private void OnEnable()
    {
        // Reset on every enable, so each reuse from the pool gets the full DisableTime.
        timer = 0f;
    }

    /// <summary>
    /// Update the timer. If the timer has exceeded the DisableTime value, disable
    /// </summary>
    private void Update()
    {
        // Scaled time, so the countdown halts while Time.timeScale is 0.
        timer += Time.deltaTime;
        if(timer > DisableTime)
        {
            transform.parent = ParentPool.transform;
            gameObject.SetActive(false);
        }
    }
}
