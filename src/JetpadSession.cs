/*
 * Base session for the online service, in which most virtual members do nothing or return fixed
 * placeholder data until a subclass overrides them. Event handler fields are public and are set
 * either directly or through the two setter methods. The Handle...Finished methods take a request
 * and its results, like the JetpadRequest events, and three of them respond by calling the virtual
 * RefreshMultiplayerGameList.
 */
using System.Collections;
using Bridaro.Communications.Http;
using System.Collections.Generic;

public class JetpadSession
{
	// Don't do registration here, let subclasses take care of it
	public JetpadEventHandler UserDidLogin;
	public JetpadEventHandler UserLoginFailed;
	public JetpadEventHandler MultiplayerGameListUpdated;
	public JetpadEventHandler MultiplayerGameWasCreated;
	public JetpadEventHandler MultiplayerTurnDownloaded;
	public bool IsRefreshingMultiplayerGameList;
	
	/// <summary>
	/// True while no handler is attached to UserDidLogin.
	/// </summary>
	public bool isUserDidLoginNull()
	{
		return(UserDidLogin == null);
	}

	/// <summary>
	/// Placeholder value, returned unless a subclass overrides the property.
	/// </summary>
	public virtual string CurrentUser { get { return "1234"; } }

	public virtual void SetOrientation(int toOrientation)
	{
	}

	public virtual void ShowJetpad()
	{
	}
	
	public virtual void AddEventHandler(int eventId, JetpadEventHandler handler)
	{
	}
	
	public virtual void RemoveEventHandler(int eventId, JetpadEventHandler handler)
	{
	}

	public void SetMultiplayerGameWasCreatedHandler(JetpadEventHandler handler)
	{
		// Assignment replaces any handlers set before, rather than adding to them.
		MultiplayerGameWasCreated = new JetpadEventHandler(handler);
	}
	
	public void SetMultiplayerTurnDownloadedHandler(JetpadEventHandler handler)
	{
		MultiplayerTurnDownloaded = new JetpadEventHandler(handler);
	}
	
	public virtual void Login(string username)
	{
	}

	public virtual void Login(string username, string firstname, string lastname, bool isLiteVersion)
	{
	}

	public virtual void Login(string username, string firstname, string lastname, bool isLiteVersion, string openfeintUserId)
	{
	}

	public virtual void Logout()
	{
	}
	
	/// <summary>
	/// Both return the same placeholder string unless a subclass overrides them.
	/// </summary>
	public virtual string CurrentUsername { get { return "demo_player"; } }
	
	public virtual string CurrentUserId { get { return "demo_player"; } }
	
	/// <summary>
	/// Each read builds a new empty list, so anything a caller adds is not kept.
	/// </summary>
	public virtual ArrayList MultiplayerGames { get { return(new ArrayList()); } }

	/// <summary>
	/// Each read returns a new empty list, so FriendsPicker shows no rows unless a subclass
	/// overrides this property.
	/// </summary>
	public virtual List<Friend> Friends { get { return(new List<Friend>()); }  }

	public virtual void InitializeSessionWithGameId(string gameId)
	{
	}

	public virtual void QueueNotification(string message)
	{
	}

	public virtual void SetGame()
	{
	}

	public virtual void RefreshMultiplayerGameList()
	{
	}

	public virtual void StartUnlockAchievement(string achievementID)
	{
	}
	
	public virtual void CreateMultiplayerGame(string gameName, string playerTwoUid, Hashtable metadata, int version)
	{
	}

	public virtual void CreateMultiplayerGame(string gameName, string playerTwoUid, Hashtable metadata, int version, JetpadRequestHandler failCallback)
	{
	}

	public virtual void GetMultiplayerGameTurn(int turnId, int gameId)
	{
	}

	public virtual void SubmitMultiplayerGameTurn(int gameId)
	{
	}

	public virtual void SubmitGameOver(int gameId, bool userDidForfeit, bool gameWasCanceled)
	{
	}
	
	public virtual void MarkGameAsRead( int gameId )
	{
	}

	public virtual void RefreshFriendsList()
	{
	}

	/// <summary>
	/// Refreshes through the virtual method, so in this class it does nothing and a subclass's
	/// override decides what the refresh does.
	/// </summary>
	public virtual void HandleSubmitMultiplayerGameTurnFinished(JetpadRequest request, object results)
	{
		RefreshMultiplayerGameList();
	}
	
	public virtual void HandleSubmitGameOverFinished(JetpadRequest request, object results)
	{
		RefreshMultiplayerGameList();
	}
	
	public virtual void HandleMarkGameAsReadFinished(JetpadRequest request, object results)
	{
		RefreshMultiplayerGameList();
	}

	public virtual void HandleRefreshNotificationsFinished(JetpadRequest request, object results)
	{
	}
	
	public virtual void HandleRefreshFriendsFinished(JetpadRequest request, object results)
	{
	}
	
	public virtual void HttpRequestDidFail(JetpadRequest request, object data)
	{
	}

	public virtual void BeginAndroidOpenFeintLogin(MainMenu loginOwner)
	{
	}
	
	public virtual void FinishAndroidOpenFeintLogin()
	{
	}
	
	public virtual void UnlockAchievement(string achievementID)
	{
	}
	
	public virtual void Update()
	{
	}

	public virtual void HandleCreateGameFinished(JetpadRequest request, object results)
	{
	}

	public virtual void HandleGetMultiplayerGameTurnFinished(JetpadRequest request, object results)
	{
	}

}
