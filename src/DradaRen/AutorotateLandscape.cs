/*
 * On wake, lets the screen auto-rotate only between the two landscape orientations; both portrait
 * orientations are turned off.
 */
using UnityEngine;

namespace DradaRen
{
	public class AutorotateLandscape : MonoBehaviour
	{
		// Use this for initialization
		void Awake ()
		{
			Debug.Log("===========AutorotateLandscape");
			Screen.orientation = ScreenOrientation.AutoRotation;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToPortrait = false;
		}
	}
}
