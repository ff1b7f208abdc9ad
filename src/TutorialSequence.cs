/*
 * Tracks progress through one TutorialData. currentStep indexes the instructions and shootAllowed
 * arrays, OnStepCompleted moves it forward and marks the sequence complete when it reaches
 * noOfSteps, and ShowStep sends the current instruction to TutorialManager's popup.
 */
using UnityEngine;

public class TutorialSequence {
	public TutorialData tutorialData;

	public int currentStep = 0;
	public bool isSequenceCompleted;

	public TutorialSequence(TutorialData data){
		tutorialData = data;
	}

	public void OnStepCompleted(){
		currentStep++;
		// Uses >= so that further calls after completion leave the sequence marked complete: with
		// 2 steps, the second call makes currentStep 2 and sets the flag.
		if (currentStep >= tutorialData.noOfSteps) {
			Debug.Log ("Tutorial sequence completed");
		
			isSequenceCompleted = true;

			}

		}

	public bool ShootAllowed(){
		// Valid only before the sequence completes; after completion currentStep equals noOfSteps,
		// one past the last index.
		return tutorialData.shootAllowed [(currentStep)];
	}

	public void ShowStep(){
		TutorialManager.instance.ShowTutorialPopUp (tutorialData.turnName, tutorialData.instructions [currentStep]);
	}
}
