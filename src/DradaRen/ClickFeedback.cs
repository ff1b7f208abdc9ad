/*
 * Gives brief feedback for taps on the two screen halves. A tap dims the matching icon to half
 * opacity and shows its area highlight. A delayed call then restores full opacity and hides the
 * highlight after visibleForInSec. OnEnable resets both sides so that no highlight is left
 * showing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DradaRen
{
	public class ClickFeedback : MonoBehaviour
	{

		[SerializeField]private Image leftArea;
		[SerializeField]private Image rightArea;
	
		[SerializeField]private Image img_jump;
		[SerializeField]private Image img_flip;
	
		[SerializeField]private float visibleForInSec = 0.2f;

		void OnEnable ()
		{
			disableLeftSide ();
			disableRightSide ();
		}

		// Use this for initialization
		void Start () 
		{
		
		}

		public void leftSideClicked ()
		{
			img_flip.color = getColorWithChangedOpacity (img_flip.color, 0.5f);
			// Invoke finds the method by its name string, so renaming disableLeftSide or
			// disableRightSide stops the delayed reset.
			Invoke ("disableLeftSide", visibleForInSec);
			leftArea.gameObject.SetActive (true);
		}

		void disableLeftSide ()
		{
			img_flip.color = getColorWithChangedOpacity (img_flip.color, 1f);
			leftArea.gameObject.SetActive (false);
		}

		public void rightSideClicked ()
		{
			img_jump.color = getColorWithChangedOpacity (img_jump.color, 0.5f);
			rightArea.gameObject.SetActive (true);
			Invoke ("disableRightSide", visibleForInSec);
		}

		void disableRightSide ()
		{
			img_jump.color = getColorWithChangedOpacity (img_jump.color, 1f);
			rightArea.gameObject.SetActive (false);
		}

		Color getColorWithChangedOpacity (Color inputColor, float toOpacity)
		{
			// Keeps RGB and swaps only alpha, e.g. (1, 0, 0, 1) at 0.5 becomes (1, 0, 0, 0.5).
			return new Color (inputColor.r, inputColor.g, inputColor.b, toOpacity);
		}

	}
}
