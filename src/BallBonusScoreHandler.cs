/*
 * Holds a ball's bonus point total, which ScorePopUpEventBox reads and resets.
 */
using UnityEngine;

public class BallBonusScoreHandler : MonoBehaviour
{
    public int _TotalPoint;

	void Start ()
    {	
	
	}
	
	
	void Update ()
    {
	
	}
}
