using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FBKit;

public class OnlineSocialHandler : MonoBehaviour {
	
	
    /// <summary>
    /// The singleton follows the same lazy pattern as OnlineInterfaceHandler. After CallLogOut
    /// destroys the object, Unity reports it as null, so the next Instance access creates a fresh
    /// one.
    /// </summary>
    private static OnlineSocialHandler mInstance = null;
	
	public IList<UserData> Non_App_FriendsList_Data = new List<UserData>();
	public IList<UserData> App_FriendsList_Data = new List<UserData>();
	public UserData Current_User_Data = new UserData();
	bool isInit = false;
	bool DataIsNotThere = true;
	string mstrPermissions = "email,publish_actions";
	
	public string ApiQuery = string.Empty;
	/// <summary>
	/// Instance of OnlineSocialHandler.
	/// </summary>
	public static OnlineSocialHandler Instance {
        get {
            if (mInstance == null) {
                GameObject go = new GameObject ();
                go.name = "OnlineSocialHandler";
                mInstance = go.AddComponent<OnlineSocialHandler> ();  
                DontDestroyOnLoad (go);           
            }            
            return mInstance;
        }
    }
	
	/// <summary>
	/// Calls the FB init.
	/// </summary>
	public void CallFBInit()
    {      
	}
	
	/// <summary>
	/// Iss the Did Initalised.
	/// </summary>
	private void OnInitComplete()
    {
		isInit = true;           
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so a first launch goes to login. A value
		// of 2 fetches user info, and any other stored value does nothing.
		if(PlayerPrefs.GetInt("LoggedInStatus") == 0)
		{
			CallFBLogin();
		}
		else if(PlayerPrefs.GetInt("LoggedInStatus")==2)
		{
			GetUserInfo();	
		}	
	}
	
	/// <summary>
	/// Unitis the focus and show.
	/// </summary>
	/// <param name="isGameShown">If set to <c>true</c> is game shown.</param>
	private void OnHideUnity(bool isGameShown)
    {		
	}
	
	/// <summary>
	/// Log in.
	/// </summary>
	private void CallFBLogin()
	{
	    	
	}
	
	/// <summary>
	/// Gets the image URL from.
	/// </summary>
	/// <returns>The image URL from.</returns>
	/// <param name="imageUrl">Image URL.</param>
	private string getImageUrlFrom(string imageUrl)
	{
		// Every backslash is dropped from the URL, e.g. "a\/b\/c" becomes "a/b/c".
		var images = imageUrl.Split('\\');
		string imageUrlFrom = string.Empty;
		foreach(string strImageUrl in images)
		{
			imageUrlFrom += strImageUrl;
		}
		return imageUrlFrom;
	}
	
	/// <summary>
	/// Gets the user info.
	/// </summary>
	public void GetUserInfo()
	{		
	}
	
	/// <summary>
	/// Gets the friends info.
	/// </summary>
	public void GetFriendsInfo()
	{
		
	}
	
	/// <summary>
	/// Sets the friends categorization.
	/// </summary>
	/// <param name="friendList">Friend list.</param>
	void SetFriendsCategorization(string friendList)
	{
		// Removing index 0 and stepping i back keeps i at 0 until the list is empty. Clearing in
		// place keeps the lists returned by GetAppFriendsData and GetNonAppFriendsData the same
		// objects.
		for(int i = 0; i<App_FriendsList_Data.Count;++i)
	    {
	      App_FriendsList_Data.RemoveAt(0);
	      --i;
		}
		for(int i = 0; i<Non_App_FriendsList_Data.Count;++i)
		{
	       Non_App_FriendsList_Data.RemoveAt(0);
	       --i;
	    }
		JSONObject friendListData = new JSONObject(friendList);	
		// Expects a "friends" object holding a "data" array. Each entry needs id, first_name and
		// picture.data.url.
		var dataList = friendListData.GetField("friends").GetField("data").list;
		if(dataList.Count > 0)
		{
			foreach(JSONObject info in dataList)
			{
				UserData Details;
				Details = new UserData();
				bool Installed = false;
				JSONObject installedInformation = null;
				// A friend with no "installed" field is treated as a non-player.
				installedInformation = info.GetField("installed");
				if(installedInformation!=null)
					Installed = info.GetField("installed").b;
				if(Installed)
				{
					Details._UserId = info.GetField("id").str;
					Details._UserName = info.GetField("first_name").str;
					Details._UserImageURL = info.GetField("picture").GetField("data").GetField("url").str;
					Details._UserImageURL = getImageUrlFrom(Details._UserImageURL);
					Details._UserScore = 0;
					App_FriendsList_Data.Add(Details);
				}
				else
				{
					Details._UserId = info.GetField("id").str;
					Details._UserName = info.GetField("first_name").str;
					Details._UserImageURL = info.GetField("picture").GetField("data").GetField("url").str.ToString();
					Details._UserImageURL = getImageUrlFrom(Details._UserImageURL);
					Details._UserScore = 0;				
					Non_App_FriendsList_Data.Add(Details);
				}			
			}
		}
		
	}
	
	/// <summary>
	/// Cancels the request.
	/// </summary>
	public void CancelRequest()
	{
		// Cancelling is handled as a logout.
		CallLogOut();
	}
	
    /// <summary>
    /// Checks the internet log out.
    /// </summary>
    public void CheckInternetLogOut()
    {
        StartCoroutine(TestConnectionLogOut());
    }
	
    /// <summary>
    /// Tests the connection log out.
    /// </summary>
    /// <returns>The connection log out.</returns>
    private IEnumerator TestConnectionLogOut()
    {
        Ping testPing;
        float timeTaken = 0;
        float maxTime = 2;
        bool thereIsConnection = true;

        // Each pass pings and adds frame time until the ping finishes or 2 seconds pass. A ping
        // that finishes in time logs out, and a timeout reports LogOutNotConnected. Either way the
        // loop exits after one pass.
        while (thereIsConnection)
        {
            testPing = new Ping("74.125.224.72");
            timeTaken = 0;
            while (!testPing.isDone)
            {
                timeTaken += Time.deltaTime;
                if (timeTaken > maxTime)
                {

                    thereIsConnection = false;
                    break;
                }
                yield return null;
            }
        
            // timeTaken only stays within maxTime when the inner loop ended because the ping
            // completed.
            if (timeTaken <= maxTime)
            {
                thereIsConnection = true;
                Debug.Log("--InterNet--");
                CallLogOut();
                break;
            }
            if (!thereIsConnection)
            {
                CallNoInternetConnection("LogOutNotConnected");
                break;
            }

            yield return null;
        }
    }

    	
	/// <summary>
	/// Calls the log out.
	/// </summary>
	public void CallLogOut()
	{
		// The interface is notified first, which also destroys its object on LOGOUT. Status 0 then
		// makes the next init start a login, before this object destroys itself.
		OnlineInterfaceHandler.Instance.Receiver("Logged Out", eONLINE_REQ_TYPE.LOGOUT);
		PlayerPrefs.SetInt("LoggedInStatus",0);
		if(gameObject!=null)
			Destroy(gameObject);
	}
	
	/// <summary>
	/// Checks the internet invite.
	/// </summary>
	/// <param name="str">String.</param>
	public void CheckInternetInvite(string str)
	{
		StartCoroutine(TestConnectionInvite(str));
	}
	
	/// <summary>
	/// Tests the connection invite.
	/// </summary>
	/// <returns>The connection invite.</returns>
	/// <param name="str">String.</param>
	private IEnumerator TestConnectionInvite(string str)
	{
		Ping testPing;
		float timeTaken = 0;
		float maxTime = 2;
		bool thereIsConnection = true;
	
	    // This is the same check as the logout path. Success runs CallInvite, and a timeout
	    // reports InviteNotConnected.
	    while (thereIsConnection)
	    {
	        testPing = new Ping("74.125.224.72");
	        timeTaken = 0;
			while (!testPing.isDone)
			{
			    timeTaken += Time.deltaTime;
			    if (timeTaken > maxTime)
			    {
	
			        thereIsConnection = false;
					Debug.Log("--No InterNet--"+timeTaken);
			        break;
			    }
			    yield return null;
			}
		
			if (timeTaken <= maxTime)
			{
			    thereIsConnection = true;
				Debug.Log("--InterNet--");
				CallInvite(str);
			    break;
			}
			if (!thereIsConnection)
			{
			    CallNoInternetConnection("InviteNotConnected");
			    break;
			}
	
			yield return null;
		}
	}
	
	/// <summary>
	/// Calls the invite.
	/// </summary>
	/// <param name="str">String.</param>
	public void CallInvite(string str)
	{
		try
		{
			// The result is reported before the JSON is read, so the caller gets "Invite complete"
			// even when parsing throws and the exception is only logged.
			OnlineInterfaceHandler.Instance.Receiver("Invite complete", eONLINE_REQ_TYPE.INVITE_FRIENDS);
			JSONObject jsonData = new JSONObject(str);
			string title = jsonData.GetField("title").str;
			string message = jsonData.GetField("message").str;
			string filters = jsonData.GetField("filters").str;
			string data = jsonData.GetField("data").str;
			string max = jsonData.GetField("maxRecipients").str;
			string suggested = string.Empty;
			string image = jsonData.GetField("id").str;
			string[] suggestedRecipients = suggested == string.Empty ? null : suggested.Split(',');
			int? maxRecipients = null;
			// maxRecipients is parsed only when non-empty. A non-numeric value throws
			// FormatException, which the catch below logs.
			if(jsonData.GetField("maxRecipients").str != string.Empty)
				maxRecipients = int.Parse(max);
			string[] img = { image };		
		}
		catch(System.Exception e)
		{
			Debug.Log("Invite Exception"+e);
		}
	}
	
	
	/// <summary>
	/// Checks the internet share.
	/// </summary>
	/// <param name="str">String.</param>
	public void CheckInternetShare(string str)
	{
		StartCoroutine(TestConnectionShare(str));
	}
	
	/// <summary>
	/// Tests the connection share.
	/// </summary>
	/// <returns>The connection share.</returns>
	/// <param name="str">String.</param>
	private IEnumerator TestConnectionShare(string str)
	{
		Ping testPing;
		float timeTaken = 0;
		float maxTime = 2;
		bool thereIsConnection = true;
	
	    // This is the same check as the logout path. Success runs CallShareOnWall, and a timeout
	    // reports ShareNotConnected.
	    while (thereIsConnection)
	    {
	        testPing = new Ping("74.125.224.72");
	        timeTaken = 0;
			while (!testPing.isDone)
			{
			    timeTaken += Time.deltaTime;
			    if (timeTaken > maxTime)
			    {
					
			        thereIsConnection = false;
					Debug.Log("--No InterNet--"+timeTaken);
			        break;
			    }
			    yield return null;
			}
		
			if (timeTaken <= maxTime)
			{
			    thereIsConnection = true;
				Debug.Log("--InterNet--");
				CallShareOnWall(str);
			    break;
			}
			if (!thereIsConnection)
			{
			    CallNoInternetConnection("ShareNotConnected");
			    break;
			}
	
			yield return null;
		}
	}
	
	/// <summary>
	/// Calls the share on wall.
	/// </summary>
	/// <param name="str">String.</param>
	public void CallShareOnWall(string str)
	{
	}
	
	/// <summary>
	/// Shares the screenshot.
	/// </summary>
	public void ShareScreenShot(){
		StartCoroutine (TakeScreenshot());
		Debug.Log("ShareScreenShot");
	}
	
	/// <summary>
	/// Takes the screenshot.
	/// </summary>
	/// <returns>The screenshot.</returns>
	IEnumerator TakeScreenshot()
	{
		yield return new WaitForEndOfFrame();		// take a pic from the end of the current frame
		
		int width = Screen.width;
		int height = Screen.height;
	
		// RGB24 with no mipmaps, sized to the full screen. ReadPixels copies the finished frame
		// into it, and Apply uploads the change before PNG encoding.
		Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);
		
		tex.ReadPixels( new Rect(0, 0, width, height), 0, 0);
		tex.Apply();
		
		byte[] screenshot = tex.EncodeToPNG();
		
		var wwwForm = new WWWForm();
		wwwForm.AddBinaryData("image", screenshot, "InteractiveConsole.png");
		wwwForm.AddField("message", "herp derp.  I did a thing!  Did I do this right?");		   
	}
	
	/// <summary>
	/// Checks the internet.
	/// </summary>
	public void CheckInternet()
	{
		StartCoroutine(TestConnection());
	}
	
	/// <summary>
	/// Tests the connection.
	/// </summary>
	/// <returns>The connection.</returns>
	private IEnumerator TestConnection()
    {
        Ping testPing;
        float timeTaken = 0;
        float maxTime = 2;
        bool thereIsConnection = true;

        // A ping that exceeds maxTime reports LoginNotConnected.
        while (thereIsConnection)
        {
            testPing = new Ping("74.125.224.72");
            timeTaken = 0;
            while (!testPing.isDone)
            {
                timeTaken += Time.deltaTime;
                if (timeTaken > maxTime)
                {

                    thereIsConnection = false;
					Debug.Log("--No InterNet--"+timeTaken);
                    break;
                }
                yield return null;
            }

            if (timeTaken <= maxTime)
            {
                Debug.Log("--InterNet--");
                CallFBInit();
                break;
            }
            if (!thereIsConnection)
            {
                CallNoInternetConnection("LoginNotConnected");
                break;
            }

            yield return null;
        }
    }

	/// <summary>
	/// Calls the no internet connection.
	/// </summary>
	/// <param name="str">String.</param>
	public void CallNoInternetConnection(string str)
	{
		Debug.Log("====Check ur Internet Connection====");
		// str names the action that failed (LoginNotConnected, LogOutNotConnected,
		// InviteNotConnected, ShareNotConnected), so the listener can tell them apart.
		OnlineInterfaceHandler.Instance.Receiver(str, eONLINE_REQ_TYPE.NO_INTERNET_CONNECTION);
	}
	
	/// <summary>
	/// Gets the current user identifier.
	/// </summary>
	/// <returns>The current user identifier.</returns>
	public string GetCurrentUserId()
	{
		return Current_User_Data._UserId;
	}
	
	/// <summary>
	/// Gets the app friends identifiers with current user identifier.
	/// </summary>
	/// <returns>The app friends identifiers with current user identifier.</returns>
	public IList<string> GetAppFriendsIdsWithCurrentUserId()
	{
		IList<string> userids = new List<string>();
		for(int i =0; i < App_FriendsList_Data.Count; ++i)
		{
			userids.Add(App_FriendsList_Data[i]._UserId);
		}
		// The current user is appended last, so the list holds App_FriendsList_Data.Count + 1 ids.
		userids.Add(Current_User_Data._UserId);
		return userids;
	}
	
	/// <summary>
	/// Gets the app friends data.
	/// </summary>
	/// <returns>The app friends data.</returns>
	public IList<UserData> GetAppFriendsData()
	{
		return App_FriendsList_Data;
	}
	
	/// <summary>
	/// Gets the non app friends data.
	/// </summary>
	/// <returns>The non app friends data.</returns>
	public IList<UserData> GetNonAppFriendsData()
	{
		return Non_App_FriendsList_Data;
	}
	
	/// <summary>
	/// Gets the current user data.
	/// </summary>
	/// <returns>The current user data.</returns>
	public UserData GetCurrentUserData()
	{
		return Current_User_Data;
	}
	
	/// <summary>
	/// Sets the sortedlist of app friends.
	/// </summary>
	/// <param name="Sorted_List_of_Friends">Sorted_ lis t_o f_ friends.</param>
	public void SetSortedListofAppFriends(IList<ScoreData> Sorted_List_of_Friends)
	{	
		// Ranks are positions in the incoming sorted list (i+1), not in the output. Score ids
		// matching neither the current user nor an app friend are skipped, which leaves gaps. E.g.
		// scores for A, me, X, B with X unknown give A 1, me 2, B 4.
		IList<UserData> Sorted_List_of_Friends_Data = new List<UserData>();
		
		for(int i = 0; i < Sorted_List_of_Friends.Count; ++i)
		{
			
			if(Sorted_List_of_Friends[i]._ScoreUserId != Current_User_Data._UserId)
			{
				for(int j = 0; j < App_FriendsList_Data.Count; ++j)
				{
					if(Sorted_List_of_Friends[i]._ScoreUserId == App_FriendsList_Data[j]._UserId)
					{
						UserData tUserData;
						tUserData = new UserData();
						tUserData._UserId  =  App_FriendsList_Data[j]._UserId;
						tUserData._UserImageURL =  App_FriendsList_Data[j]._UserImageURL;  
						tUserData._UserScore =  Sorted_List_of_Friends[i]._Score;  
						tUserData._UserName  =  App_FriendsList_Data[j]._UserName;
						tUserData._UserRank = i+1;
						Sorted_List_of_Friends_Data.Add(tUserData);
					}
				}
			}
			else
			{
				UserData tUserData;
						tUserData = new UserData();
						tUserData._UserId = Current_User_Data._UserId;
						tUserData._UserImageURL = Current_User_Data._UserImageURL;  
						tUserData._UserScore =  Sorted_List_of_Friends[i]._Score;  
						tUserData._UserName = Current_User_Data._UserName;
						tUserData._UserRank = i+1;
						// If the current user is absent from the scores, the previous rank is kept.
						Current_User_Data._UserRank = i+1;
						Sorted_List_of_Friends_Data.Add(tUserData);
			}
		}
		
		// For any other request type the list is built but never sent.
		if(OnlineInterfaceHandler.Instance.GetRequestType() == eONLINE_REQ_TYPE.GET_TOP_RANKING_LIST)
			OnlineInterfaceHandler.Instance.Receiver(string.Empty, eONLINE_REQ_TYPE.GET_TOP_RANKING_LIST, Sorted_List_of_Friends_Data);
		else if(OnlineInterfaceHandler.Instance.GetRequestType() == eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST)
			Set_List_of_N_Users(OnlineInterfaceHandler.Instance.GetNoofUserListNeeded(), Sorted_List_of_Friends_Data);
	}
	
	/// <summary>
	/// Sets the lis to f_ n_ users.
	/// </summary>
	/// <param name="N">N.</param>
	/// <param name="Sorted_List_of_Friends">Sorted_ lis t_o f_ friends.</param>
	void Set_List_of_N_Users(int N,IList<UserData> Sorted_List_of_Friends)
	{	
		// The player's position in the list is looked up by id, since ranks may have gaps.
		Debug.Log("N == " + N);
		IList<UserData> Sorted_List_of_N_Users = new List<UserData>();
		int userIndex = -1;
		for(int k = 0; k < Sorted_List_of_Friends.Count; ++k)
		{
			if(Sorted_List_of_Friends[k]._UserId == Current_User_Data._UserId)
				userIndex = k;
		}
		
		// Positions up to N-2 fit inside a plain top N.
		if(userIndex <= N-2)
		{
			for(int i = 0; (i < N )&& ( i < Sorted_List_of_Friends.Count) ; ++i)
			{
				Sorted_List_of_N_Users.Add(Sorted_List_of_Friends[i]);
			}
		}
		else
		{				
			// Otherwise show the top N-3, then the friend just above the player, the player, and
			// the one below if any. E.g. N=5 and rank 8 of 10 give ranks 1, 2, 7, 8, 9.
			for(int i = 0; (i < N-3)&& ( i < Sorted_List_of_Friends.Count) ; ++i)
			{
				Sorted_List_of_N_Users.Add(Sorted_List_of_Friends[i]);
			}
			Sorted_List_of_N_Users.Add(Sorted_List_of_Friends[userIndex-1]);
			Sorted_List_of_N_Users.Add(Sorted_List_of_Friends[userIndex]);
			if(Sorted_List_of_Friends.Count > userIndex+1)
				Sorted_List_of_N_Users.Add(Sorted_List_of_Friends[userIndex+1]);

		}
		
		OnlineInterfaceHandler.Instance.Receiver("GetScoreCompleted", eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST, Sorted_List_of_N_Users);
	}
	
}
