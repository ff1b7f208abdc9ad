/*
 * Shows the countdown reported by a WaitForBonus on the same object in a TextMesh, and switches
 * the text and alarm object when the wait ends or the bonus is delivered.
 */
using UnityEngine;

public class BonusTimer : MonoBehaviour
{
	WaitForBonus mWaitForBonus;
	public TextMesh _TextMesh;
	public GameObject _AlaramOn;
	void Awake()
	{
		
		// Callbacks are wired in Awake, so WaitForBonus must sit on this same GameObject.
		mWaitForBonus = GetComponent<WaitForBonus>();
		mWaitForBonus._TimerUpdateCallBack += TimeUpdate;
		mWaitForBonus._WaitCompleteCallBack += TimerComplete;
		mWaitForBonus._BonusDelivered += OnBonusDelivered;
	}
	
	public void OnGiftCollected()
	{
		mWaitForBonus.ReStartTimer();
	}
	
	void OnBonusDelivered()
	{
		if(_TextMesh != null)
		{
			_TextMesh.text = "OPEN GIFT";
		}
	}
	
	void TimeUpdate(int seconds)
	{
		
		if(_TextMesh != null)
		{
		 
		 
			int lSeconds = seconds;
			// Seconds are split into a 600-second digit, minutes, tens and ones: 754 gives 1, 2, 3
			// and 4 and shows "12 : 34".
			int lHours = lSeconds / (60 * 10);
			string lhh = "";
			if(lHours > 0 )
			{
				lhh = "" + lHours;
			}
			else { lhh = "0"; }
			
			lSeconds -= lHours * (60 * 10);
			
			int lMinutes = lSeconds / (60 );
			string lmm = "";
			if(lMinutes > 0 )
			{ lmm = ""+lMinutes; }
			else { lmm = "0"; }
			
			lSeconds -= lMinutes * (60 );
			
			int lTenSeconds = lSeconds / 10 ;
			string ltt = "";
			if(lTenSeconds > 0 )
			{
				ltt = "" + lTenSeconds;
			}
			else { ltt = "0"; }
			
			lSeconds -= lTenSeconds * 10 ;
			
			int lOneSeconds = lSeconds ;
			string lss = "";
			if(lOneSeconds > 0 )
			{
				lss = "" + lOneSeconds;
			}
			else { lss = "0"; }
			
			lSeconds -= lOneSeconds ;
	
			
			_TextMesh.text = lhh + lmm + " : " + ltt + lss;
		}
	}
	
	void TimerComplete()
	{
		if(_TextMesh != null)
		{
			
			_TextMesh.text = "COLLECT" ;
			// The alarm object is switched on only when a TextMesh is assigned.
			_AlaramOn.SetActive(true);
		}
	}
}
