/*
 * Serializable SessionInfo subtype that adds two integer settings, MaxGameplayDuration and Lives,
 * and has an empty constructor.
 */
using UnityEngine;

[System.Serializable]
public class RunOutSessionInfo : SessionInfo
{
	#region PRIVATE_VARIABLES
	#endregion

	#region PUBLIC_VARIABLES
	public int MaxGameplayDuration;
	public int Lives;
	#endregion
    public RunOutSessionInfo()
    {

    }
    
}
