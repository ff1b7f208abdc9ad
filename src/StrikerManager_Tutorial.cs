/*
 * Manages the tutorial's shooter balls: the ball loaded on the striker, the preview ball waiting
 * at the next position, and an optional power-up ball. Start finds the scene anchors, and
 * StartLoader waits until LevelManager reports no rows left before it resets the playing objects,
 * builds the preview, moves the threshold line and loads the striker. GenerateStriker moves the
 * pending power-up or the preview onto the striker, and then refills the preview.
 * CheckCurrentStrikerColor replaces balls whose colour no longer remains, and SaveBallsID records
 * the loaded ball's prefab index for swaps. Shoot fires the striker and tweens the waiting ball
 * into place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StrikerManager_Tutorial : MonoBehaviour
{

    /// <summary>
    /// Found by name in StartLoader, so it stays null until that coroutine finishes;
    /// GenerateSwapStriker returns early while it is null.
    /// </summary>
    GameObject striker;
    public Striker_Tutorial strikerScript;
    LevelManager levelManager;

    public GameObject[] specialStrikerPrefabs;

    Transform currentStrikerPosition;
    Transform nextStrikerPosition;
    Transform nextPowerupPosition;
    public GameObject currentStrikerObject;
    public GameObject nextStrikerObject;
    public GameObject nextPowerUpStriker;


    public Transform thresoldLineTransform;
    /// <summary>
    /// Stays true until the first ball is parented; only that ball gets its local position zeroed,
    /// and GenerateNextStriker skips SaveBallsID while it is true.
    /// </summary>
    internal bool isFirstObject = true;

    /// <summary>
    /// Zero-based index into playingObjectsPrefabs, taken from the leading digit of a ball's name;
    /// a swap rebuilds the preview from it.
    /// </summary>
    private int currentStrikerBallID;
    /// <summary>
    /// Set by GenerateSwapStriker so that the next GenerateNextStriker reuses currentStrikerBallID
    /// instead of picking at random; cleared at the end of GenerateNextStriker.
    /// </summary>
    private bool isSwap = false;
    /// <summary>
    /// Only assigned on the NORMAL non-swap path and in CheckCurrentStrikerColor; while it is null,
    /// CheckCurrentStrikerColor returns at once.
    /// </summary>
    private ArrayList remainingObjects;

    public InputScript_Tutorial inputScript;

    public bool bStartDone = false;

    /// <summary>
    /// Set by GenerateNextStrikerAsPowerUp and consumed by the next GenerateStriker; Shoot reads it
    /// to choose which waiting ball to tween.
    /// </summary>
    private bool isPowerUpActive = false;

    private void Start()
    {
        bStartDone = false;

        currentStrikerPosition = GameObject.Find("Current Striker Position").transform;
        nextStrikerPosition = GameObject.Find("Next Striker Position").transform;
        nextPowerupPosition = GameObject.Find("PowerUp Positions").transform;
        // Setup runs in a coroutine because it needs the rows to be built first, and that is
        // checked once per frame.
        StartCoroutine(StartLoader());
    }

    private IEnumerator StartLoader()
    {
        while(LevelManager.instance.totalNumberOfRowsLeft>0)
        {
            yield return null;
         }

        isSwap = false;
        thresoldLineTransform = GameObject.Find("Thresold Line").transform;
        striker = GameObject.Find("Striker");
        strikerScript = striker.GetComponent<Striker_Tutorial>();
        InGameScriptRefrences_Tutorial.playingObjectManager.ResetAllObjects();
        InGameScriptRefrences_Tutorial.playingObjectManager.GetMissionCountTotal();
        // The preview must exist before GenerateStriker, which promotes it and then builds a fresh
        // preview, so the first load creates two balls.
        GenerateNextStriker();
        UpdateThresoldPosition();
        GenerateStriker();
        bStartDone = true;
    }

    void UpdateThresoldPosition()
    {
        // The line sits 0.6 units above the striker position, and Shoot ignores touches below it.
        thresoldLineTransform.position = new Vector3(thresoldLineTransform.position.x, currentStrikerPosition.position.y + 0.6f, thresoldLineTransform.position.z);
    }

    internal void GenerateStriker()
    {
        striker.transform.position = currentStrikerPosition.position;
        if (isPowerUpActive)
        {
            // The power-up takes the striker while the preview stays where it is; no new preview
            // is generated on this path.
            currentStrikerObject = nextPowerUpStriker;
            currentStrikerObject.name = nextPowerUpStriker.name;
            currentStrikerObject.transform.SetParent(striker.transform);
            // These flags on Striker_Tutorial are chosen by matching the names set in
            // GenerateNextStrikerAsPowerUp.
            if (currentStrikerObject.name == "FireBall")
            {
                Striker_Tutorial.instance.bombBall = false;
                Striker_Tutorial.instance.fireBall = true;
                Striker_Tutorial.instance.multiBall = false;
                Striker_Tutorial.instance.sCurrentSpecialBall = "Fire Ball";
            }
            if (currentStrikerObject.name == "BombBall")
            {
                Striker_Tutorial.instance.bombBall = true;
                Striker_Tutorial.instance.fireBall = false;
                Striker_Tutorial.instance.multiBall = false;
                Striker_Tutorial.instance.sCurrentSpecialBall = "Bomb Ball";
            }
            if (currentStrikerObject.name == "ColorBall")
            {
                Striker_Tutorial.instance.bombBall = true;
                Striker_Tutorial.instance.fireBall = false;
                Striker_Tutorial.instance.multiBall = false;
                Striker_Tutorial.instance.sCurrentSpecialBall = "Multicolor Ball";
            }
            // Marking it as a booster keeps CheckCurrentStrikerColor from replacing it when its
            // name is not among the remaining colours.
            currentStrikerObject.GetComponent<PlayingObject_Tutorial>().isBooster = true;
            inputScript.CheckColorBooster();
        }
        else
        {
            // On the normal path the preview becomes the current ball, and GenerateNextStriker
            // then fills the preview slot again.
            currentStrikerObject = nextStrikerObject;
            currentStrikerObject.transform.SetParent(striker.transform);
            GenerateNextStriker();
            inputScript.CheckColor();
        }
        if (isFirstObject)
        {
            currentStrikerObject.transform.localPosition = Vector3.zero;
            isFirstObject = false;
        }
        strikerScript.currentStrikerObject = currentStrikerObject;
        CheckCurrentStrikerColor();
        SaveBallsID();
        // The flag is cleared only after the booster check, so the next GenerateStriker takes the
        // normal path.
        if (isPowerUpActive)
        {
            inputScript.CheckColorBooster();
            isPowerUpActive = false;
        }
        else
        {
            inputScript.CheckColor();
        }
    }

    public void SaveBallsID()
    {
        if(currentStrikerObject!=null)
        {
            // A name starting with "3" gives 3, and the decrement turns it into index 2. Power-up
            // names have no leading digit, so the ID falls back to the preview's name, which is
            // expected to start with a digit.
            if (int.TryParse(currentStrikerObject.name.Substring(0, 1), out currentStrikerBallID))
            {
            }
            else if (nextStrikerObject != null)
                currentStrikerBallID = int.Parse(nextStrikerObject.name.Substring(0, 1));
            else
                return;
            currentStrikerBallID--;
        }
    }

    internal void GenerateSwapStriker()
    {
        Debug.Log("GenerateSwapStriker");

        if (striker == null || currentStrikerPosition == null)
            return;

        // The preview becomes the current ball, and GenerateNextStriker then rebuilds the preview
        // from the index saved for the former current ball, so the two trade colours.
        isSwap = true;

        striker.transform.position = currentStrikerPosition.position;
        currentStrikerObject = nextStrikerObject;
        currentStrikerObject.transform.SetParent(striker.transform);
        if (isFirstObject)
        {
            currentStrikerObject.transform.localPosition = Vector3.zero;
            isFirstObject = false;
        }
        strikerScript.currentStrikerObject = currentStrikerObject;
        GenerateNextStriker();
    }

    public void GenerateNextStriker()
    {
        int prefabIndex;
        // In NORMAL games a swap reuses the saved index. Otherwise the preview is picked at random
        // from the remaining objects, and when one ball or fewer is left there is no preview.
        if (LevelManager.GameType == LevelManager.GameTypes.NORMAL)
        {
            if (isSwap)
            {
                prefabIndex = currentStrikerBallID;
                nextStrikerObject = Instantiate(InGameScriptRefrences_Tutorial.playingObjectGeneration.playingObjectsPrefabs[prefabIndex],nextStrikerPosition.position,Quaternion.identity);
            }
            else
            {
                remainingObjects = InGameScriptRefrences_Tutorial.playingObjectManager.GetRemainingObjects();
                if (LevelManager.currentBalls > 1)
                {
                    if ((remainingObjects != null))
                    {
                        prefabIndex = Random.Range(0, remainingObjects.Count);

                        // For level 4 with 25 balls left, the preview is fixed to prefab index 4
                        // instead of a random pick.
                        if (LevelManager.levelNo == 4 && LevelManager.currentBalls == 25)
                        {
                            nextStrikerObject = Instantiate(InGameScriptRefrences_Tutorial.playingObjectGeneration.playingObjectsPrefabs[4], nextStrikerPosition.position, Quaternion.identity);
                        }
                        else
                        {
                            nextStrikerObject = Instantiate(remainingObjects[prefabIndex] as GameObject, nextStrikerPosition.position, Quaternion.identity);
                        }
                    }
                    else
                    {
                        // When no remaining list is available, prefab 0 is used.
                        nextStrikerObject = Instantiate(InGameScriptRefrences_Tutorial.playingObjectGeneration.playingObjectsPrefabs[0], nextStrikerPosition.position, Quaternion.identity);
                    }
                }
                else
                {
                    nextStrikerObject = null;
                }
            }
        }
        else
        {
            // Random.Range with int bounds excludes the maximum, so other game types pick an index
            // from 0 to 4.
            prefabIndex = isSwap ? currentStrikerBallID : Random.Range(0, 5);
            nextStrikerObject = Instantiate(
                InGameScriptRefrences_Tutorial.playingObjectGeneration.playingObjectsPrefabs[prefabIndex],
                nextStrikerPosition.position,
                Quaternion.identity);
        }

        // The preview is tagged "Striker" and its collider is disabled while it waits; outside
        // NORMAL games this happens only when more than one ball is left.
        if (LevelManager.GameType == LevelManager.GameTypes.NORMAL)
        {
            if (nextStrikerObject != null)
            {
                nextStrikerObject.tag = "Striker";
                nextStrikerObject.GetComponent<SphereCollider>().enabled = false;
            }
        }
        else
        {
            if (LevelManager.currentBalls > 1)
            {
                nextStrikerObject.tag = "Striker";
                nextStrikerObject.GetComponent<SphereCollider>().enabled = false;
            }
        }

        isSwap = false;
        if (!isFirstObject)
        {
            SaveBallsID();
        }
    }

    public void GenerateNextStrikerAsPowerUp(PowerupTypes powerupType)
    {
        // Every power-up starts as prefab 0 and is then re-skinned through child 0's sprite and
        // renamed. For a type not listed, it keeps the prefab's sprite and clone name, and
        // GenerateStriker sets no special flags for it.
        nextPowerUpStriker = Instantiate(InGameScriptRefrences_Tutorial.playingObjectGeneration.playingObjectsPrefabs[0], nextPowerupPosition.position, Quaternion.identity);
        nextPowerUpStriker.tag = "Striker";
        nextPowerUpStriker.GetComponent<SphereCollider>().enabled = false;

        switch (powerupType)
        {
            case PowerupTypes.BOMB:
                nextPowerUpStriker.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Striker_Tutorial.instance.spriteBombBall;
                nextPowerUpStriker.name = "BombBall";
                break;
            case PowerupTypes.COLOR:
                nextPowerUpStriker.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Striker_Tutorial.instance.spriteMultiBall;
                nextPowerUpStriker.name = "ColorBall";
                break;
            case PowerupTypes.FIRE:
                nextPowerUpStriker.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = Striker_Tutorial.instance.spriteFireBall;
                nextPowerUpStriker.name = "FireBall";
                break;
            default:
                break;
        }

        isPowerUpActive = true;
    }

   public void CheckCurrentStrikerColor()
    {
        // The method returns early when no remaining list has been cached, its first entry is
        // null, or no balls are left.
        if(remainingObjects == null)
            return;

        if (remainingObjects[0] == null || LevelManager.currentBalls < 1)
            return;


        ArrayList objectsRemainingNames = InGameScriptRefrences_Tutorial.playingObjectManager.GetRemainingObjectsNames();
        remainingObjects = InGameScriptRefrences_Tutorial.playingObjectManager.GetRemainingObjects();
        if (objectsRemainingNames != null && objectsRemainingNames.Count > 0)
        {
            // The current ball is replaced with the first remaining object when it is missing or,
            // unless it is a booster, when its name is no longer among the remaining names.
            if (currentStrikerObject == null || (!currentStrikerObject.GetComponent<PlayingObject_Tutorial>().isBooster && !objectsRemainingNames.Contains(currentStrikerObject.name)))
            {
                if (currentStrikerObject != null)
                    Destroy(currentStrikerObject);
                currentStrikerObject = Instantiate(remainingObjects[0] as GameObject, currentStrikerPosition.position, Quaternion.identity);
                currentStrikerObject.tag = "Striker";
                currentStrikerObject.GetComponent<SphereCollider>().enabled = false;
                currentStrikerObject.transform.SetParent(striker.transform);
                strikerScript.currentStrikerObject = currentStrikerObject;
            }
            // The preview is only checked when more than one ball is left, which matches
            // GenerateNextStriker leaving it null otherwise.
            if (LevelManager.currentBalls > 1)
            {
                if (nextStrikerObject == null || !objectsRemainingNames.Contains(nextStrikerObject.name))
                {
                    if (nextStrikerObject != null)
                        Destroy(nextStrikerObject);
                    nextStrikerObject = Instantiate(remainingObjects[0] as GameObject, nextStrikerPosition.position, Quaternion.identity);
                    nextStrikerObject.tag = "Striker";
                    nextStrikerObject.GetComponent<SphereCollider>().enabled = false;
                }
            }
        }
    }

    internal void Shoot(Vector3 touchedPosition)
    {
        if (strikerScript == null)
            return;

        // Shots are refused while the striker is busy or more than one iTween is running.
        if (strikerScript.isBusy || iTween.tweens.Count>1)
            return;
        if (touchedPosition.y < thresoldLineTransform.position.y)
        {
            return;
        }

        if(LevelManager.instance.running())
        {
            
            // The aim is the normalized direction from the striker to the touch, with x negated. A
            // touch at (2, 5) relative to the striker gives (0.371, 0.928), which is sent as
            // (-0.371, 0.928, 0).
            Vector3 TouchDir = (touchedPosition - currentStrikerPosition.position).normalized;
            strikerScript.Shoot(new Vector3(-TouchDir.x, TouchDir.y, 0));

            // The waiting ball moves to the striker position over 0.4 seconds, and a pending
            // power-up takes priority over the preview.
            if (isPowerUpActive)
            {
                iTween.MoveTo(nextPowerUpStriker.gameObject, currentStrikerPosition.position, 0.4f);
            }
            else if(nextStrikerObject!=null)
            {
                iTween.MoveTo(nextStrikerObject.gameObject, currentStrikerPosition.position, 0.4f);
            }
           
        }
      
    }

    public void FixStrikerPosition()
    {
        currentStrikerObject.transform.position = currentStrikerPosition.position;
    }

    public void SetStriker(int strikerType)
    {
        Debug.Log("SetStriker " + strikerType);
        // Type 1 builds prefab 0 and names it so that SaveBallsID reads digit 1, which is index 0.
        // Types 2 to 8 build prefab strikerType-1 as a multicolour booster, and any other value
        // does nothing.
        if (strikerType == 1)
        {
            Destroy(currentStrikerObject);

            currentStrikerObject = Instantiate(InGameScriptRefrences_Tutorial.playingObjectGeneration.playingObjectsPrefabs[strikerType - 1], currentStrikerPosition.position, Quaternion.identity);
            currentStrikerObject.name = "111(Clone)";
            inputScript.CheckColor();
        }

        else if (strikerType == 2 || strikerType == 3 || strikerType == 4 || strikerType == 5 || strikerType == 6 || strikerType == 7 || strikerType == 8)
        {
            Destroy(currentStrikerObject);

            currentStrikerObject = Instantiate(InGameScriptRefrences_Tutorial.playingObjectGeneration.playingObjectsPrefabs[strikerType - 1], currentStrikerPosition.position, Quaternion.identity);
            currentStrikerObject.name = "ColorBall(Clone)";
            Striker_Tutorial.instance.bombBall = true;
            Striker_Tutorial.instance.fireBall = false;
            Striker_Tutorial.instance.multiBall = false;
            Striker_Tutorial.instance.sCurrentSpecialBall = "Multicolor Ball";

            currentStrikerObject.GetComponent<PlayingObject_Tutorial>().isBooster = true; ;
            inputScript.CheckColorBooster();
        }
    }

}
