/*
 * Plays an intro animation for the level counter, then hands miNumCandyToFall to the registered
 * callback and destroys itself. Start shows the current and total level counts relative to the
 * start level and skips the animation on the last level. ChopAni builds the animation as action
 * components on a separate holder object. Update hides that holder while the game is paused and
 * reactivates it a second after the game runs again.
 */
using UnityEngine;

public class Chop : MonoBehaviour
{
    private Vector2 mvScreenSize;
    private GameObject mactionObj;
    private Vector3 mvScale;
    private Vector3 mvPosGift;

    public TextMesh _LevelUpdate;
    public TextMesh _TotalLevelCount;

    public static Chop instance;

    public delegate void CallBackReceiver(int bVal);
    CallBackReceiver _CandyFallgCallBack;

    int miNumCandyToFall;
    int mCurrectLevel;
    int mTotalLevel;

    // Use this for initialization
    public void Start()
    {
        instance = this;
        mvPosGift = Vector3.zero;
        mvScale = this.transform.localScale;
        // On the last level the callback fires at once, so SetCandyFallgCallBack must have
        // registered it before Start.
        if (DALVORIXLevelHandler.mInstance._Endlevel != DALVORIXLevelHandler.mInstance._CurrentLevel)
        {
            ChopAni(gameObject);
        }
        else
        {
            callBackAfterAniOver();
        }
        // Counts are relative to the start level: start 5, current 7 and end 10 show 3 of 6.
        // Destroy is deferred to the end of the frame, so these texts are still set after the
        // immediate callback path.
        mCurrectLevel = DALVORIXLevelHandler.mInstance._CurrentLevel - DALVORIXLevelHandler.mInstance._StartLevel + 1;
        mTotalLevel = DALVORIXLevelHandler.mInstance._Endlevel - DALVORIXLevelHandler.mInstance._StartLevel + 1;
        this._LevelUpdate.text = mCurrectLevel.ToString();
        this._TotalLevelCount.text = mTotalLevel.ToString();
        DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.None;
    }

    private void ChopAni(GameObject tObj)
    {
        // All actions live on this holder object, so destroying it removes the whole animation.
        mactionObj = new GameObject();

        //animation for the level text
        tObj.transform.localScale = new Vector3(0, 0, 0);
        mvPosGift.y = 1;
        tObj.transform.localPosition = mvPosGift;

        CMoveTo movetoAction = mactionObj.AddComponent<CMoveTo>();
        // mvPosGift is copied into each action when it is passed, so changing y afterwards does
        // not alter the earlier target.
        mvPosGift.y = 2.6f;
        movetoAction.actionWith(tObj, mvPosGift, 0.25f);

        CMoveTo movetoAction2 = mactionObj.AddComponent<CMoveTo>();
        mvPosGift.y = 1f;
        movetoAction2.actionWith(tObj, mvPosGift, 2f);

        CEaseElastic elasticAction = mactionObj.AddComponent<CEaseElastic>();
        elasticAction.actionWithAction(movetoAction2, EaseType.EaseOut);

        CScaleTo scaleAction2 = mactionObj.AddComponent<CScaleTo>();
        // The text scales from zero up to twice the localScale stored in Start.
        mvScale.Set(mvScale.x * 2f, mvScale.y * 2f, mvScale.z * 2f);
        scaleAction2.actionWith(tObj, mvScale, 4);

        CEaseElastic elasticAction2 = mactionObj.AddComponent<CEaseElastic>();
        elasticAction2.actionWithAction(scaleAction2, EaseType.EaseOut);

        CCallFunc callfuncAction = mactionObj.AddComponent<CCallFunc>();
        callfuncAction.actionWithCallBack(callBackAfterAniOver);

        CSequence sequenceAction = mactionObj.AddComponent<CSequence>();
        sequenceAction.actionWithActions(new CAction[] { movetoAction, elasticAction });

        CSpawnAction spawnAction = mactionObj.AddComponent<CSpawnAction>();
        spawnAction.actionWithActions(new CAction[] { sequenceAction, elasticAction2 });

        // The callback action is sequenced after the spawned move and scale actions.
        CSequence sequenceAction2 = mactionObj.AddComponent<CSequence>();
        sequenceAction2.actionWithActions(new CAction[] { spawnAction, callfuncAction });

        sequenceAction2.runAction();

    }

    private void StopAllActions()
    {
        if (mactionObj != null)
        {
            Destroy(mactionObj);
            mactionObj = null;
        }
    }

    private void callBackAfterAniOver()
    {
        _CandyFallgCallBack(miNumCandyToFall);

        Destroy(gameObject);
        Destroy(mactionObj);
    }

    // Candy Count Event Receiver
    public void SetCandyFallgCallBack(CallBackReceiver pCandyFallg,int tNumCandyToFall)
    {
        _CandyFallgCallBack = pCandyFallg;
        miNumCandyToFall = tNumCandyToFall;
    }

    void Update()
    {
        // A Pause state hides the holder; a Running state schedules JStartAnim one second later to
        // show it again.
        if (DALVORIXLevelHandler.mInstance._eGameStates == DALVORIXLevelHandler.eGameStates.Pause)
        {
            mactionObj.SetActive(false);
        }
        else if (DALVORIXLevelHandler.mInstance._eGameStates == DALVORIXLevelHandler.eGameStates.Running)
        {
            Invoke("JStartAnim", 1f);
        }
    }

    public void JStartAnim()
    {
        mactionObj.SetActive(true);
    }
}
