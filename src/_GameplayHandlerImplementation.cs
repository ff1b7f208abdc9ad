/*
 * Tracks per-session score and collectible counts, and folds them into running totals and
 * achievement flags kept in PlayerPrefs. GameplayHandler.Instance creates the component lazily and
 * resets the static reference on destroy, like GameEventHandler. On Start the component subscribes
 * to the next-level, game-over, restart and menu events. Next level, restart and menu add the
 * coin, sock, cap and bulb counts to the saved totals through CheckAchievements, then zero those
 * counts. Game over and level failure instead route candies to currency and to the candy total
 * through OnPopUp.
 */
using UnityEngine;

public class GameplayHandler
{
    public static GameplayHandlerImplementation Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject lObject = new GameObject();
                lObject.name = "GameplayHandlerImplementation";
                mInstance = lObject.AddComponent<GameplayHandlerImplementation>();
                mInstance._DestroyCallBack = OnDestroyCallBack;
            }

            return mInstance;
        }
    }

    static void OnDestroyCallBack()
    {
        mInstance = null;
    }
    static GameplayHandlerImplementation mInstance = null; 
}

public class GameplayHandlerImplementation : MonoBehaviour 
{
	public delegate void DestroyCallBack();
	
	public DestroyCallBack _DestroyCallBack;
	
	
	public delegate void ScoreUpdated(int pScore);
	public ScoreUpdated _ScoreUpdate;



    public int Score
    {
        get
        {
            return miScore;
        }
    }


    void Start () 
    {
	    // The flag keeps the four handlers from being added twice to the same event instance.
	    if(GameEventHandler.Instance!=null && !mbRegisteredEvent)
	    {
		    GameEventHandler.Instance._NextLevel += OnNextLevel;
		    GameEventHandler.Instance._GameOver += OnGameOver;
		    GameEventHandler.Instance._GameRestart += OnRestart;
		    GameEventHandler.Instance._GotoMenu += OnMenu;
		
		    mbRegisteredEvent = true;
	    }
    }

    /// <summary>
    /// Types without a case are ignored. Counts accumulate until a level-ending handler folds them
    /// into PlayerPrefs.
    /// </summary>
    public void CollectedObjectType(eCollectableType pType)
    {
        switch (pType)
        {
            case eCollectableType.Collectable_Candy:
                miCandy ++;
                break;
            case eCollectableType.Collectable_Coin:
                miCoin ++;
                break;
            case eCollectableType.Collectable_Socks:
                miSocks ++;
                break;
            case eCollectableType.Collectable_SantaCap:
                miSantaCap ++;
                break;
            case eCollectableType.Hit_bulb:
                miHitBulb ++;
                break;
            default:
                break;
        }

    }

    public void OnPopUp()
    {
        CountCandies();
        // Candies convert to currency one for one, so 12 candies add 12. miCandy is zeroed only
        // here, after CountCandies has saved it, so a second call cannot add the same candies
        // again.
        if (CurrencyHandler.Instance.Currency >= 0)
        {
	        CurrencyHandler.Instance.AddCurrency(miCandy);
            miCandy = 0;        
        }
    }

    /// <summary>
    /// Candies are not reset here. They carry over until the next OnPopUp.
    /// </summary>
    public void OnNextLevel()
    {
	    CheckAchievements();
	    miCoin = 0;
        miSocks = 0;
        miSantaCap = 0;
        miScore = 0;
        miHitBulb = 0;
    }

    public void OnGameOver()
    {
        OnPopUp();
    }

    public void OnLevelFailed()
    {
        OnPopUp();
    }

    public void OnRestart()
    {
	    CheckAchievements();
	    miCoin = 0;
        miSocks = 0;
        miSantaCap = 0;
        miScore = 0;
        miHitBulb = 0;
    }

    public void OnMenu()
    {
	    CheckAchievements();
	    miCoin = 0;
        miSocks = 0;
        miSantaCap = 0;
        miScore = 0;
        miHitBulb = 0;
    }

    public void AddScore(int pScore)
    {
	    // Score never drops below zero. A change that would make it negative is discarded whole,
	    // so score 5 with AddScore(-8) stays 5. Listeners are still notified with the current
	    // score.
	    if(miScore+pScore>=0)
	    {
		    miScore += pScore;
	    }
	    if(_ScoreUpdate!=null)
	    {
		    _ScoreUpdate(miScore);
	    }
    }

    /// <summary>
    /// Keeps the best score per level under "levelScore" plus the number, and writes only when the
    /// new score is higher. A missing key counts as 0, so a score of 0 is never written.
    /// </summary>
    public void SaveScoreForLevel(int pLevelNumber)
    {
        int lScore = 0;
        if (PlayerPrefs.HasKey("levelScore" + pLevelNumber))
        {
            lScore = PlayerPrefs.GetInt("levelScore" + pLevelNumber);
        }

        if (lScore < miScore)
        {
            PlayerPrefs.SetInt("levelScore" + pLevelNumber, miScore);
        }
    }

    void CountCandies()
    {
        int lCandies = 0;
        if (PlayerPrefs.HasKey("candyFromPaddle"))
        {
            lCandies = PlayerPrefs.GetInt("candyFromPaddle");
        }
        lCandies += miCandy;
        PlayerPrefs.SetInt("candyFromPaddle", lCandies);

        // Because this is an else-if chain, at most one flag is set per call, the lowest unmet
        // threshold first. A total jumping from 0 to 600 sets only Ach1 now, and Ach4 on a later
        // call.
        if (lCandies >= 1 && !PlayerPrefs.HasKey("Ach1"))
        {
            PlayerPrefs.SetInt("Ach1", 1);
        }
        else if (lCandies >= 300 && !PlayerPrefs.HasKey("Ach4"))
        {
            PlayerPrefs.SetInt("Ach4", 1);
        }
        else if (lCandies >= 500 && !PlayerPrefs.HasKey("Ach8"))
        {
            PlayerPrefs.SetInt("Ach8", 1);
        }
        else if (lCandies >= 5000 && !PlayerPrefs.HasKey("Ach23"))
        {
            PlayerPrefs.SetInt("Ach23", 1);
        }
        else if (lCandies >= 10000 && !PlayerPrefs.HasKey("Ach24"))
        {
            PlayerPrefs.SetInt("Ach24", 1);
        }
    }

    void CountBulbs()
    {
        int lBulb = 0;
        if (PlayerPrefs.HasKey("bulb"))
        {
            lBulb = PlayerPrefs.GetInt("bulb");
        }
        lBulb += miHitBulb;
        PlayerPrefs.SetInt("bulb", lBulb);

        // Same single-flag-per-call chain as for candies: Ach3 must exist before a later call can
        // reach Ach22.
        if (lBulb >= 300 && !PlayerPrefs.HasKey("Ach3"))
        {
            PlayerPrefs.SetInt("Ach3", 1);
        }
        else if (lBulb >= 5000 && !PlayerPrefs.HasKey("Ach22"))
        {
            PlayerPrefs.SetInt("Ach22", 1);
        }
    }

    void CountCap()
    {
        int lCap = 0;
        if (PlayerPrefs.HasKey("cap"))
        {
            lCap = PlayerPrefs.GetInt("cap");
        }
        lCap += miSantaCap;
        PlayerPrefs.SetInt("cap", lCap);

        // Same chain: Ach6 is set before Ach7 can be reached on a later call.
        if (lCap >= 200 && !PlayerPrefs.HasKey("Ach6"))
        {
            PlayerPrefs.SetInt("Ach6", 1);
        }
        else if (lCap >= 500 && !PlayerPrefs.HasKey("Ach7"))
        {
            PlayerPrefs.SetInt("Ach7", 1);
        }
    }

    void CountCoin()
    {
        int lCoin = 0;
        if (PlayerPrefs.HasKey("coin"))
        {
            lCoin = PlayerPrefs.GetInt("coin");
        }
        lCoin += miCoin;
        // The coin total is stored with no achievement threshold.
        PlayerPrefs.SetInt("coin", lCoin);

    }

    void CountSocks()
    {
            int lSocks = 0;
            if (PlayerPrefs.HasKey("socks"))
            {
                lSocks = PlayerPrefs.GetInt("socks");
            }
            lSocks += miSocks;
            PlayerPrefs.SetInt("socks", lSocks);
            // Socks have a single threshold, so the flag is set once the saved total reaches 300.
            if (lSocks >= 300)
            {
                if (!PlayerPrefs.HasKey("Ach9"))
                {
                    PlayerPrefs.SetInt("Ach9", 1);
                }
            }
    		
	    
    }
	
	
	
	/// <summary>
	/// Each Count method reads and writes only its own keys, so order does not matter. The counts
	/// are not zeroed here; callers must do that afterwards, or the next call adds them again.
	/// </summary>
	void CheckAchievements()
	{
		
		CountBulbs();
        CountCap();
		CountCoin();
		CountSocks();		
    }
	
	void OnDestroy()
	{
		if(_DestroyCallBack!=null)
		{
			_DestroyCallBack();
		}
	}
	
	
	/// <summary>
	/// Session counters, reset by the level-ending handlers; miCandy is the exception and is reset
	/// in OnPopUp.
	/// </summary>
	private int miScore = 0;
    private int miCandy = 0;
    private int miCoin = 0;
    private int miSocks = 0;
    private int miSantaCap = 0;
    private int miHitBulb = 0;
    private bool mbRegisteredEvent = false;

	
	
}
