/*
 * Start asks Animations.Scale to tween the object from its current scale to 0.1 smaller in x and
 * y.
 */
using UnityEngine;

namespace MonsterTruck
{
    public class AnimatNotification : MonoBehaviour
    {
        private void Start()
        {
            Animations.Scale(gameObject, transform.localScale, transform.localScale - new Vector3(0.1f, 0.1f, 0f), 0.2f, 0.1f, EaseEffect.linear, -1, false, true, null);
        }
    }
}
