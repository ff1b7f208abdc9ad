/*
 * A trigger zone that pays out a ball's stored bonus when the ball passes through it while moving
 * downward.
 */
using UnityEngine;

public class ScorePopUpEventBox : MonoBehaviour
{

    void Start()
    {

    }
    void OnTriggerEnter(Collider Other)
    {
       BonusScoreUpdate(Other);
    }

    public void BonusScoreUpdate(Collider pCollider)
    {
        // Only colliders tagged "ball" are checked. A BallAcid component takes priority over Ball
        // when choosing which _LevelMag to credit.
        if (pCollider.tag == "ball")
        {
            try
            {
                if (pCollider.gameObject.GetComponent<BallAcid>())
                {
                    // The bonus is paid only while falling and only if it is above 1. For example,
                    // a total of 1 stays on the ball and keeps growing.
                    if (pCollider.gameObject.GetComponent<Rigidbody>().velocity.y < 0.0f && pCollider.gameObject.GetComponent<BallBonusScoreHandler>()._TotalPoint > 1)
                    {
                        // The popup shows the total, the same total goes to SetScore, and the
                        // total is set to 0 so the next pass cannot pay it again.
                        ScoringHandler.mInstance.SessionScorePopUp(pCollider.gameObject.GetComponent<BallBonusScoreHandler>()._TotalPoint);
                        pCollider.gameObject.GetComponent<BallAcid>()._LevelMag.SetScore(pCollider.gameObject.GetComponent<BallBonusScoreHandler>()._TotalPoint);
                        pCollider.gameObject.GetComponent<BallBonusScoreHandler>()._TotalPoint = 0;
                    }
                }
                else if (pCollider.gameObject.GetComponent<Ball>())
                {
                    if (pCollider.gameObject.GetComponent<Rigidbody>().velocity.y < 0.0f && pCollider.gameObject.GetComponent<BallBonusScoreHandler>()._TotalPoint > 1)
                    {
                        ScoringHandler.mInstance.SessionScorePopUp(pCollider.gameObject.GetComponent<BallBonusScoreHandler>()._TotalPoint);
                        pCollider.gameObject.GetComponent<Ball>()._LevelMag.SetScore(pCollider.gameObject.GetComponent<BallBonusScoreHandler>()._TotalPoint);
                        pCollider.gameObject.GetComponent<BallBonusScoreHandler>()._TotalPoint = 0;
                    }
                }
            }
            catch
            {
            }
            finally
            {
            }
        }
    }

}
