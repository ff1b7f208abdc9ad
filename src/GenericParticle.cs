/*
 * A pooled effect: PrepareParticle shows the object, restarts its particle system, plays its sound
 * unless AudioManagar is muted, and sets endTime PlayingTime seconds ahead on the unscaled clock
 * for the pool to check.
 */
using UnityEngine;

public class GenericParticle : MonoBehaviour {

	[Header("Config")]
	public Transform thisTransform;
	public GameObject thisGameObject;
	public float PlayingTime;
	public ParticleSystem particlesystem;
	public ParticleType particleType;
	public AudioSource bubbleburstSound;

	[HideInInspector]
	public float endTime;


	public void PrepareParticle()
	{
		thisGameObject.SetActive(true);
		endTime = Time.unscaledTime + PlayingTime;
		particlesystem.Stop();
		particlesystem.Play();
		if (!AudioManagar.instance.mute) bubbleburstSound.Play(); 
	}

	public void DeactiveParticle()
	{
		thisGameObject.SetActive(false);
	}
	
}
