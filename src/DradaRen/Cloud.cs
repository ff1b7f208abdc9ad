/*
 * Scrolls a cloud layer left at a fixed speed and jumps it back right once it passes the left
 * boundary, giving an endless loop.
 */
using UnityEngine;

namespace DradaRen
{
	public class Cloud : MonoBehaviour
	{

		float speed = 2.5f;

		float screenWidth = 0f;
		float layerWidth = 52f;
		float leftBoundary;
		float rightBoundary;
		float nextPosition;

		Transform myTransform;

		[SerializeField]Transform[] cloudsInstances;
		float zoomAfterInterval;
		Transform randomCloudToZoom;
		float randomCloudStartScale;

		// Use this for initialization
		void Start ()
		{
			screenWidth = 60f;
			// With screenWidth 60 and layerWidth 52, leftBoundary is -56 and rightBoundary is 56.
			leftBoundary = -screenWidth / 2f - layerWidth / 2f;
			rightBoundary = -1f * leftBoundary;
			myTransform = transform;
		}
	
		// Update is called once per frame
		void Update ()
		{
			nextPosition = Time.deltaTime * speed;
			myTransform.Translate (Vector3.left * nextPosition);

			if (myTransform.localPosition.x < leftBoundary) {
				// Shifts right by two layer widths, 104 units.
				myTransform.Translate (Vector3.right * layerWidth * 2f);
			} 
		}
	}
}
