/*
 * Lazily created singleton component that turns game-event enum values into delegate calls.
 * GameEventHandler.Instance creates a GameObject carrying the implementation on first access. It
 * clears its static reference through _DestroyCallBack when that component is destroyed, so the
 * next access builds a fresh, unsubscribed one. Listeners add to the public InternalCallBack
 * fields, and OnEventCalled invokes the one matching the event. Events with no listeners, or with
 * no case, do nothing.
 */
using UnityEngine;

public class GameEventHandler
{
    public static GameEventHandlerImplementation Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject lObject = new GameObject();
                lObject.name = "GameEventHandlerImplementation";
                mInstance = lObject.AddComponent<GameEventHandlerImplementation>();
                // This link lets the component reset the static field when it dies, so Instance
                // never returns a destroyed object.
                mInstance._DestroyCallBack = OnDestroyCallBack;
            }

            return mInstance;
        }
    }

    static void OnDestroyCallBack()
    {
        mInstance = null;
    }
    static GameEventHandlerImplementation mInstance = null; 
}

public class GameEventHandlerImplementation : MonoBehaviour 
{
	
	
	public void OnEventCalled(eGameEventType pEventType)
	{
		// Each case invokes only its own delegate, and every listener added with += runs in
		// subscription order.
		switch (pEventType) 
		{
		case eGameEventType.GameEvent_Started:
			
			if(this._GameStarted!=null)
			{
				this._GameStarted();
			}
			break;

		case eGameEventType.GameEvent_Continue:

			if(this._Continue!=null)
			{
				this._Continue();
			}
			break;
		case eGameEventType.GameEvent_GameOver:

			if(this._GameOver!=null)
			{
				this._GameOver();
			}
			break;
		case eGameEventType.GameEvent_OnlyPlayerLeft:

			if(this._OnlyPlayerLeft!=null)
			{
				this._OnlyPlayerLeft();
			}
			break;

		case eGameEventType.GameEvent_TutorialPause:


			if(this._TutorialPause!=null)
			{
				this._TutorialPause();
			}

			break;

		case eGameEventType.GameEvent_TutorialResume:


			if(this._TutorialResume!=null)
			{
				this._TutorialResume();
			}
			break;

		case eGameEventType.GameEvent_GamePaused:


			if(this._GamePause!=null)
			{
				this._GamePause();
			}
			break;

		case eGameEventType.GameEvent_GameResumed:


			if(this._GameResume!=null)
			{
				this._GameResume();
			}
			break;

		case eGameEventType.GameEvent_GameRestart:

			if(this._GameRestart!=null)
			{
				this._GameRestart();
			}
			break;

		case eGameEventType.GameEvent_NextLevel:

			if(this._NextLevel!=null)
			{
				this._NextLevel();
			}
			break;

		case eGameEventType.GameEvent_GotoMenu:

			if(this._GotoMenu!=null)
			{
				this._GotoMenu();
			}
			break;
			
	
		}
	}

	
	/// <summary>
	/// Unity calls this when the object is destroyed, including on scene unload, which resets
	/// GameEventHandler's cached instance.
	/// </summary>
	void OnDestroy()
	{
		if(_DestroyCallBack!=null)
		{
			_DestroyCallBack();
		}
	}
	
	public delegate void DestroyCallBack();
	
	public DestroyCallBack _DestroyCallBack;
	
	
	public delegate void InternalCallBack();

	/// <summary>
	/// These are plain public delegate fields rather than events, so any caller can overwrite them
	/// with = or invoke them directly. Subscriptions are lost when a replacement instance is
	/// created.
	/// </summary>
	public InternalCallBack _GameStarted;
	public InternalCallBack _Continue;
	public InternalCallBack _GameOver;
	public InternalCallBack _OnlyPlayerLeft;
	public InternalCallBack _TutorialPause;
	public InternalCallBack _TutorialResume;
	public InternalCallBack _GamePause;
	public InternalCallBack _GameResume;
	public InternalCallBack _GameRestart;
	public InternalCallBack _NextLevel;
	public InternalCallBack _GotoMenu;





}
