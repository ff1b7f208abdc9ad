using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FBKit;

public class OnlineInterfaceHandler : MonoBehaviour {
	
	public delegate void ReceivedCallBack( string result,eONLINE_REQ_TYPE eRequestType, IList<UserData> data = null);
	
	private static OnlineInterfaceHandler mInstance = null	;
	
	public ReceivedCallBack OnCallBack;
	
	private eONLINE_REQ_TYPE meRequestType;
	
	private int Max_No_of_User_List;
	
	/// <summary>
	/// Created on first access on its own GameObject that survives scene loads. OnDestroy clears
	/// the field, so the next access builds a new one.
	/// </summary>
	public static OnlineInterfaceHandler Instance {
        get {
            if (mInstance == null) {
                GameObject go = new GameObject ();
                go.name = "OnlineInterfaceHandler";
                mInstance = go.AddComponent<OnlineInterfaceHandler> ();  
                DontDestroyOnLoad (go);           
            }            
            return mInstance;
        }
    }
    	
	void OnDestroy()
	{

        mInstance = null;
	    OnCallBack = null;
	}
	
	/// <summary>
	/// Only one request is tracked at a time. Each call replaces the callback and request type and
	/// resets the top-N count to 0; a top-N request sets it from str. Only LOGIN and CANCEL_REQUEST start work here.
	/// </summary>
	public void SendRequest(eONLINE_REQ_TYPE eRequestType, string str = null, ReceivedCallBack callback = null, string strKeyValue = null)
	{
		OnCallBack = callback;
		
		meRequestType = eRequestType;
		
		Max_No_of_User_List = 0;
				
		switch(eRequestType)
		{
		
		case eONLINE_REQ_TYPE.LOGIN		                      :
				OnlineSocialHandler.Instance.CheckInternet();
		break;
		
		case eONLINE_REQ_TYPE.LOGOUT		                    :
		break;
		
		case eONLINE_REQ_TYPE.INVITE_FRIENDS	              :
		break;
		
		case eONLINE_REQ_TYPE.SHARE_ON_WALL		              :
		break;
		
		case eONLINE_REQ_TYPE.SHARE_SCREEN_SHOT_ON_WALL      :
		break;
		
		case eONLINE_REQ_TYPE.UPDATE_VALUE_TO_SERVER        :
		break;	
		
		case eONLINE_REQ_TYPE.GET_VALUE_FOR_KEY_FROM_SERVER :
		break;
		
		case eONLINE_REQ_TYPE.GET_TOP_RANKING_LIST          :
		break;
		
		case eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST        :
			Max_No_of_User_List = int.Parse(str);
		break;
		
		case eONLINE_REQ_TYPE.CANCEL_REQUEST				:
			OnlineSocialHandler.Instance.CancelRequest();
		break;		

		}		
		return;
	}
	
	/// <summary>
	/// This is Callback function when Online Social Handler Has Resuult for Corresponding Request 
	/// </summary>
	public void Receiver(string receivedData, eONLINE_REQ_TYPE eRequestType, IList<UserData> data = null)
	{
		// The callback runs before the LOGOUT teardown, so the listener still receives the logout
		// result. Destroy then triggers OnDestroy, which drops the callback and the singleton.
		if(OnCallBack!=null)
		{
			OnCallBack(receivedData, eRequestType, data);
		}
		
		if(gameObject != null && eRequestType == eONLINE_REQ_TYPE.LOGOUT)
		 	Destroy(gameObject);
		
		return;
	}
	
	/// <summary>
	/// Gets the type of the request.
	/// </summary>
	/// <returns>The request type.</returns>
	public eONLINE_REQ_TYPE GetRequestType()
	{
		// The social handler reads this to decide whether ranking results go out as the full list
		// or the top-N view.
		return meRequestType;
	}
	
	/// <summary>
	/// Gets the noof user list needed.
	/// </summary>
	/// <returns>The noof user list needed.</returns>
	public int GetNoofUserListNeeded()
	{
		return Max_No_of_User_List;
	}
}
