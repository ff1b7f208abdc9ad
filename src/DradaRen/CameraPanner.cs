/*
 * Each frame, unless the game is paused, shifts the camera along x by exactly as far as the player
 * moved since the previous frame, and adds that same distance to the game manager's running total.
 */
using UnityEngine;

namespace DradaRen
{
	public class CameraPanner : MonoBehaviour
	{

		public Player player;

		Transform playerTransform;
		float playersLastPositionX;
	
		Transform myTransform;
		float distTravelled;

		// Use this for initialization
		void Start () 
		{
			playerTransform = player.transform;
			myTransform = transform;
			playersLastPositionX = player.transform.position.x;
		}
	
		// Update is called once per frame
		void Update () 
		{
			if (GameManager.instance.isGamePaused == true)
				return;
			
			distTravelled = playerTransform.position.x - playersLastPositionX;
			GameManager.instance.incrementTotalDistanceTravelledBy (distTravelled);

			// Lerp with t = 1 returns its end value, so this is a plain shift: if the player went
			// from x 10 to 10.3, the camera's x rises by 0.3.
			myTransform.position = new Vector3 (Mathf.Lerp (myTransform.position.x, myTransform.position.x + distTravelled, 1f), myTransform.position.y, myTransform.position.z);

			playersLastPositionX = playerTransform.transform.position.x;
		}
	}
}
