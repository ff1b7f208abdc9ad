/*
 * Moves its object along its local up axis every frame and destroys it once its world height
 * exceeds a configured limit.
 */
using UnityEngine;

public class PopUp : MonoBehaviour {
    private Transform mTransform;

    [SerializeField]
    private float _DestroyPoint;
    [SerializeField]
    private float _Speed = 1.0f;

    private void Start() {
        mTransform = transform;
    }

    private void Update() {
        // Scaling by deltaTime keeps the rise frame-rate independent; the default 1.0 moves one
        // unit per second.
        mTransform.Translate(0, _Speed * Time.deltaTime, 0);

        if (mTransform.position.y > _DestroyPoint)     // Player설정한 최대 이동거리보다 현재 포지션이 높아 지면
            Destroy(gameObject);    // 삭제
    }
}
