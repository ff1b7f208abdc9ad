/*
 * Holds the tutorial popup's widgets. Its continue handler hides the panel and, 0.5 s later
 * through Invoke, reports the finished step to TutorialManager.instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanel : MonoBehaviour {

	public Text title;
	public Text instructionText;
	public Button continueButton;
    public Image powerUpImg;

	public void OnContinueButtonClick(){
		gameObject.SetActive (false);
		// "DoWithDelay" is called by its name, so renaming the method breaks this call.
		Invoke ("DoWithDelay", 0.5f);
	}

	void DoWithDelay(){
		TutorialManager.instance.OnStepCompleted ();
	}
}
