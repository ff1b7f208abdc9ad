using UnityEngine;

namespace MonsterTruck
{
    /// <summary>
    /// After a one-second wait, eases its object toward the world origin.
    /// </summary>
    public class MoveCionsCenter : MonoBehaviour
    {
        Transform mCollider;
        float mfTime;
        float mfPullFraction;
        float mfdelay=1f;

        void Start()
        {
            mCollider = transform;
        }

        void Update()
        {
            if(mfTime<mfdelay)
            {
                mfTime+=Time.deltaTime;
            }
            else
            {
                // mfPullFraction goes from 0 to 1 over one second, and each Lerp starts from the current
                // position, so the approach speeds up and reaches the origin once mfPullFraction hits 1.
                mfPullFraction = Mathf.MoveTowards(mfPullFraction, 1, Time.deltaTime);
                mCollider.position = Vector3.Lerp(mCollider.position, Vector3.zero, mfPullFraction);
            }
        }
    }
}
