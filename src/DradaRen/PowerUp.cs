using UnityEngine;

namespace DradaRen
{
	public class PowerUp : MonoBehaviour
	{
		public PowerUpType powerUpType;

		void OnTriggerEnter2D (Collider2D collider)
		{
			// Like Coin, the match is on the object name "Player".
			if (collider.name == "Player") {
				GameManager.instance.powerUpPicked (powerUpType);
				Destroy (gameObject);
			}
		}
	}
}
