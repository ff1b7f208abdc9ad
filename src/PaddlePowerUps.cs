/*
 * Turns trigger contacts on the paddle into effects. A fireBlast object starts the paddle shake
 * and is destroyed, while a collectibles object is sorted by its reported state. Ball power-ups go
 * to the BallManager on _BallMag, found in Start; paddle power-ups go through Paddle.SetPowerUp;
 * candy, hat and socks pickups add score and report an item type to the gameplay handler. States
 * that match no case fall back to a name taken from a Block or Collectibles component, and each
 * collectibles contact ends with that object deactivated.
 */
using UnityEngine;

public class PaddlePowerUps : MonoBehaviour
{

    public GameObject _BallMag;
    public LevelMag _LevelMag;
    private BallManager _BallMgScript;
    /// <summary>
    /// Copy of the FirstPowerUp preference: 0 until a first qualifying item is collected, then 1.
    /// </summary>
    int miFirstPowerUp;
    /// <summary>
    /// Set by any case that handled the contact, so the name fallback runs only for unhandled
    /// states; cleared at the start of each trigger.
    /// </summary>
    private bool checkAlreadyAssign;



    void Start()
    {
        miFirstPowerUp = PlayerPrefs.GetInt("FirstPowerUp");
        _BallMgScript = _BallMag.GetComponent<BallManager>();
    }

    public void SetPaddleCollectible(eCollectiblesState state)
    {

        // Contract, expand, freeze and danger are forwarded to Paddle.SetPowerUp with true; candy
        // and every other state are ignored.
        switch (state)
        {
            case eCollectiblesState.Collectibles_Candy:
                break;
            case eCollectiblesState.Collectibles_Paddle_Contract:
                gameObject.GetComponent<Paddle>().SetPowerUp(state, true);
                break;

            case eCollectiblesState.Collectibles_Paddle_Expand:
                gameObject.GetComponent<Paddle>().SetPowerUp(state, true);
                break;
            case eCollectiblesState.Collectibles_Paddle_Freeze:
                gameObject.GetComponent<Paddle>().SetPowerUp(state, true);
                break;
            case eCollectiblesState.Collectibles_Danger:
                gameObject.GetComponent<Paddle>().SetPowerUp(state, true);
                break;

            default:
                break;
        }

    }

    void ResetAllPowerUps()
    {
        // Switches the four paddle effects off through Paddle.SetPowerUp with false.
        Paddle mPaddle = GetComponent<Paddle>();
        mPaddle.SetPowerUp(eCollectiblesState.Collectibles_Paddle_Contract, false);
        mPaddle.SetPowerUp(eCollectiblesState.Collectibles_Paddle_Expand, false);
        mPaddle.SetPowerUp(eCollectiblesState.Collectibles_Paddle_Freeze, false);
        mPaddle.SetPowerUp(eCollectiblesState.Collectibles_Danger, false);
    }



    void OnTriggerEnter(Collider coll)
    {
        string tempString = string.Empty;
        checkAlreadyAssign = false;
        // fireBlast is handled before, and apart from, collectibles: it plays the shake sound,
        // starts the Danger effect and destroys the object.
        if (coll.tag == "fireBlast")
        {
            checkAlreadyAssign = true;
            SoundManager.Instance.PlaySFX("paddleshakes");
            SetPaddleCollectible(eCollectiblesState.Collectibles_Danger);
            Destroy(coll.gameObject);
        }
        if (coll.tag == "collectibles")
        {

            eCollectiblesState state = coll.gameObject.GetComponent<Collectibles>().GetCollectibleID();


            // The first collected item that is not candy, hat, socks or the enum's zero value sets
            // FirstPowerUp to 1 in the preferences; later items skip this because the cached copy
            // is no longer 0.
            if (miFirstPowerUp == 0 && state != eCollectiblesState.Collectibles_Candy && state != 0 && state != eCollectiblesState.Collectibles_SantaHat && state != eCollectiblesState.Collectibles_SantaSocks)
            {

                PlayerPrefs.SetInt("FirstPowerUp", 1);
                miFirstPowerUp = 1;
            }

            // Each ball and paddle power-up counts one power-up use; the acid, heavy, multiple and
            // expand cases also add one score and play effect 2 at the item's position.
            switch (state)
            {
                case eCollectiblesState.Collectibles_Ball_Acid:
                    _LevelMag.EffectsOnDestroy(2, coll.transform.position);
                    _LevelMag.SetScore(1);
                    DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOfPowerUpUsed);
                    checkAlreadyAssign = true;
                    SoundManager.Instance.PlaySFX("acidBallCollecting");
                    _BallMgScript.SetBallPowerUp(state);
                    break;

                case eCollectiblesState.Collectibles_Ball_Contract:
                    checkAlreadyAssign = true;
                    SoundManager.Instance.PlaySFX("acidBallWallHit");
                    _BallMgScript.SetBallPowerUp(state);
                    DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOfPowerUpUsed);
                    break;

                case eCollectiblesState.Collectibles_Ball_Fast:
                    checkAlreadyAssign = true;
                    SoundManager.Instance.PlaySFX("fast ball power up");
                    _BallMgScript.SetBallPowerUp(state);
                    DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOfPowerUpUsed);
                    break;

                case eCollectiblesState.Collectibles_Ball_Heavy:
                    checkAlreadyAssign = true;
                    SoundManager.Instance.PlaySFX("bigBallCollect");
                    _BallMgScript.SetBallPowerUp(state);
                    DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOfPowerUpUsed);
                    _LevelMag.EffectsOnDestroy(2, coll.transform.position);
                    _LevelMag.SetScore(1);
                    break;

                case eCollectiblesState.Collectibles_Ball_Multiple:
                    // Multiple balls only applies after launch; with the ball still on the paddle
                    // this case does nothing, checkAlreadyAssign stays false, and the name
                    // fallback below runs instead.
                    if (gameObject.GetComponent<Paddle>().isBallLanched())
                    {
                        _LevelMag.EffectsOnDestroy(2, coll.transform.position);
                        _LevelMag.SetScore(1);
                        DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOfPowerUpUsed);
                        checkAlreadyAssign = true;
                        SoundManager.Instance.PlaySFX("collectMultiple balls");
                        _BallMgScript.SetBallPowerUp(state);
                    }
                    break;

                case eCollectiblesState.Collectibles_Ball_Slow:
                    _LevelMag.EffectsOnDestroy(2, coll.transform.position);
                    checkAlreadyAssign = true;
                    _BallMgScript.SetBallPowerUp(state);
                    DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOfPowerUpUsed);
                    break;

                case eCollectiblesState.Collectibles_Danger:
                    checkAlreadyAssign = true;
                    SoundManager.Instance.PlaySFX("paddleshakes");
                    SetPaddleCollectible(state);
                    DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOfPowerUpUsed);
                    break;

                case eCollectiblesState.Collectibles_Paddle_Freeze:
                    checkAlreadyAssign = true;
                    SetPaddleCollectible(state);
                    DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOfPowerUpUsed);
                    break;

                case eCollectiblesState.Collectibles_Paddle_Contract:
                    checkAlreadyAssign = true;
                    SoundManager.Instance.PlaySFX("paddleContract");
                    SetPaddleCollectible(state);
                    DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOfPowerUpUsed);
                    break;

                case eCollectiblesState.Collectibles_Paddle_Expand:
                    _LevelMag.EffectsOnDestroy(2, coll.transform.position);
                    _LevelMag.SetScore(1);
                    DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mNoOfPowerUpUsed);
                    checkAlreadyAssign = true;
                    SoundManager.Instance.PlaySFX("PaddleExpand");
                    SetPaddleCollectible(state);
                    break;

                // Candy, hat and socks add score and report their type without counting a power-up
                // use, and play a random collection sound.
                case eCollectiblesState.Collectibles_Candy:
                    _LevelMag.EffectsOnDestroy(2, coll.transform.position);
                    _LevelMag.SetScore(1);
                    checkAlreadyAssign = true;
                    SetCollectionSfx();
                    GameplayHandler.Instance.CollectedObjectType(eCollectableType.Collectable_Candy);
                    break;

                case eCollectiblesState.Collectibles_SantaHat:
                    _LevelMag.EffectsOnDestroy(2, coll.transform.position);

                    _LevelMag.SetScore(1);
                    checkAlreadyAssign = true;
                    SetCollectionSfx();

                    GameplayHandler.Instance.CollectedObjectType(eCollectableType.Collectable_SantaCap);
                    break;

                case eCollectiblesState.Collectibles_SantaSocks:

                    _LevelMag.EffectsOnDestroy(2, coll.transform.position);
                    _LevelMag.SetScore(1);
                    checkAlreadyAssign = true;
                    SetCollectionSfx();
                    GameplayHandler.Instance.CollectedObjectType(eCollectableType.Collectable_Socks);
                    break;

                default:
                    break;
            }

            // For unhandled states a Block supplies its fall-object name and handles its fall
            // object, otherwise the Collectibles name is used. A collection sound plays either
            // way; the names candy, socks, cap and coin add score, with coin reported as candy.
            if (!checkAlreadyAssign)
            {
                if (coll.gameObject.GetComponent<Block>())
                {
                    tempString = coll.gameObject.GetComponent<Block>().GetFallObjectID();
                    coll.gameObject.GetComponent<Block>().DestroyOnFallyObject();
                }
                else if (coll.gameObject.GetComponent<Collectibles>())
                {
                    tempString = coll.gameObject.GetComponent<Collectibles>().Getname();
                }
                SetCollectionSfx();
                if (tempString == "candy")
                {

                    _LevelMag.EffectsOnDestroy(2, coll.transform.position);
                    _LevelMag.SetScore(1);
                    GameplayHandler.Instance.CollectedObjectType(eCollectableType.Collectable_Candy);
                }
                else if (tempString == "socks")
                {

                    _LevelMag.EffectsOnDestroy(2, coll.transform.position);
                    _LevelMag.SetScore(1);
                    GameplayHandler.Instance.CollectedObjectType(eCollectableType.Collectable_Socks);

                }
                else if (tempString == "cap")
                {
                    _LevelMag.EffectsOnDestroy(2, coll.transform.position);
                    _LevelMag.SetScore(1);

                    GameplayHandler.Instance.CollectedObjectType(eCollectableType.Collectable_SantaCap);
                }
                else if (tempString == "coin")
                {
                    _LevelMag.EffectsOnDestroy(2, coll.transform.position);
                    _LevelMag.SetScore(1);
                    GameplayHandler.Instance.CollectedObjectType(eCollectableType.Collectable_Candy);
                }
            }

            // The item is hidden rather than destroyed, whichever branch handled it.
            if (coll.gameObject != null)
            {
                coll.gameObject.SetActive(false);
            }
        }
    }

    void SetCollectionSfx()
    {
        // The int overload of Random.Range excludes its upper bound, so values 1 to 6 pick one of
        // six collection sounds with equal chance.
        int _SfxStuff = Random.Range(1, 7);
        if (_SfxStuff == 1)
        {
            SoundManager.Instance.PlaySFX("gift collection");
        }
        else if (_SfxStuff == 2)
        {

            SoundManager.Instance.PlaySFX("collection 1");
        }
        else if (_SfxStuff == 3)
        {
            SoundManager.Instance.PlaySFX("collection 2");
        }
        else if (_SfxStuff == 4)
        {
            SoundManager.Instance.PlaySFX("collection 3");
        }
        else if (_SfxStuff == 5)
        {
            SoundManager.Instance.PlaySFX("collection 4");
        }
        else if (_SfxStuff == 6)
        {
            SoundManager.Instance.PlaySFX("collection 5");
        }
    }

}
