/*
 * When an object named Player enters its trigger, it reports the pickup and destroys itself.
 */
using UnityEngine;

namespace DradaRen
{
	public class Coin : MonoBehaviour
	{
		// Use this for initialization
		void Start()
		{

		}


		void OnTriggerEnter2D(Collider2D collider)
		{
			if (collider.name == "Player")
			{
				GameManager.instance.coinPicked();
				Destroy(gameObject);
			}
		}
	}
}
