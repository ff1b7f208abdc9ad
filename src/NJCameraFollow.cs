using UnityEngine;

/// <summary>
/// Keeps the main camera on the runner's height, offset upward so more floors show above than
/// below. It trails the runner smoothly; during a boost it keeps pace over the boost's time.
/// </summary>
public class NJCameraFollow : MonoBehaviour
{
    public Transform target;
    public float offsetY = 4f;
    public float smoothTime = 0.25f;

    float velocityY;
    float boostEnd;

    void LateUpdate()
    {
        float y = target.position.y + offsetY;
        if (Time.time < boostEnd)
            y = Mathf.SmoothDamp(transform.position.y, y, ref velocityY, boostEnd - Time.time);
        else
            y = Mathf.SmoothDamp(transform.position.y, y, ref velocityY, smoothTime);
        transform.position = new Vector3(transform.position.x, y, transform.position.z);
    }

    /// <summary>
    /// The runner is lifted over `time` seconds: the camera arrives with it rather than trailing.
    /// </summary>
    public void Booster(float time)
    {
        boostEnd = Time.time + time;
    }
}
