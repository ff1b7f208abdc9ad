/*
 * Passes enableLaser and disableLaser calls straight on to the linked ObstacleLaser.
 */
using UnityEngine;

namespace DradaRen
{
	public class Laser : MonoBehaviour
	{

		public ObstacleLaser obstacleLaser;

		// Use this for initialization
		void Start ()
		{
		
		}
	

		public void enableLaser ()
		{
			obstacleLaser.enableLaser ();
		}
	

		public void disableLaser ()
		{
			obstacleLaser.disableLaser ();
		}
	}

}
