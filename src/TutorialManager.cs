/*
 * Runs the in-game tutorial in two ways. LoadTutorialData builds a list of TutorialSequence
 * objects that ShowTutorial, IsShootAllowed and OnStepCompleted walk through using
 * currentTutorialSequence. Alongside it, a hand-written chain of ShowTutorialN and HideTutorialN
 * methods starts from ShowTutorial1 in Start. Each step is ended by a panel click, a timer or
 * another method call, and the tutorialNShown flags decide which step a click closes. The Canvas
 * sorting orders bring the popup or the cannon to the front, isShootAllowed gates shooting between
 * steps, and the last step saves FirstTime as 0 and loads the GamePlay scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class TutorialManager : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake; TutorialPanel and TutorialSequence reach the manager through this field.
    /// </summary>
    public static TutorialManager instance;

    /// <summary>
    /// Index into tutorialList; ShowTutorial, IsShootAllowed and OnStepCompleted all index with it,
    /// so it must stay below tutorialList.Count.
    /// </summary>
    public int currentTutorialSequence = 0;

    public TutorialPanel tutorialPanel;

    public Canvas tutorialCanvas;
    public Canvas cannonCanvas;

    public GameObject cannonOverLay;

    public Sprite fireBallSprite;
    public Sprite colorBallSprite;
    public Sprite bombBallSprite;
    /// <summary>
    /// Turned on by HideTutorial3, HideTutorial5 and HideTutorial6; nothing in this class turns it
    /// off.
    /// </summary>
    public GameObject tutorialTint;

	public List<TutorialSequence> tutorialList;

	/// <summary>
	/// OnTutorialPanelClick checks flags 1, 3, 5, 6, 8, 10, 12 and 13 in that order; flags 2, 4 and
	/// 7 are set by their own Show or Hide methods.
	/// </summary>
	public bool tutorial1Shown;
	public bool tutorial2Shown;
	public bool tutorial3Shown;
	public bool tutorial4Shown;
	public bool tutorial5Shown;
	public bool tutorial6Shown;
	public bool tutorial7Shown;
	public bool tutorial8Shown;
	public bool tutorial9Shown;
	public bool tutorial10Shown;
	public bool tutorial11Shown;
	public bool tutorial12Shown;
	public bool tutorial13Shown;
    public bool tutorial14Shown;

    /// <summary>
    /// A field, separate from IsShootAllowed(), which reads the sequence data instead. Every Show
    /// method except ShowTutorial2 sets it false, and ResetShootAllowed sets it true again.
    /// </summary>
    public bool isShootAllowed = true;

    private void Awake()
    {
        instance = this;
    }

    void Start () {
		// The list is built before the first popup, but ShowTutorial1 shows its text directly
		// rather than through the list.
		LoadTutorialData();
        ShowTutorial1();
    }

	public void LoadTutorialData(){
		tutorialList = new List<TutorialSequence>();

		// The switch has cases only for 0 and 1, so the pass with i = 2 adds nothing and the list
		// ends with two sequences.
		for (int i = 0; i < 3; i++) {

			TutorialData data = new TutorialData();

			switch(i){

			// Two steps: shooting is off on step 0 and on for step 1. The shootAllowed length
			// matches noOfSteps, so ShootAllowed stays in range until the sequence completes.
			case 0:
				{
					data.id = 1;
					data.turnName = "Move";
					data.strikerColor = "Blue";
					data.bubblePattern = "TutLvl1";
					data.noOfSteps = 2;
					data.instructions = new string[]{"Drag your finger to move the laser sight in the direction of the bubbles.", "Lift your finger to take a shot"};
					data.shootAllowed = new bool[]{false,true};

					tutorialList.Add (new TutorialSequence (data));
				}
				break;
			case 1:
				{
					data.id = 1;
					data.turnName = "SCORING";
					data.strikerColor = "Blue";
					data.bubblePattern = "TutLvl1";
					data.noOfSteps = 1;
					data.instructions = new string[]{"Congratulations, now lets learn about scoring. Make a combo of 3 or more of same color bubbles to score"};
					data.shootAllowed = new bool[]{true};

					tutorialList.Add (new TutorialSequence (data));
				}
				break;

			}	
		}	
	}

	/// <summary>
	/// If the current sequence has already completed, moves to the next one before showing a step.
	/// After OnStepCompleted has moved from sequence 0 to 1, sequence 1 is not complete, so this
	/// shows its step 0, "SCORING", with no second move.
	/// </summary>
	public void ShowTutorial(){
		
		Debug.Log ("Show Tutorial");
		if (tutorialList [currentTutorialSequence].isSequenceCompleted) {
			currentTutorialSequence++;
		}
		tutorialList [currentTutorialSequence].ShowStep ();

	}

	/// <summary>
	/// Reads shootAllowed at the current step of the current sequence, for example false for step 0
	/// of "Move".
	/// </summary>
	public bool IsShootAllowed(){
		return tutorialList [currentTutorialSequence].ShootAllowed ();
		}


	/// <summary>
	/// Called by TutorialPanel 0.5 s after its continue button is pressed. Completing the last step
	/// moves the index on at once.
	/// </summary>
	public void OnStepCompleted(){

		Debug.Log ("On Step Completed");
		tutorialList [currentTutorialSequence].OnStepCompleted ();
		if (tutorialList [currentTutorialSequence].isSequenceCompleted) {
			currentTutorialSequence++;
		}

	}

	/// <summary>
	/// Only turns on the panel and sets its texts; callers set the sorting orders, the continue
	/// button and the power-up image themselves.
	/// </summary>
	public void ShowTutorialPopUp(string title, string msg){
		tutorialPanel.gameObject.SetActive (true);
		tutorialPanel.title.text = title;
		tutorialPanel.instructionText.text = msg;
	}


	/// <summary>
	/// Returns the panel to its default state: both canvases at order 1, the overlay hidden, the
	/// texts cleared, the continue button shown and the power-up image hidden. Callers that need
	/// the cannon raised (HideTutorial3, 5 and 6) set the orders again after calling this, because
	/// calling it afterwards would lower them.
	/// </summary>
	public void HideTutorialPanel(){
		
        tutorialCanvas.sortingOrder = 1;
        cannonCanvas.sortingOrder = 1;

        cannonOverLay.SetActive (false);
		tutorialPanel.title.text = string.Empty;
		tutorialPanel.instructionText.text = string.Empty;
        tutorialPanel.continueButton.gameObject.SetActive(true);
        tutorialPanel.powerUpImg.gameObject.SetActive(false);

		tutorialPanel.gameObject.SetActive (false);
		}

	/// <summary>
	/// Closes the first step in the list whose flag is still false, sets that flag and returns, so
	/// one click ends exactly one step. For example, once flags 1 and 3 are set, a click runs
	/// HideTutorial5. Steps 2, 4, 7, 9 and 11 are not on this list. When all eight flags are true,
	/// a click does nothing.
	/// </summary>
	public void OnTutorialPanelClick(){

        Debug.Log("Tutorial Panel Click ");
        if (!tutorial1Shown)
        {

            Debug.Log("Hiding Tutorial 1 ");
            tutorial1Shown = true;
            HideTutorial1();
            return;
        }
        if (!tutorial3Shown)
        {

            Debug.Log("Hiding Tutorial 3 ");
            tutorial3Shown = true;
            HideTutorial3();
            return;
        }
        if (!tutorial5Shown)
        {

            Debug.Log("Hiding Tutorial 5 ");
            tutorial5Shown = true;
            HideTutorial5();
            return;
        }
        if (!tutorial6Shown)
        {

            Debug.Log("Hiding Tutorial 6 ");
            tutorial6Shown = true;
            HideTutorial6();
            return;
        }
        if (!tutorial8Shown)
        {

            Debug.Log("Hiding Tutorial 8 ");
            tutorial8Shown = true;
            HideTutorial8();
            return;
        }
        if (!tutorial10Shown)
        {

            Debug.Log("Hiding Tutorial 10 ");
            tutorial10Shown = true;
            HideTutorial10();
            return;
        }

        if (!tutorial12Shown)
        {

            Debug.Log("Hiding Tutorial 12 ");
            tutorial12Shown = true;
            HideTutorial12();
            return;
        } if (!tutorial13Shown)
        {

            Debug.Log("Hiding Tutorial 13 ");
            tutorial13Shown = true;
            HideTutorial13();
            return;
        
    }
    }


    public void ShowTutorial1()
    {
        isShootAllowed = false;
        // Order 2 puts the tutorial canvas above the cannon canvas, which HideTutorialPanel leaves
        // at 1.
        tutorialCanvas.sortingOrder = 2;
        // ShowTutorial8 later moves the title to y 100, and ShowTutorial13 moves it back to this
        // position.
        tutorialPanel.title.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, -25, 0);
        ShowTutorialPopUp("MOVE", "Drag your finger to move the laser sight in the direction of the bubbles.");
        
    }  
 
    /// <summary>
    /// Called by name through Invoke, so renaming it breaks each Invoke string that uses it.
    /// </summary>
    void ResetShootAllowed()
    {
        Debug.Log("Reset Shoot Allowed");
        isShootAllowed = true;
    }

    public void HideTutorial1()
    {
     
        // Shooting comes back half a second after the panel closes, not at the moment of the
        // click.
        Invoke("ResetShootAllowed",0.5f);
        HideTutorialPanel();

    }

    /// <summary>
    /// The continue button is hidden and this method is not on the click list, so HideTutorial2
    /// closes this step. Its flag is set here, when the step is shown.
    /// </summary>
    public void ShowTutorial2()
    {
        tutorialPanel.continueButton.gameObject.SetActive(false);
        // Order 3 lifts the cannon canvas above the tutorial canvas, together with the overlay, so
        // the striker is highlighted.
        cannonCanvas.sortingOrder = 3;
        cannonOverLay.SetActive(true);
        InGameScriptRefrences_Tutorial.strikerManager.strikerScript.HighLightStriker();
        ShowTutorialPopUp(string.Empty, "Lift your finger to take a shot.");

        tutorial2Shown = true;
    }

    public void HideTutorial2()
    {
        tutorialCanvas.sortingOrder = 1;
        HideTutorialPanel();
    }


    public void ShowTutorial3()
    {
        tutorialPanel.continueButton.gameObject.SetActive(true);
        tutorialCanvas.sortingOrder = 2;
        isShootAllowed = false;
        ShowTutorialPopUp("Congratulations!", "Now lets learn about scoring. Make a combo of 3 or more of same color bubbles to score.");

        // Random.Range(1, 6) gives 1 to 5. ResetBubbles gets one less than SetStriker: a roll of 3
        // calls ResetBubbles(2) and SetStriker(3, true).
        int rand = Random.Range(1, 6);
        InGameScriptRefrences_Tutorial.playingObjectGeneration.ResetBubbles(rand-1);
        InGameScriptRefrences_Tutorial.strikerManager.strikerScript.SetStriker(rand, true);
    }

    public void HideTutorial3()
    {
        // HideTutorialPanel runs before the orders below are raised; the other way round, it would
        // lower them again.
        Invoke("ResetShootAllowed", 0.5f);
        HideTutorialPanel();
        tutorialCanvas.sortingOrder = 2;
        tutorialTint.SetActive(true);
        cannonCanvas.sortingOrder = 3;
        cannonOverLay.SetActive(true);
        InGameScriptRefrences_Tutorial.strikerManager.strikerScript.HighLightStriker();
        // The same value, 3, goes to the bubble highlight and the input clamp here; steps 5 and 6
        // use 6 and 5, then 10 and 10.
        InGameScriptRefrences_Tutorial.playingObjectGeneration.HighLightBubbles(3);
        InGameScriptRefrences_Tutorial.strikerManager.inputScript.SetClampValues(3);

    }

    public void ShowTutorial4()
    {
        InGameScriptRefrences_Tutorial.playingObjectGeneration.DisableHighlights();
        // With the continue button hidden, only the Invoke timer below ends this step.
        tutorialPanel.continueButton.gameObject.SetActive(false);

        tutorialCanvas.sortingOrder = 2;
        cannonCanvas.sortingOrder = 1;
        cannonOverLay.SetActive(false);
        isShootAllowed = false;
        ShowTutorialPopUp(string.Empty, "Each broken bubble will give you 1 point. Make Combos to earn more.");

        // HideTutorial4 runs by name after 5 seconds, sets the flag and goes straight on to
        // ShowTutorial5.
        Invoke("HideTutorial4", 5);
    }

    public void HideTutorial4()
    {
        HideTutorialPanel();
        tutorial4Shown = true;
        
        ShowTutorial5();
    }

    public void ShowTutorial5()
    {
        tutorialCanvas.sortingOrder = 2;
        isShootAllowed = false;
        // The continue button was made visible again by HideTutorialPanel in HideTutorial4, and
        // flag 5 is still false, so a panel click reaches HideTutorial5.
        ShowTutorialPopUp("Combos", " +5 bonus points for Busting 5 or more bubbles in one shot.");

        int rand = Random.Range(1, 6);
        InGameScriptRefrences_Tutorial.playingObjectGeneration.ResetBubbles(rand-1);
        InGameScriptRefrences_Tutorial.strikerManager.strikerScript.SetStriker(rand, true);

    }

    public void HideTutorial5()
    {
        Debug.Log (" HideTutorial5");
        Invoke("ResetShootAllowed", 0.5f);
        HideTutorialPanel();
        cannonCanvas.sortingOrder = 3;
        cannonOverLay.SetActive(true);
        // Step 5 highlights 6 bubbles but clamps input with 5.
        InGameScriptRefrences_Tutorial.playingObjectGeneration.HighLightBubbles(6);
        InGameScriptRefrences_Tutorial.strikerManager.inputScript.SetClampValues(5);
        InGameScriptRefrences_Tutorial.strikerManager.strikerScript.HighLightStriker();
        tutorialCanvas.sortingOrder = 2;
        tutorialTint.SetActive(true);
    }

    public void ShowTutorial6()
    {
        Debug.Log ("Show Tutorial 6");
        tutorialCanvas.sortingOrder = 2;
        cannonCanvas.sortingOrder = 1;
        cannonOverLay.SetActive(false);
        isShootAllowed = false;
        ShowTutorialPopUp("Combos", " +10 bonus points for Busting 10 or more bubbles in one shot.");

        int rand = Random.Range(1, 6);
        InGameScriptRefrences_Tutorial.playingObjectGeneration.ResetBubbles(rand-1);
        InGameScriptRefrences_Tutorial.strikerManager.strikerScript.SetStriker(rand, true);

    }

    public void HideTutorial6()
    {
        Debug.Log (" HideTutorial6");
        // The striker and bubbles are highlighted before HideTutorialPanel runs, and the canvas
        // orders are raised only after it, so the cannon stays in front.
        Invoke("ResetShootAllowed", 0.5f);
        InGameScriptRefrences_Tutorial.strikerManager.strikerScript.HighLightStriker();
        InGameScriptRefrences_Tutorial.playingObjectGeneration.HighLightBubbles(10);
        InGameScriptRefrences_Tutorial.strikerManager.inputScript.SetClampValues(10);
        HideTutorialPanel();
        
        tutorialCanvas.sortingOrder = 2;
        cannonCanvas.sortingOrder = 3;
        cannonOverLay.SetActive(true);
        tutorialTint.SetActive(true);
    }

    public void ShowTutorial7()
    {
        Debug.Log ("Show Tutorial 7");
        tutorialPanel.continueButton.gameObject.SetActive(false);
        tutorialCanvas.sortingOrder = 2;
        cannonCanvas.sortingOrder = 1;
        cannonOverLay.SetActive(false);
        isShootAllowed = false;
        ShowTutorialPopUp(string.Empty, "That was awesome! Now lets understand Power ups.");

        // A 4-second timer ends this step, because the continue button is hidden.
        Invoke("HideTutorial7", 4);
    }

    public void HideTutorial7()
    {
        Debug.Log (" HideTutorial 7 ");
        HideTutorialPanel();
        
        tutorial7Shown = true;

        // Goes straight on to the bomb step; the panel reopens inside the same call.
        ShowTutorial8();
    }

    public void ShowTutorial8()
    {
        Debug.Log ("Show Tutorial 8");
        tutorialCanvas.sortingOrder = 2;
        isShootAllowed = false;
        // Moves the title to y 100 while the power-up image is shown.
        tutorialPanel.title.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, 100, 0);
        ShowTutorialPopUp("BOMB", "It destroys bubbles when it collides with them. Maximum of 5 bubbles can be destroyed.");

        tutorialPanel.powerUpImg.gameObject.SetActive(true);
        tutorialPanel.powerUpImg.sprite = bombBallSprite;
        // Unlike steps 3, 5 and 6, the bubble pattern and the striker are fixed here:
        // ResetBubbles(1) and striker 8 with false.
        InGameScriptRefrences_Tutorial.playingObjectGeneration.ResetBubbles(1);
        InGameScriptRefrences_Tutorial.strikerManager.strikerScript.SetStriker(8, false);
    }

    public void HideTutorial8()
    {
        Debug.Log (" HideTutorial 8");
        Invoke("ResetShootAllowed", 0.5f);
        HideTutorialPanel();
    }

    public void ShowTutorial9()
    {
        Debug.Log ("Show Tutorial 9");
        // The continue button is hidden and there is no timer here, so HideTutorial9 must be
        // called from elsewhere.
        tutorialPanel.continueButton.gameObject.SetActive(false);
        tutorialCanvas.sortingOrder = 2;
        isShootAllowed = false;
        ShowTutorialPopUp(string.Empty, "Now lets learn about Wild bubble");
    }

    public void HideTutorial9()
    {
        Debug.Log (" HideTutorial 9");
        HideTutorialPanel();
        
        // Opens the Wild bubble step 0.2 s after this panel is hidden.
        Invoke("ShowTutorial10", 0.2f);
    }

    public void ShowTutorial10()
    {
        Debug.Log ("Show Tutorial 10");
        tutorialCanvas.sortingOrder = 2;
        isShootAllowed = false;
        tutorialPanel.powerUpImg.gameObject.SetActive(true);
        tutorialPanel.powerUpImg.sprite = colorBallSprite;
        // The continue button was made visible by HideTutorialPanel in HideTutorial9, so a click
        // reaches HideTutorial10 once flag 8 is set.
        ShowTutorialPopUp("WILD BUBBLE", " A bubble that can match with a bubble of any color.");
        InGameScriptRefrences_Tutorial.strikerManager.strikerScript.SetStriker(6, false);
		
    }

    public void HideTutorial10()
    {
        Debug.Log (" HideTutorial 10");
        Invoke("ResetShootAllowed", 0.5f);
        HideTutorialPanel();
    }

    public void ShowTutorial11()
    {
        Debug.Log ("Show Tutorial 11");
        tutorialPanel.continueButton.gameObject.SetActive(false);
        tutorialCanvas.sortingOrder = 2;
        isShootAllowed = false;
        ShowTutorialPopUp(string.Empty, "Now lets learn about Fireball.");
    }

    public void HideTutorial11()
    {
        Debug.Log (" HideTutorial 11");
        HideTutorialPanel();
        
        // Opens the Fireball step 0.2 s later, in the same way as HideTutorial9.
        Invoke("ShowTutorial12", 0.2f);
    }

    public void ShowTutorial12()
    {
        Debug.Log ("Show Tutorial 12");
        tutorialCanvas.sortingOrder = 2;
        isShootAllowed = false;

        tutorialPanel.powerUpImg.gameObject.SetActive(true);
        tutorialPanel.powerUpImg.sprite = fireBallSprite;
        ShowTutorialPopUp("FireBall", " It cuts through the bubbles visible on the screen and moves in a straight line in the direction its shot.");
        InGameScriptRefrences_Tutorial.strikerManager.strikerScript.SetStriker(7, false);

    }

    public void HideTutorial12()
    {
        Debug.Log (" HideTutorial 12");
        Invoke("ResetShootAllowed", 0.5f);
        HideTutorialPanel();
    }

    public void ShowTutorial13()
    {
        Debug.Log ("Show Tutorial 13");
        tutorialCanvas.sortingOrder = 2;
        isShootAllowed = false;
        // Moves the title back to the y -25 used in ShowTutorial1.
        tutorialPanel.title.gameObject.GetComponent<RectTransform>().localPosition = new Vector3(0, -25, 0);
        ShowTutorialPopUp("Good Job!", "Now let's go and burst some bubbles.");

    }

    public void HideTutorial13()
    {
        Debug.Log (" HideTutorial 13");
        // Saving 0 under "FirstTime" records that the tutorial is finished.
        PlayerPrefs.SetInt("FirstTime", 0);
        // SceneManager.LoadScene completes at the end of the frame, so HideTutorialPanel below
        // still runs on this scene's objects.
        SceneManager.LoadScene("GamePlay");

        HideTutorialPanel();

   
    }

  }
