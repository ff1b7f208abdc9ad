/*
 * Runs the pooled falling pickups for the paddle game: power-ups, candy and the hat and sock
 * decorations. Awake fills one pool per type with inactive child objects, and the spawn paths only
 * reactivate a free member and launch it. SetCollectible maps a requested type to a pool,
 * sometimes swapping in a decoration. AfterNonHitObstaclePowerUp drops a power-up chosen by the
 * XML reader from above the top boundary. After SetAfterLevelCompleteFallingCandy, Update drops a
 * timed shower of candy and then starts the level-complete page.
 */
using System.Collections;
using UnityEngine;

public class CollectibleHandler : MonoBehaviour
{
    /// <summary>
    /// Indexed by eCollectiblesState value; Awake reads up to SantaSocks + 2, so the table set in
    /// the Inspector must reach that slot.
    /// </summary>
    public GameObject[] _CollectiblePrefs = new GameObject[10];
    public BallManager _BallManager;
    public Transform _TopBoundryCollider;
    public Transform _Paddle;
    public LevelMag _levelComplete;
    bool mbControl;
    /// <summary>
    /// True while the end-of-level candy shower runs; set by SetAfterLevelCompleteFallingCandy and
    /// cleared by Update when the shower ends.
    /// </summary>
    bool mbStartFallingCandies = false;
    /// <summary>
    /// Seconds since the last shower tick, compared against mfDelayTime.
    /// </summary>
    private float mfCandyFallgDCount = 0.0f;
    private float mfDelayTime = 0.0f;
    /// <summary>
    /// Shower ticks so far; the shower ends when this reaches miGotCandies.
    /// </summary>
    private int miCandyCount = 0;
    private int miGotCandies = 0;
    private Vector2 mvScreenSize;
    /// <summary>
    /// Multi-ball requests since the last resetPowerUpCount; only the first two give a real
    /// multi-ball.
    /// </summary>
    private int miMultiCount = 0;
    /// <summary>
    /// Acid requests since the last resetPowerUpCount; a value above 1 makes later acid requests
    /// spawn decorations.
    /// </summary>
    private int miAcidCount = 0;
    /// <summary>
    /// Each power-up pool holds this many objects, so at most three of one type can be active at
    /// once.
    /// </summary>
    int miEachPowerUpLength = 3;
    int miCandyLength = 60;

    GameObject[] mgCandy;
    GameObject[] mgDanger;
    GameObject[] mgPaddle_Contract;
    GameObject[] mgPaddle_Expand;
    GameObject[] mgBall_Heavy;
    GameObject[] mgBall_Contract;
    GameObject[] mgBall_Multiple;
    GameObject[] mgBall_Acid;
    GameObject[] mgBall_Slow;
    GameObject[] mgBall_Fast;
    GameObject[] mgSantaHat;
    GameObject[] mgSantaSocks1;
    GameObject[] mgSantaSocks2;
    GameObject[] mgSantaSocks3;

    public LevelMag _LevelMag;

    public XmlReader _XmlReader;
    int BallNotHitObsCountCount;
    public ScreenManager _screenMag;

    /// <summary>
    /// The pools are built here once, so every spawn path only reactivates a pooled object;
    /// SetCollectible and the other spawners need Awake to have run first.
    /// </summary>
    private void Awake()
    {
        mgCandy = new GameObject[miCandyLength];
        mgDanger = new GameObject[miEachPowerUpLength];
        mgPaddle_Contract = new GameObject[miEachPowerUpLength];
        mgPaddle_Expand = new GameObject[miEachPowerUpLength];
        mgBall_Heavy = new GameObject[miEachPowerUpLength];
        mgBall_Contract = new GameObject[miEachPowerUpLength];
        mgBall_Multiple = new GameObject[miEachPowerUpLength];
        mgBall_Acid = new GameObject[miEachPowerUpLength];
        mgBall_Slow = new GameObject[miEachPowerUpLength];
        mgBall_Fast = new GameObject[miEachPowerUpLength];
        mgSantaHat = new GameObject[miEachPowerUpLength];
        mgSantaSocks1 = new GameObject[miEachPowerUpLength];
        mgSantaSocks2 = new GameObject[miEachPowerUpLength];
        mgSantaSocks3 = new GameObject[miEachPowerUpLength];

        for (int i = 0; i < miEachPowerUpLength; i++)
        {
            mgDanger[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_Danger);
            mgPaddle_Contract[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_Paddle_Contract);
            mgPaddle_Expand[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_Paddle_Expand);
            mgBall_Heavy[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_Ball_Heavy);
            mgBall_Contract[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_Ball_Contract);
            mgBall_Multiple[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_Ball_Multiple);
            mgBall_Acid[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_Ball_Acid);
            mgBall_Slow[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_Ball_Slow);
            mgBall_Fast[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_Ball_Fast);
            mgSantaHat[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_SantaHat);
            mgSantaSocks1[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_SantaSocks);
            // The three sock variants come from consecutive prefab slots starting at SantaSocks.
            mgSantaSocks2[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_SantaSocks + 1);
            mgSantaSocks3[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_SantaSocks + 2);
        }

        for (int i = 0; i < miCandyLength; i++)
        {
            mgCandy[i] = InstantiteObjectsAtStart((int)eCollectiblesState.Collectibles_Candy);
        }

        // World position of the top-right screen corner; its x sets the horizontal spawn range.
        mvScreenSize = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, Screen.height));

    }

    /// <summary>
    /// Spawns at the handler's position and parents to it, so the active-child counts and resets
    /// see the object; it starts inactive until a spawn path claims it.
    /// </summary>
    private GameObject InstantiteObjectsAtStart(int pIndex)
    {
        GameObject tPref = Instantiate(_CollectiblePrefs[pIndex], transform.position, transform.rotation);
        tPref.transform.parent = transform;
        tPref.SetActive(false);
        return tPref;
    }

    /// <summary>
    /// Some requests are swapped for decorations by chance or by count, and most real power-ups are
    /// reported to the level handler as produced.
    /// </summary>
    public void SetCollectible(eCollectiblesState state, Vector3 pPosition)
    {
        GameObject[] tPowerUpRef = null;
        switch (state)
        {
            case eCollectiblesState.Collectibles_Ball_Acid:

                int tCurrLevel = CommonClass._LevelSelectedButton;

                // Only on levels up to 3 can an acid ball spawn.
                if (tCurrLevel <= 3)
                {
                    tPowerUpRef = mgBall_Acid;
                    miAcidCount++;
                    DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOgPowerUpProduced);
                }
                else
                {
                    // Above level 3 the acid pool is skipped, and the count is forced to 2 so the
                    // next block always swaps in a decoration; for example, level 5 leaves
                    // tPowerUpRef null until that block sets it.
                    miAcidCount = 2;
                }

                // On levels up to 3 the first acid request (count 1) gives an acid ball and every
                // later one becomes a decoration, until resetPowerUpCount; the second request is
                // still reported as produced.
                if (miAcidCount > 1)
                {
                    // Integer range 0 to 7: values 4 and 5 give the hat (1 in 4), 6 and 7 give
                    // socks (1 in 4, so each variant is 1 in 12), and 0 to 3 give candy (1 in 2).
                    int tRandObj = Random.Range(0, 8);

                    if (tRandObj == 4 || tRandObj == 5)
                    {
                        tPowerUpRef = mgSantaHat;
                    }

                    else if(tRandObj == 6 || tRandObj == 7)
                    {
                        int tRandNum = Random.Range(0, 3);

                        if (tRandNum == 0)
                            tPowerUpRef = mgSantaSocks1;
                        else if (tRandNum == 1)
                            tPowerUpRef = mgSantaSocks2;
                        else
                            tPowerUpRef = mgSantaSocks3;
                    }

                    else
                    {
                        tPowerUpRef = mgCandy;
                    }
                }
                break;

            case eCollectiblesState.Collectibles_Ball_Contract:
                tPowerUpRef = mgBall_Contract;
                DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOgPowerUpProduced);
                break;

            case eCollectiblesState.Collectibles_Ball_Fast:
                tPowerUpRef = mgBall_Fast;
                DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOgPowerUpProduced);
                break;

            case eCollectiblesState.Collectibles_Ball_Heavy:
                tPowerUpRef = mgBall_Heavy;
                DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOgPowerUpProduced);
                break;

            case eCollectiblesState.Collectibles_Ball_Multiple:

                tPowerUpRef = mgBall_Multiple;
                miMultiCount++;

                // The first two multi-ball requests are reported and delivered; from the third on,
                // none is reported and a decoration is spawned instead.
                if (miMultiCount <= 2)
                {
                    DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOgPowerUpProduced);
                }

                if (miMultiCount > 2)
                {
                    int tRandObj = Random.Range(0, 8);

                    if (tRandObj == 4 || tRandObj == 5)
                    {
                        tPowerUpRef = mgSantaHat;
                    }

                    else if (tRandObj == 6 || tRandObj == 7)
                    {
                        int tRandNum = Random.Range(0, 3);

                        if (tRandNum == 0)
                            tPowerUpRef = mgSantaSocks1;
                        else if (tRandNum == 1)
                            tPowerUpRef = mgSantaSocks2;
                        else
                            tPowerUpRef = mgSantaSocks3;
                    }

                    else
                    {
                        tPowerUpRef = mgCandy;
                    }
                }
                break;

            case eCollectiblesState.Collectibles_Ball_Slow:
                tPowerUpRef = mgBall_Slow;
                DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOgPowerUpProduced);
                break;

            case eCollectiblesState.Collectibles_Candy:

                // A candy request can itself turn into a hat or socks, with the same odds as
                // above.
                int tRandObject = Random.Range(0, 8);

                if (tRandObject == 4 || tRandObject == 5)
                {
                    tPowerUpRef = mgSantaHat;
                }

                else if (tRandObject == 6 || tRandObject == 7)
                {
                    int tRandNum = Random.Range(0, 3);

                    if (tRandNum == 0)
                        tPowerUpRef = mgSantaSocks1;
                    else if (tRandNum == 1)
                        tPowerUpRef = mgSantaSocks2;
                    else
                        tPowerUpRef = mgSantaSocks3;
                }
                else
                {
                    tPowerUpRef = mgCandy;
                }
                break;

            case eCollectiblesState.Collectibles_Danger:
                //freeze ..!!
                DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOgPowerUpProduced);
                tPowerUpRef = mgDanger;
                break;

            case eCollectiblesState.Collectibles_Paddle_Expand:
                DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOgPowerUpProduced);
                tPowerUpRef = mgPaddle_Expand;
                break;

            case eCollectiblesState.Collectibles_Paddle_Contract:
                tPowerUpRef = mgPaddle_Contract;
                DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOgPowerUpProduced);
                break;
        }

        // Stays null for states with no case here, such as Collectibles_Ball_Normal, and then
        // nothing spawns.
        if (tPowerUpRef != null)
            ActiveObjects(tPowerUpRef, pPosition);
    }

    /// <summary>
    /// Activates the object.
    /// </summary>
    /// <param name="pPowerUps">PowerUps list</param>
    private void ActiveObjects(GameObject[] pPowerUps, Vector3 pPosition)
    {
        // Caps SetCollectible spawns: the scan returns once a fifth active child is found, so with
        // four active one more may still spawn.
        int tTotalObj = 0;

        foreach (Transform child in gameObject.transform)
        {
            if (child.gameObject.activeSelf == true)
            {
                tTotalObj++;
            }

            if (tTotalObj > 4)
            {
                return;
            }
        }

        // Takes the first inactive member of the pool; if every member is already active the
        // request is dropped.
        for (int i = 0; i < pPowerUps.Length; i++)
        {
            if (!pPowerUps[i].activeSelf)
            {
                pPowerUps[i].SetActive(true);
                pPowerUps[i].transform.position = pPosition;

                // Launches the object and resets its physics; see instantateCollectibles.
                instantateCollectibles(pPowerUps[i], pPosition);

                break;

            }
        }
    }

    /// <summary>
    /// Works like ActiveObjects without the active-child cap; used for the timed power-up drops.
    /// </summary>
    private void ActivePowerUpOnTime(GameObject[] pPowerUps, Vector3 pPosition)
    {

        for (int i = 0; i < pPowerUps.Length; i++)
        {
            if (!pPowerUps[i].activeSelf)
            {
                pPowerUps[i].SetActive(true);
                pPowerUps[i].transform.position = pPosition;
                instantateCollectibles(pPowerUps[i], pPosition);
                break;

            }
        }
    }

    /// <summary>
    /// Deactivates the active children, returning them to their pools, but leaves the shower state
    /// and the multi and acid counts as they are.
    /// </summary>
    public void ResetPowerUps()
    {
        foreach (Transform child in gameObject.transform)
        {
            if (child.gameObject.activeSelf == true)
            {
                child.gameObject.SetActive(false);
            }
        }
    }

    private void instantateCollectibles(GameObject pCollectiabs, Vector3 pPosition)
    {
        pCollectiabs.transform.parent = transform;

        // A random horizontal impulse of 0 to 1; objects spawned at x above 0.5 get it negated so
        // they move left, e.g. x = 2 with 0.4 gives -0.4.
        float tfDir = Random.Range(0.0f, 1.0f);

        if (pPosition.x > 0.5f)
            tfDir = -tfDir;

        // Pooled objects keep their old velocity, so it is zeroed before the new impulse of (dir,
        // 0.3, 0) in local space.
        pCollectiabs.GetComponent<Rigidbody>().velocity = Vector3.zero;
        pCollectiabs.GetComponent<Rigidbody>().AddRelativeForce(tfDir, 0.3f, 0.0f, ForceMode.Impulse);
        // Hands over the paddle and direction and starts the grow animation on the pickup.
        pCollectiabs.GetComponent<Collectibles>().SetCollectibleID(_Paddle, tfDir);
    }

    public void SetPowerUpControl(bool state)
    {
        mbControl = state;
    }

    /// <summary>
    /// Deactivates every pooled child and resets the candy shower state.
    /// </summary>
    public void ClearAllPowerUps()
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(false);

            mbStartFallingCandies = false;
            miGotCandies = 0;
            miCandyCount = 0;
            mfDelayTime = 0.0f;
        }
    }

    /// <summary>
    /// Method to active the PowerUps afetr some ball did not Hit any Obstacles..
    /// </summary>
    /// 
    public void AfterNonHitObstaclePowerUp()
    {
        // A drop happens only when the reader reports one is due; the counter is zeroed here and
        // then incremented below, so it reads 1 right after a drop.
        if (_XmlReader.PowerUpStatus())
        {
            BallNotHitObsCountCount = 0;

            // Spawns 2 units above the top boundary with x random within one unit inside the
            // corner x; for a corner x of 5 the range is -4 to 4.
            Vector3 tPosition = new Vector3(Random.Range(-(mvScreenSize.x - 1), (mvScreenSize.x - 1)), _TopBoundryCollider.position.y + 2.0f, 0.0f);
            GameObject[] tPowerUpRef = null;
            switch (_XmlReader._ePowerUpType)
            {
                case ePowerUpType.BigBall:
                    tPowerUpRef = mgBall_Heavy;
                    break;

                case ePowerUpType.FastBall:
                    tPowerUpRef = mgBall_Fast;
                    break;

                case ePowerUpType.FreezeWedge:
                    tPowerUpRef = mgDanger;
                    break;

                case ePowerUpType.IncreaseWedge:
                    tPowerUpRef = mgPaddle_Expand;
                    break;

                case ePowerUpType.MultiBall:
                    tPowerUpRef = mgBall_Multiple;
                    break;

                case ePowerUpType.SlowBall:
                    tPowerUpRef = mgBall_Slow;
                    break;

                case ePowerUpType.SmashBall:
                    tPowerUpRef = mgBall_Acid;
                    break;
            }

            // Each timed drop is reported as a produced power-up before it is spawned.
            DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOgPowerUpProduced);
            ActivePowerUpOnTime(tPowerUpRef, tPosition);
        }

        BallNotHitObsCountCount++;
    }

    /// <summary>
    /// Runs the candy shower: each tick, after a random delay of 0 to 0.1 seconds, either drops one
    /// candy or ends the shower.
    /// </summary>
    private void Update()
    {
        if (mbStartFallingCandies == true)
        {
            mfCandyFallgDCount += Time.deltaTime;

            // The delay starts at 0, so the first tick fires on the first frame of the shower.
            if (mfCandyFallgDCount >= mfDelayTime)
            {
                mfCandyFallgDCount = 0.0f;
                miCandyCount++;
                mfDelayTime = UnityEngine.Random.Range(0.0f, 0.1f);

                // Ticks are counted before this check, so a target of N drops N - 1 candies; for N
                // = 3, ticks 1 and 2 drop and tick 3 ends. A target of 0 or 1 ends with no candy.
                if (miCandyCount >= miGotCandies)
                {
                    mbStartFallingCandies = false;
                    miGotCandies = 0;
                    miCandyCount = 0;
                    mfDelayTime = 0.0f;
                    // The level-complete page clears the pickups, so it is started once the shower
                    // is over.
                    StartCoroutine(ShowLevelCompletePage(0.0f));

                    // The gameplay buttons are disabled only when the current GUI manager's object
                    // name contains "GUIGameplay".
                    if (_screenMag.mcurGUIItemsManager.gameObject.name.Contains("GUIGameplay"))
                    {
                        _screenMag.mcurGUIItemsManager.gameObject.GetComponent<GUIGameplayMag>().DisableAllButtons();
                    }
                }
                else
                {
                    Vector3 tPosition = new Vector3(UnityEngine.Random.Range(-(mvScreenSize.x - 1), (mvScreenSize.x - 1)), _TopBoundryCollider.position.y + 2.0f, 0.0f);
                    SagurCrushFalling(mgCandy, tPosition);
                }
            }
        }
    }

    /// <summary>
    /// No active-child cap applies here, so up to all 60 candies can be falling at once.
    /// </summary>
    private void SagurCrushFalling(GameObject[] pPowerUps, Vector3 pPosition)
    {

        for (int i = 0; i < pPowerUps.Length; i++)
        {
            if (!pPowerUps[i].activeSelf)
            {
                pPowerUps[i].SetActive(true);
                pPowerUps[i].transform.position = pPosition;
                instantateCollectibles(pPowerUps[i], pPosition);
                break;

            }
        }
    }

    /// <summary>
    /// Only arms the shower; Update does the dropping and then starts the level-complete page.
    /// </summary>
    public void SetAfterLevelCompleteFallingCandy(int tNumCandy)
    {
        mbStartFallingCandies = true;
        miGotCandies = tNumCandy;
    }
    private IEnumerator ShowLevelCompletePage(float secToWait)
    {
        yield return new WaitForSeconds(secToWait);
        _levelComplete.LevelCompleted();
    }

    /// <summary>
    /// Restarts the multi-ball and acid allowances, so the first requests again give the real
    /// power-ups.
    /// </summary>
    public void resetPowerUpCount()
    {
        miMultiCount = 0;
        miAcidCount = 0;
    }
}
