/*
 * Animates a power-up pickup and hides it when it is collected. From Start, child 2 scales to half
 * size and back over and over, and child 3 spins about Z every frame. DestroyPowerUp hides the
 * pickup for one second, then restores it at a fixed local position.
 */
using UnityEngine;

public class NJPowerUpScript : MonoBehaviour {
    void Start() {
        Glow();
    }
    void Update() {
		// The turn is two degrees per frame, not per second, so at the 60 fps target this is 120
		// degrees a second.
		transform.GetChild(3).Rotate(0,0,2);
    }
    void Glow() {
        // Each scale tween lasts .5 s, so one pulse takes one second; each completion callback
        // starts the next tween, so the loop never ends.
        LeanTween.scale(transform.GetChild(2).gameObject, Vector3.one * .5f, .5f).setOnComplete(delegate () {
            LeanTween.scale(transform.GetChild(2).gameObject, Vector3.one, .5f).setOnComplete(delegate () {
                Glow();
            });
        });
    }
    public void DestroyPowerUp() {
        // Disabling the collider first stops a second trigger hit while the particle effect on
        // child 0 plays.
        GetComponent<BoxCollider2D>().enabled = false;
        transform.GetChild(0).GetComponent<ParticleSystem>().Play();
        transform.GetChild(1).gameObject.SetActive(false);
        transform.GetChild(2).gameObject.SetActive(false);
        transform.GetChild(3).gameObject.SetActive(false);
        LeanTween.delayedCall(1, () => {
            GetComponent<BoxCollider2D>().enabled = true;
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(2).gameObject.SetActive(true);
            transform.GetChild(3).gameObject.SetActive(true);
            transform.localPosition = new Vector3(0, -10, 0);
        });
    }
}
