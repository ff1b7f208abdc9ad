/*
 * A one-shot effect that destroys its own game object once its animation calls effectEnded.
 */
using UnityEngine;

namespace DradaRen
{
	public class Blast : MonoBehaviour
	{
	
		// Use this for initialization
		void Start ()
		{
	
		}
		
		#region animationCallbacks
		public void effectEnded ()
		{
			Destroy(gameObject);
		}
		#endregion
	}
}
