/*
 * Data for one tutorial sequence; instructions and shootAllowed are indexed by step, and noOfSteps
 * gives the step count.
 */
using UnityEngine;

public class TutorialData : MonoBehaviour {

	public int id;
	public string turnName;
	public int noOfSteps;
	public string[] instructions;
	public string bubblePattern;
	public string strikerColor;

	public bool[] shootAllowed;

}
