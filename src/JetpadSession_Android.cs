/*
 * Runs a client session against a game web service for turn-based multiplayer games. Callers build
 * requests with POST fields, and most are signed with a per-session secret; QueueRequest only
 * stores them. Update, which must be called every frame, sends one queued request at a time
 * through IJSWebClient, polls for its reply and passes it to a completion handler. Those handlers
 * update the games list, the notification queue and the friends list, and may queue further
 * requests. Login leads to SetGame, and HandleSetGameFinished stores the secret that signs later
 * calls, marks the session connected and starts the periodic heartbeat. On Android, identity and
 * friends come from OpenFeintFacade, which Update polls until its asynchronous work is done.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using System.Linq;
using Bridaro.Communications.Http;

public class JetpadSession_Android : JetpadSession {
    /// <summary>
    /// With a limit of 1, Update moves a request from pending to active only when nothing is in
    /// flight, so requests run strictly in the order they were queued. UpdateRequests matches
    /// replies by ID, so a higher limit would still route each reply to its own request.
    /// </summary>
    private const int MaximumActiveRequests = 1;
    /// <summary>
    /// Multipart boundary that StartRequest writes between form fields. No field value may contain
    /// it, because values are written without escaping.
    /// </summary>
    private const string BOUNDARY = "BE3D987A-D509-42C6-849D-E5E0A7CED605";
    
	/// <summary>
	/// DisplayNotification instantiates this prefab. When it is null, queued notifications are
	/// still removed from the queue each frame but nothing is shown.
	/// </summary>
	public GameObject notificationPrefab;
	
    /// <summary>
    /// Hashes the UTF-8 bytes and returns 64 lowercase hex characters: BitConverter gives
    /// "AB-CD-..." and removing the dashes and lowercasing turns that into "abcd...".
    /// AuthenticateRequest uses it to build the request signature.
    /// </summary>
    static string CalculateSHA256(string text)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);

        var sha256 = new System.Security.Cryptography.SHA256Managed();

        String hash = BitConverter.ToString(sha256.ComputeHash(bytes)).Replace("-", String.Empty).ToLower();
        return hash;
    }

    /// <summary>
    /// Works like CalculateSHA256 but returns 40 hex characters. Login(string) uses it to check the
    /// hash field of the login string.
    /// </summary>
    static string CalculateSHA1(string text)
    {
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);

        var sha1 = new System.Security.Cryptography.SHA1Managed();

        String hash = BitConverter.ToString(sha1.ComputeHash(bytes)).Replace("-", String.Empty).ToLower();
        return hash;
    }

    /// <summary>
    /// Adds the lowercased uid, then concatenates every field as key=value in sorted key order with
    /// no separator, appends the secret and stores the SHA-256 hex as "signature". For example,
    /// gameId=7 and uid=bob with secret s hash "gameId=7uid=bobs". Call it after every other field
    /// has been added, because fields added later are not covered by the signature. A null userId
    /// throws on ToLower.
    /// </summary>
    static void AuthenticateRequest(JetpadRequest request, string userId, string secret)
    {
        // PostParameters dictionary order is not gaurunteed, so we create a sorted list of keys
        // so the authentication value will be calculable on the server no matter how the Dictionary enumerates its keys
        request.PostParameters.Add("uid", userId.ToLower());
        
        var authValues = new StringBuilder();
        var keys = new List<string>(request.PostParameters.Keys);
        
        // List.Sort with strings uses the default culture-aware comparer, so the server has to
        // order the keys the same way for the signatures to match.
        keys.Sort(); 
        
        foreach (var key in keys) 
        {
            authValues.AppendFormat("{0}={1}", key, request.PostParameters[key]);
        }
        // The secret itself is never posted; only the hash that includes it is sent.
        authValues.Append(secret);
        
        request.PostParameters.Add("signature", CalculateSHA256(authValues.ToString()));
    }
	
    /// <summary>
    /// Only stores the request; Update decides when it starts.
    /// </summary>
    private void QueueRequest(JetpadRequest request) {
        _pendingRequests.Add(request);
    }
	
	/// <summary>
	/// This handler is registered for both success and failure so the single active slot is freed
	/// either way. Without it, one finished request would block the queue for good.
	/// </summary>
	private void RequestFinished(JetpadRequest request, object data) {
        if (Constants.DEBUG_SPAM && request.Method != "Heartbeat") {
            Debug.Log(string.Format("@@@@@@@@@@@ removing {0} from active request list @@@@@@@@@@", request.Method));
        }
        _activeRequests.Remove(request);
	}
	
	private void ProcessRequest(JetpadRequest request) {
        if (Constants.DEBUG_SPAM && request.Method != "Heartbeat") {
            Debug.Log("JetpadSession.ProcessRequest() setting up request for " + request.Method);
        }
        // Hooks up the handlers that remove the request from _activeRequests. This is what lets
        // Update start the next pending request.
        request.RequestFailedCallback += RequestFinished;
        request.RequestFinishedCallback += RequestFinished;
    
        StartRequest(request);		
	}

	/// <summary>
	/// Coroutine that waits for a WWW download, then passes its text to ProcessResponse, or its
	/// error string to ProcessError when the download failed, and disposes the WWW afterwards.
	/// </summary>
	public IEnumerator _ProcessWWW(WWW www, JetpadRequest request){
		yield return www;
		if(www.error == null){
			request.ProcessResponse(www.text);
		}else{
			request.ProcessError(www.error);
		}
		www.Dispose();
	}

	#region JetpadSession Implementation
	
    /// <summary>
    /// _pendingRequests is a FIFO of requests not yet sent; _activeRequests holds requests sent but
    /// not yet finished or failed.
    /// </summary>
    List<JetpadRequest> _pendingRequests = new List<JetpadRequest>();
    List<JetpadRequest> _activeRequests = new List<JetpadRequest>();
	
    // the game server; the host may point it elsewhere (no trailing slash)
    public static string _webserviceBaseUrl = "http://mp-server.example";
    /// <summary>
    /// Sent by SetGame and RefreshMultiplayerGameList; it stays empty until
    /// InitializeSessionWithGameId is called.
    /// </summary>
    string _gameId = string.Empty;
	
    string _userId = string.Empty;
    string _openfeintUserId = string.Empty;
    string _userFirstName = string.Empty;
    string _userLastName = string.Empty;
    /// <summary>
    /// Stays empty until HandleSetGameFinished stores user_info["secret"], so requests signed
    /// before then use an empty secret. Logout clears it again.
    /// </summary>
    string _currentSecret = string.Empty;
    
    /// <summary>
    /// Appended after the name and the fourth login field before the SHA-1 check in Login(string).
    /// </summary>
    string OMGSECRETS = "YOUR_LOGIN_SALT";

    /// <summary>
    /// Ten seconds. While connected, Update queues a heartbeat once more than this much time has
    /// passed since _lastHeartbeat.
    /// </summary>
    readonly TimeSpan HeartbeatDelay = new TimeSpan(0, 0, 10);
    /// <summary>
    /// HandleSetGameFinished sets this to the current time on connect, so the first heartbeat comes
    /// about ten seconds after login rather than at once.
    /// </summary>
    DateTime _lastHeartbeat = DateTime.MinValue;

	// on android we'll fetch updated notifications from the heartbeat
	List<string> _pendingNotifications;
	/// <summary>
	/// Lets only one notification be on screen at a time. DisplayNotification sets it and the
	/// NotificationFinished callback clears it.
	/// </summary>
	bool _isDisplayingNotification = false;
	bool _isLiteVersion = false;
	
	/// <summary>
	/// Holds the Hashtable games from the latest list reply, with metadata already decoded. The
	/// list handler replaces it, and a SetGame reply clears it.
	/// </summary>
	ArrayList _multiplayerGames;
	
	List<Friend> _friendsList;
	
	/// <summary>
	/// Constructor
	/// </summary>
	public JetpadSession_Android ()
	{
		// Cached once here; it selects the test friends list, the dev-player login and skipping
		// OpenFeint initialisation.
		_isEditor = Application.isEditor;
		_pendingNotifications = new List<string>();
		_multiplayerGames = new ArrayList();
		_friendsList = new List<Friend>();
        // Evaluates performLogin() in the hosting page's script as soon as the session is created.
        Application.ExternalEval("performLogin()");
	}
	
    /// <summary>
    /// Outside the editor, expects five fields split by "|^|": name, two fields passed on to the
    /// second Login, a fourth field and a hash. The hash must equal the lowercase SHA-1 of name +
    /// fourth field + OMGSECRETS, or the method returns with no state changed. A non-empty fourth
    /// field sets the lite flag; for "bob|^|a|^|b|^||^|h" it is empty, so the flag is false. Fewer
    /// than five fields throws IndexOutOfRangeException. In the editor the whole string is the name
    /// and the flag is false.
    /// </summary>
    public override void Login(string username)
    {
        string splitUsername = username;
        string isLiteVersion = null;
        string fullVersion = null;
        string placeHolder = string.Empty;
		
		if(!_isEditor)
		{
            string[] streams = username.Split(new string[] { "|^|" }, StringSplitOptions.None);
            string name = streams[0];
            isLiteVersion = streams[1];
            fullVersion = streams[2];
            placeHolder = streams[3];
            string hash = streams[4];
            string calcHash = CalculateSHA1(string.Format("{0}{1}{2}", name, placeHolder, OMGSECRETS));
            if (calcHash != hash)
            {
                //return for hack
                return;
            }

            splitUsername = name;
        }

        Login(splitUsername, isLiteVersion, fullVersion, (placeHolder.Length > 0), string.Empty);
	}

    public override void Login(string username, string firstname, string lastname, bool isLiteVersion, string openfeintUserId)
    {
        // Usernames are stored in lower case, so all later uid comparisons and signatures use the
        // lowercased form.
        _userId = username.ToLower();
		_openfeintUserId = openfeintUserId;
        _userFirstName = string.IsNullOrEmpty(firstname) ? string.Empty : firstname;
        _userLastName = string.IsNullOrEmpty(lastname) ? string.Empty : lastname;
        _isLiteVersion = isLiteVersion;
        // Login is not complete here; the session only connects when the queued SetGame reply is
        // handled.
        SetGame();
    }
	
    /// <summary>
    /// Clears identity and secret and stops heartbeats. Requests already queued are not removed and
    /// will still be sent.
    /// </summary>
    public override void Logout()
    {
        _userId = string.Empty;
		_openfeintUserId = string.Empty;
        _currentSecret = string.Empty;
        _isConnected = false;
    }
	
    override public string CurrentUsername
    {
        get { return _userId; }
    }
    
    override public string CurrentUserId
    {
        // Returns the OpenFeint user id, not the username.
        get { return _openfeintUserId; }
    }
    
    public bool isFreeTrial
    {
        get { return _isLiteVersion; }
    }
	
	bool _isConnected;
    public bool IsLoggedIn
    {
        // True only after a SetGame reply that contained user_info, and false again after Logout.
        get { return _isConnected; }
    }
	// the array of data about multiplayer games
    override public ArrayList MultiplayerGames {
		get { return _multiplayerGames; }
	}
	
    override public List<Friend> Friends {
        get { 
			// In the editor, an empty list is replaced with fixed test friends so friend screens
			// have data. Outside the editor this returns the last fetched list, which starts
			// empty.
			if(_isEditor && (_friendsList == null || _friendsList.Count == 0) )
			{
                _friendsList = new List<Friend> {
                    new Friend("Test Player1", "Test", "Player1", "100000001", "Test Player1"),
                    new Friend("Test Player2", "Test", "Player2", "100000002", "Test Player2"),
                    new Friend("Sample Friend", "Sample", "Friend", "100000003", "Sample Friend"),
                    new Friend("samplefriend", "samplefriend", string.Empty, "100000004", "samplefriend"),
                    new Friend("Demo Player", "demo", "player", "100000005", "Demo Player"),
                    new Friend("padding 1", "pad", "1", "1", "padding 1"),
                    new Friend("padding 2", "pad", "2", "2", "padding 2"),
                    new Friend("padding 3", "pad", "3", "3", "padding 3"),
                    new Friend("padding 4", "pad", "4", "4", "padding 4"),
                    new Friend("padding 5", "pad", "5", "5", "padding 5"),
                    new Friend("padding 6", "pad", "6", "6", "padding 6"),
                    new Friend("padding 7", "pad", "7", "7", "padding 7"),
                    new Friend("padding 8", "pad", "8", "8", "padding 8")
                };
            }
			return _friendsList; 
		}
	}
	
    override public void InitializeSessionWithGameId(string gameId)
    {
        _gameId = gameId;
    }

    public override void QueueNotification(string message)
    {
        // FIFO; Update takes the first entry only when no notification is on screen.
        _pendingNotifications.Add(message);
    }

	private bool _alreadyShowedThoseMessages = false;
    private bool _isFetchingFriendsListForAndroid = false;
	private bool _isEditor;
	
	/// <summary>
	/// Profiler timing around the whole Update body.
	/// </summary>
	static Profiler.ProfiledFunction _pfUpdate = new Profiler.ProfiledFunction ("JetpadSession::Update()");
    /// <summary>
    /// Static cache for HasNetworkConnection, shared by every instance; _hasCachedNetworkResult
    /// tells whether _cachedNetworkResult has been filled yet.
    /// </summary>
    static bool _cachedNetworkResult = false;
    static bool _hasCachedNetworkResult = false;
    /// <summary>
    /// Each frame: starts at most one queued request, polls for a reply, sends heartbeats, shows at
    /// most one notification, waits on OpenFeint initialisation and friend fetching, and watches
    /// for an OpenFeint user change. An exception in the part inside the try is logged and skips
    /// the rest of that part for the frame.
    /// </summary>
    public override void Update()
    {
		_pfUpdate.Start();
        if(_pendingRequests.Count > 0 && _activeRequests.Count < MaximumActiveRequests) {
			// The oldest queued request is taken first, which keeps FIFO order.
			JetpadRequest next = _pendingRequests.First();
			_pendingRequests.Remove(next);
			
            if (Constants.DEBUG_SPAM && next.Method != "Heartbeat") {
                Debug.Log(string.Format("@@@@@@@@@@@@ adding request for {0} to _activeRequests @@@@@@@@@@@", next.Method));
            }
            // Added to the active list before it starts, so RequestFinished finds it however soon
            // the request completes.
            _activeRequests.Add(next);
            ProcessRequest(next);
		}
				
		if(_activeRequests.Count > 0) {
            UpdateRequests();
        }
		
		try {
			if(_isConnected) {
				// Uses local wall-clock time, so changing the device clock can delay or hurry the
				// next heartbeat.
				TimeSpan elapsed = DateTime.Now - _lastHeartbeat;
				if (elapsed > HeartbeatDelay) {
	               	SendHeartbeat();
				}
			}
			
			if(_pendingNotifications.Count > 0 && !_isDisplayingNotification)
			{
				string notificationTxt = _pendingNotifications[0];
				_pendingNotifications.RemoveAt(0);
				DisplayNotification(notificationTxt);
			}
			
			// Set by BeginAndroidOpenFeintLogin; login finishes on the first frame OpenFeint
			// reports itself initialised with a user logged in.
			if(_isInOpenFeintInit)
			{
        		OpenFeintFacade ofInstance = OpenFeintFacade.GetInstance();
				if (ofInstance.isInitialized() && ofInstance.isUserLoggedIn())
				{
					_isInOpenFeintInit = false;
					FinishAndroidOpenFeintLogin();
				}
			}
			
			// The flag is cleared before parsing, so a malformed entry whose exception is caught
			// below ends the fetch without updating the friends list.
			if(_isFetchingFriendsListForAndroid)
			{
              	OpenFeintFacade ofInstance = OpenFeintFacade.GetInstance();
				if (ofInstance.isInitialized() && ofInstance.isUserLoggedIn() && ofInstance.AreFriendsFetched() )
				{
					_isFetchingFriendsListForAndroid = false;
					string friendsString = ofInstance.FinishFetchFriends();
					List<Friend> friendList = new List<Friend>();
					if(!string.IsNullOrEmpty(friendsString))
					{
						string[] seps = new string[]{"|BIGSTUPIDSTRINGDIVIDER|"};
						string[] seps2 = new string[]{"|AnotherStupidDivider|"};
						// Entries are separated by the first divider; inside each entry the id
						// comes before the name, separated by the second divider. An entry with
						// fewer than two parts throws IndexOutOfRangeException.
						string[] splits = friendsString.Split(seps, StringSplitOptions.RemoveEmptyEntries);
						foreach(string thisSplit in splits)
						{
							string[] splitStrings = thisSplit.Split(seps2, StringSplitOptions.RemoveEmptyEntries);
							string id = splitStrings[0];
							string name = splitStrings[1];
							
							Friend friend = new Friend(id, id, string.Empty, name, name);
							friendList.Add(friend);
						}
					}
					// The request argument is null here. An empty fetch result passes an empty
					// list, which replaces the current friends.
					HandleRefreshFriendsFinished(null, friendList);
				}
			}
			
            // Once an Android login has finished, compares the stored identity with OpenFeint's
            // current user every frame. On a change it logs in again, which queues a new SetGame.
            if(this.HasNewOpenFeintUserInfo(this.CurrentUsername, this.CurrentUserId))
			{
              Debug.Log("JetpadSession.Update() OpenFeint user changed, relogging");
              this.FinishAndroidOpenFeintLogin();
            }
			
		} catch (Exception e) { 
			Debug.Log(string.Format("JetpadSession.Update() non-request exception: {0}", e.Message));
		}
		_pfUpdate.End();
    }
    #endregion
	
    #region HTTP
    /// <summary>
    /// Builds a multipart/form-data body. For fields a=1 and b=2 it writes "--B\r\n", then the
    /// Content-Disposition header for a, a blank line, "1", "\r\n--B\r\n", then the same for b.
    /// Values are inserted as-is.
    /// </summary>
    void StartRequest(JetpadRequest request) {
        request.StartTime = DateTime.Now;
		IJSWebClient c = WebClientFactory.GetWebClient();

		
		string boundary = string.Format("\r\n--{0}\r\n", BOUNDARY);
        var postBodyBuilder = new StringBuilder();
        postBodyBuilder.AppendFormat("--{0}\r\n", BOUNDARY);
        foreach (var kvp in request.PostParameters.Keys)
        {
            postBodyBuilder.AppendFormat("Content-Disposition: form-data; name=\"{0}\"\r\n\r\n", kvp);
            postBodyBuilder.Append(request.PostParameters[kvp]);
            postBodyBuilder.Append(boundary);
        }
        string postbody = postBodyBuilder.ToString();

		// SubmitHttpRequest returns the id that PollHttpRequest reports later; storing it as
		// request.ID lets UpdateRequests find the matching request.
		int pollindex = c.SubmitHttpRequest(request.Url,postbody);
        request.ID = pollindex;
    }
	
    /// <summary>
    /// Polls once per frame; -1 means no reply is ready. A reply whose id matches no active request
    /// is logged and dropped.
    /// </summary>
    void UpdateRequests() {
		IJSWebClient c = WebClientFactory.GetWebClient();
		int id = c.PollHttpRequest();
		if(id != -1){
			string ret = c.GetHttpRequestContents(id);
			
			JetpadRequest request = _activeRequests.FirstOrDefault(r => r.ID == id);
			
            if (request != null) {
                if (Constants.DEBUG_SPAM && request.Method != "Heartbeat") {
                    Debug.Log(string.Format("JetpadSession.UpdateRequests() successful call on {0}, id {1}", request.Method, request.ID));
                }
                request.ProcessResponse(ret);
            } else {
                Debug.Log(string.Format("JetpadSession.UpdateRequests() received timeout after response for request id {0}", id));
            }
        }
    }
	
	/// <summary>
	/// Not signed, because no secret exists before this reply arrives. On Android the uid is the
	/// OpenFeint id, otherwise the username.
	/// </summary>
	public override void SetGame()
	{
        JetpadRequest request = new JetpadRequest();
        request.Url = string.Format("{0}/SetGame", _webserviceBaseUrl);
		
		if (Platform.GetInstance().platform == Platform.PLATFORM.ANDROID)
		{
	        request.PostParameters.Add("uid", _openfeintUserId);	
		} else {
	        request.PostParameters.Add("uid", _userId);	
		}
        request.PostParameters.Add("gameId", _gameId);
        request.PostParameters.Add("firstName", _userFirstName);
        request.PostParameters.Add("lastName", _userLastName);
		
        request.RequestFinishedCallback += HandleSetGameFinished;
        request.RequestFailedCallback += HttpRequestDidFail;
		
        QueueRequest(request);
	}
	
    /// <summary>
    /// Sets IsRefreshingMultiplayerGameList. The list handler clears it, or HttpRequestDidFail does
    /// when the URL ends in "MultiplayerGames".
    /// </summary>
    public override void RefreshMultiplayerGameList()
    {
		string id = string.Empty;
        JetpadRequest request = new JetpadRequest();
        request.Url = string.Format("{0}/MultiplayerGames", _webserviceBaseUrl);
        request.PostParameters.Add("gameId", _gameId);
		
		// Comparing the enum names as strings gives the same result as comparing the enum values
		// directly, as the other builders do.
		if (Platform.GetInstance().platform.ToString() == Platform.PLATFORM.ANDROID.ToString()) {
        	id = _openfeintUserId;
		} else {
			id = _userId;
		}		
        AuthenticateRequest(request, id, _currentSecret);
		
        request.RequestFinishedCallback += HandleRefreshMultiplayerGameListFinished;
        request.RequestFailedCallback += HttpRequestDidFail;
        
        IsRefreshingMultiplayerGameList = true;
        QueueRequest(request);
    }

	/// <summary>
	/// If the prefab has no MultiplayerNotification component, the object is still created but the
	/// flag stays false, so Update shows the next message on the following frame.
	/// </summary>
	void DisplayNotification(string message)
	{
		if(notificationPrefab != null)
		{
				GameObject notificationObj = (GameObject)GameObject.Instantiate(notificationPrefab);
				MultiplayerNotification notification = notificationObj.GetComponent(typeof(MultiplayerNotification)) as MultiplayerNotification;
				if(notification != null)
				{
					_isDisplayingNotification = true;
					notification.message = message;
					notification.callback = NotificationFinished;
				}
		}	
	}
	
	void NotificationFinished()
	{
		_isDisplayingNotification = false;
	}
	
	/// <summary>
	/// _lastHeartbeat is set when the heartbeat is queued, not when it is answered, so a slow reply
	/// does not cause extra heartbeats to be queued.
	/// </summary>
	private void SendHeartbeat() {
		string id = string.Empty;
        JetpadRequest request = new JetpadRequest();
        request.Url = string.Format("{0}/Heartbeat", _webserviceBaseUrl);
		
		if (Platform.GetInstance().platform == Platform.PLATFORM.ANDROID) {
        	id = _openfeintUserId;
		} else {
			id = _userId;
		}			
        AuthenticateRequest(request, id, _currentSecret);
        
        request.RequestFinishedCallback += HandleHeartbeatFinished;
        request.RequestFailedCallback += HttpRequestDidFail;
        
        QueueRequest(request);
        _lastHeartbeat = DateTime.Now;
    }
    
    /// <summary>
    /// Metadata is sent as JSON only when it has keys. Failures go to the caller's failCallback
    /// instead of HttpRequestDidFail. A null playerTwoUid throws on ToLower.
    /// </summary>
    public override void CreateMultiplayerGame(string gameName, string playerTwoUid, Hashtable metadata, int version, JetpadRequestHandler failCallback)
    {
		Debug.Log("@@@@@ CreateMultiplayerGame @@@@@");
		string id = string.Empty;
		string jsonData = string.Empty;
        JetpadRequest request = new JetpadRequest();
        request.Url = string.Format("{0}/CreateMultiplayerGame", _webserviceBaseUrl);
        request.PostParameters.Add("name", gameName);
        request.PostParameters.Add("opponent", playerTwoUid.ToLower());
        request.PostParameters.Add("version", version.ToString());
        if(metadata != null && metadata.Keys.Count > 0)
        {
            jsonData = JSON.JsonEncode(metadata);
            request.PostParameters.Add("metadata", jsonData);
        }
				
		if (Platform.GetInstance().platform == Platform.PLATFORM.ANDROID) {
        	id = _openfeintUserId;
		} else {
			id = _userId;
		}			
        AuthenticateRequest(request, id, _currentSecret);
        request.RequestFinishedCallback += HandleCreateGameFinished;
        request.RequestFailedCallback += failCallback;
		
        QueueRequest(request);
    }
	
    /// <summary>
    /// The reply is handled by HandleGetMultiplayerGameTurnFinished, which stores the game state in
    /// PlayerPrefs.
    /// </summary>
    public override void GetMultiplayerGameTurn(int turnId, int gameId)
    {
		if(Constants.DEBUG_SPAM)
		{
			Debug.Log("@@@@@@ getting MP Turn @@@@@@");
		}
		string id = string.Empty;
        JetpadRequest request = new JetpadRequest();
        request.Url = string.Format("{0}/MultiplayerTurn", _webserviceBaseUrl);
        request.PostParameters.Add("multiplayerTurnId", turnId.ToString());
        request.PostParameters.Add("multiplayerGameId", gameId.ToString());
		
		if (Platform.GetInstance().platform == Platform.PLATFORM.ANDROID) {
        	id = _openfeintUserId;
		} else {
			id = _userId;
		}			
        AuthenticateRequest(request, id, _currentSecret);
        
        request.RequestFinishedCallback += HandleGetMultiplayerGameTurnFinished;
        request.RequestFailedCallback += HttpRequestDidFail;
        
        QueueRequest(request);
    }
	
    /// <summary>
    /// Sends the state stored under "mp_{gameId}", the key HandleGetMultiplayerGameTurnFinished
    /// writes. PlayerPrefs.GetString returns an empty string when the key is missing.
    /// </summary>
    public override void SubmitMultiplayerGameTurn(int gameId)
    {
        if(Constants.DEBUG_SPAM) {
          Debug.Log(string.Format("@@@@@@@@@@@@@@@@@@@@ JetpadSession.SubmitMultiplayerGameTurn() @@@@@@@@@@@@@@@@@@@@"));
        }
		string id = string.Empty;
        
        string prefKey = string.Format("mp_{0}", gameId);
        string gameData = PlayerPrefs.GetString(prefKey);
        
        JetpadRequest request = new JetpadRequest();
        request.Url = string.Format("{0}/SubmitTurn", _webserviceBaseUrl);
		
		if (Platform.GetInstance().platform == Platform.PLATFORM.ANDROID) {
        	id = _openfeintUserId;
		} else {
			id = _userId;
		}			
        request.PostParameters.Add("multiplayerGameId", gameId.ToString());
        request.PostParameters.Add("state", gameData);
		
        AuthenticateRequest(request, id, _currentSecret);
        
        request.RequestFinishedCallback += HandleSubmitMultiplayerGameTurnFinished;
        request.RequestFailedCallback += HttpRequestDidFail;
        
        QueueRequest(request);
    }
    
    /// <summary>
    /// The two flags are sent as "True" or "False", the output of bool.ToString.
    /// </summary>
    public override void SubmitGameOver(int gameId, bool userDidForfeit, bool gameWasCanceled)
    {
		string id = string.Empty;
        JetpadRequest request = new JetpadRequest();
        request.Url = string.Format("{0}/SubmitGameOver", _webserviceBaseUrl);
		
        request.PostParameters.Add("multiplayerGameId", gameId.ToString());
        request.PostParameters.Add("forfeit", userDidForfeit.ToString());
        request.PostParameters.Add("canceled", gameWasCanceled.ToString());
		
		if (Platform.GetInstance().platform == Platform.PLATFORM.ANDROID) {
        	id = _openfeintUserId;
		} else {
			id = _userId;
		}			
        AuthenticateRequest(request, id, _currentSecret);
        
        request.RequestFinishedCallback += HandleSubmitGameOverFinished;
        request.RequestFailedCallback += HttpRequestDidFail;
        
        QueueRequest(request);
    }
	
    public override void MarkGameAsRead(Int32 gameId)
    {
		string id = string.Empty;
        JetpadRequest request = new JetpadRequest();
        request.Url = string.Format("{0}/MarkGameAsRead", _webserviceBaseUrl);
		
        request.PostParameters.Add("multiplayerGameId", gameId.ToString());
		
		if (Platform.GetInstance().platform == Platform.PLATFORM.ANDROID) {
        	id = _openfeintUserId;
		} else {
			id = _userId;
		}			
        AuthenticateRequest(request, id, _currentSecret);
        
        request.RequestFinishedCallback += HandleMarkGameAsReadFinished;
        request.RequestFailedCallback += HttpRequestDidFail;
        
        QueueRequest(request);
    }
    
    /// <summary>
    /// The reply messages are queued for display by HandleRefreshNotificationsFinished.
    /// </summary>
    void RefreshNotifications()
    {
		string id = string.Empty;
        JetpadRequest request = new JetpadRequest();
        request.Url = string.Format("{0}/Notifications", _webserviceBaseUrl);
		
		if (Platform.GetInstance().platform == Platform.PLATFORM.ANDROID) {
        	id = _openfeintUserId;
		} else {
			id = _userId;
		}			
        AuthenticateRequest(request, id, _currentSecret);
        
        request.RequestFinishedCallback += HandleRefreshNotificationsFinished;
        request.RequestFailedCallback += HttpRequestDidFail;
        
        QueueRequest(request);
    }
    
	/// <summary>
	/// On Android, friends are fetched through OpenFeint and Update polls until the fetch is done;
	/// in the editor nothing is fetched and the Friends getter supplies test data. On other
	/// platforms a signed web request is queued with the username.
	/// </summary>
	public override void RefreshFriendsList()
	{
        OpenFeintFacade ofInstance = OpenFeintFacade.GetInstance();
		if(Platform.GetInstance().platform == Platform.PLATFORM.ANDROID)
		{
			if(!_isEditor)
			{
				ofInstance.StartFetchFriends();
				_isFetchingFriendsListForAndroid = true;
			}
		} else{
	        JetpadRequest request = new JetpadRequest();
	        request.Url = string.Format("{0}/Friends", _webserviceBaseUrl);
	        AuthenticateRequest(request, _userId, _currentSecret);
	        
	        request.RequestFinishedCallback += HandleRefreshFriendsFinished;
	        request.RequestFailedCallback += HttpRequestDidFail;
	        
	        QueueRequest(request);
		}
	}
	
    // completion handlers
    void HandleSetGameFinished(JetpadRequest request, object results) {
        // Games are cleared and the message flag is reset before any check, so even a reply
        // without user_info empties the games list and allows the summary notifications to show
        // again.
        _multiplayerGames.Clear();
        _alreadyShowedThoseMessages = false;
        if (request == null)
        {
            Debug.Log("JetpadSession.HandleSetGameFinished() request was null");
            return;
        }
        
        Hashtable dictionary = results as Hashtable;
        if (results == null)
        {
            Debug.Log("JetpadSession.HandleSetGameFinished() results were null");
            return;
        }
        
        // The Hashtable indexer returns null for a missing key, so a reply without user_info stops
        // here, leaving the session unconnected.
        Hashtable user_info = dictionary["user_info"] as Hashtable;
        if (user_info == null)
        {
            Debug.Log("JetpadSession.HandleSetGameFinished() results user_info was missing");
            return;
        }
        
        // acquire & store secret for subsequent API calls
        _currentSecret = user_info["secret"] as string;
        _lastHeartbeat = DateTime.Now;
        _isConnected = true;
        // Because only one request runs at a time, these three follow-ups run in order: games,
        // then notifications, then friends.
        RefreshMultiplayerGameList();
        RefreshNotifications();
        RefreshFriendsList();

        if(UserDidLogin != null)
            UserDidLogin(this,null);
    }
    
    /// <summary>
    /// Decodes each game's metadata JSON string in place, then counts games where the user's slot
    /// is the one whose turn it is; whos_turn 0 matches player one and 1 matches player two. For
    /// example, player_one_uid "Bob", _userId "bob", whos_turn 0 and state "active" add one to the
    /// awaiting count. A game with state "pending" counts as an invite instead.
    /// </summary>
    void HandleRefreshMultiplayerGameListFinished(JetpadRequest request, object results) {
        IsRefreshingMultiplayerGameList = false;
        ArrayList games = results as ArrayList;
        if (games == null) {
            return;
        }
        
        ArrayList hashedGames = new ArrayList();
        foreach (Hashtable game in games) {
            if(Constants.DEBUG_SPAM) {
                Debug.Log(string.Format("JetpadSession.HandleRefreshMultiplayerGameListFinished() found game {0}, p1 {1}, p2 {2}", game["name"], game["player_one_uid"], game["player_two_uid"]));
            }
            
            string metadataString = (string)game["metadata"];
            object metadataObject = JSON.JsonDecode(metadataString);
            
            game["metadata"] = metadataObject;
            hashedGames.Add(game);
        }
        
        // Count games for pending/action
        int numGamesAwaitingAction = 0;
        int numPendingGames = 0;
        foreach (Hashtable game in hashedGames) {
        
            string playerOne = ((string)game["player_one_uid"]).ToLower();
            string playerTwo = ((string)game["player_two_uid"]).ToLower();
            Double whosTurn = (Double)game["whos_turn"];
            
            string state = (string)game["state"];
            if (state.Equals("pending")) {
				//android openfeint id is different from username
                if(((playerOne == _openfeintUserId || playerOne == _userId) && whosTurn == 0) ||
                    ((playerTwo == _openfeintUserId || playerTwo == _userId) && whosTurn == 1)) {
                    numPendingGames++;
                }
            } else {
				//android openfeint id is different from username
                if(((playerOne == _userId || playerOne == _openfeintUserId) && whosTurn == 0) ||
                    ((playerTwo == _userId || playerTwo == _openfeintUserId) && whosTurn == 1)) {
                    numGamesAwaitingAction++;
                }
            }
        }
        
        // Notifications for pending/action
        bool didQueueNotification = false;
        // Each summary message appears once per SetGame; the flag is reset only in
        // HandleSetGameFinished.
        if (numPendingGames > 0 && !_alreadyShowedThoseMessages) {
			string invitesMessage = string.Format("You have {0} pending game invites.",numPendingGames);
            QueueNotification(invitesMessage);
            didQueueNotification = true;
        }
        
        if (numGamesAwaitingAction > 0 && !_alreadyShowedThoseMessages) {
			string awaitingActionMessage =  string.Format("There are {0} game(s) awaiting your turn.", numGamesAwaitingAction);
            QueueNotification(awaitingActionMessage);
            didQueueNotification = true;
        }
        if (didQueueNotification) {
            _alreadyShowedThoseMessages = true;
        }
        
        // Listeners get the total of invites plus games awaiting a turn, and the decoded games.
        int numGamesNeedingAction = numPendingGames + numGamesAwaitingAction;
		Hashtable data = new Hashtable();
		data.Add("pendingCount", numGamesNeedingAction);
		data.Add("games", hashedGames);
        if (MultiplayerGameListUpdated != null) {
            MultiplayerGameListUpdated(this, data);
        }
        
		if(hashedGames != null)
		{
	        _multiplayerGames = hashedGames;
		}
    }
    
    /// <summary>
    /// Heartbeat flags may arrive as a number, where 1 means true, or as a bool. A missing key
    /// makes GetType throw on null; the exception is caught and logged and the flag stays false.
    /// </summary>
    void HandleHeartbeatFinished(JetpadRequest request, object results) {
        Hashtable dictionary = results as Hashtable;
        if (results == null) {
            return;
        }
        
        Hashtable user_info = dictionary["user_info"] as Hashtable;
        if (user_info == null) {
            return;
        }
        
        bool hasGameListUpdate = false;
        try {
            object hasGameListUpdateObject = user_info["hasGameListUpdate"];
            if (hasGameListUpdateObject.GetType() == typeof(double)) {
                double hasGameListUpdateDouble = (double)hasGameListUpdateObject;
                hasGameListUpdate = hasGameListUpdateDouble == 1;
            } else if (hasGameListUpdateObject.GetType() == typeof(bool)) {
                hasGameListUpdate = (bool)hasGameListUpdateObject;
            }
        } catch (Exception e) {
            Debug.Log(string.Format("Exception reading gamelist update: {0}", e.ToString()));
        }
        if (hasGameListUpdate) {
            RefreshMultiplayerGameList();
        }
        
        
        bool hasNewNotifications = false;
        try {
            object notificationObject = user_info["hasNewNotifications"];
            if (notificationObject.GetType() == typeof(double)) {
                double notificationDouble = (double)notificationObject;
                hasNewNotifications = notificationDouble == 1;
            } else if (notificationObject.GetType() == typeof(bool)) {
                hasNewNotifications = (bool)notificationObject;
            }
        } catch (Exception e) {
            Debug.Log(string.Format("Exception reading hasNotifications update: {0}", e.ToString()));
        }
        if (hasNewNotifications) {
            RefreshNotifications();
        }
    }

    /// <summary>
    /// The reply content is ignored: this hides the spinner, raises the event and queues a list
    /// refresh.
    /// </summary>
    public override void HandleCreateGameFinished(JetpadRequest request, object results) {
		if(Constants.DEBUG_SPAM)
		{
			Debug.Log("@@@@@ HanldeCreateGameFinished @@@@@ ");
		}
        FrontEnd.ShowSpinner(false);
        if (MultiplayerGameWasCreated != null) {
            MultiplayerGameWasCreated(this, null);
        }
        RefreshMultiplayerGameList();
    }

    public override void HandleGetMultiplayerGameTurnFinished(JetpadRequest request, object results) {
		if(Constants.DEBUG_SPAM)
		{
        	Debug.Log("@@@@@@ HandleGetMultiplayerGameTurnFinished @@@@@ ");
		}
        Hashtable dictionary = results as Hashtable;
        if (dictionary == null) {
            return;
        }
        
        // save game state data to local storage
		double turnIDNumber = (double)dictionary["game"];
        string prefKey = string.Format("mp_{0}", turnIDNumber);
        string gameData = (string)dictionary["state"];
		if(Constants.DEBUG_SPAM)
		{
        	Debug.Log("@@@@@@ HandleGetMultiplayerGameTurnFinished 2 @@@@@ ");
		}
        PlayerPrefs.SetString(prefKey, gameData);
		// and keep track of the initial download
		PlayerPrefs.SetString(prefKey+"_ip", gameData);
		if(Constants.DEBUG_SPAM)
		{
        	Debug.Log("@@@@@@ Turn downloaded @@@@@ ");
		}
        if (MultiplayerTurnDownloaded != null) {
            MultiplayerTurnDownloaded(this, null);
        }
    }
	
    /// <summary>
    /// The reply content is ignored; only the games list is refreshed.
    /// </summary>
    public override void HandleSubmitMultiplayerGameTurnFinished(JetpadRequest request, object results) {
        if(Constants.DEBUG_SPAM) {
          Debug.Log("JetpadSession.HandleSubmitMultiplayerGameTurnFinished() submitted turn");
        }
        RefreshMultiplayerGameList();
    }
    
	/// <summary>
	/// Only the games list is refreshed.
	/// </summary>
	public override void HandleSubmitGameOverFinished(JetpadRequest request, object results) {
        RefreshMultiplayerGameList();
    }
	
    /// <summary>
    /// Only the games list is refreshed.
    /// </summary>
    public override void HandleMarkGameAsReadFinished(JetpadRequest request, object results) {
        RefreshMultiplayerGameList();
    }
    
    /// <summary>
    /// Queues each entry's "message" string for display in arrival order.
    /// </summary>
    public override void HandleRefreshNotificationsFinished(JetpadRequest request, object results)
	{
        ArrayList notifications = results as ArrayList;
        if (notifications == null) {
            return;
        }
        
        foreach (Hashtable notification in notifications) {
            QueueNotification((string)notification["message"]);
        }
	}
	
    /// <summary>
    /// Only a List&lt;Friend&gt; replaces the stored list; any other result leaves the current
    /// friends unchanged.
    /// </summary>
    public override void HandleRefreshFriendsFinished(JetpadRequest request, object results)
	{
		List<Friend> friends = results as List<Friend>;
        if (friends == null) {
            return;
        }
		
		if(friends != null)
		{
			_friendsList = friends;
		}
	}
	
    /// <summary>
    /// Logs the failure. Game-list requests are recognised by their URL suffix so the refreshing
    /// flag does not stay set.
    /// </summary>
    public override void HttpRequestDidFail(JetpadRequest request, object data) {
        Debug.Log(string.Format("JetpadSession.HttpRequestDidFail()  http request failed for {0}", request.Url));
        Debug.Log(string.Format("err: {0}", data.ToString()));

        if(request.Url.EndsWith("MultiplayerGames")) {
            IsRefreshingMultiplayerGameList = false;
        }
    }
    #endregion
    
    /// <summary>
    /// Always asks the platform again rather than using the cache.
    /// </summary>
    public static bool HasNetworkConnection()
    {
        return HasNetworkConnection(true);
    }
    
    /// <summary>
    /// With forceCheck false and a cached value present, returns the cached value; otherwise it
    /// checks reachability, counting only LAN or carrier data as connected, and stores the result
    /// for later calls.
    /// </summary>
    new public static bool HasNetworkConnection(bool forceCheck) {
        bool hasNetwork = false;
        // cache this value, since we make android call this multiple times in one 'tick'
        if(forceCheck == false && _hasCachedNetworkResult == true) {
            hasNetwork = _cachedNetworkResult;
            Debug.Log("JetpadSession.HasNetworkConnection() " + (hasNetwork ? "" : "not ") + "connected (cached result)");
        } else {
            hasNetwork = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || 
                Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork;
            _cachedNetworkResult = hasNetwork;
            _hasCachedNetworkResult = true;
            
            Debug.Log("JetpadSession.HasNetworkConnection() " + (hasNetwork ? "" : "not ") + "connected");
        }
        return hasNetwork;
    }
    
    /// <summary>
    /// Stores the menu to notify when login completes. In the editor, login finishes at once with
    /// the dev player. Otherwise OpenFeint initialisation is started at most once, and Update
    /// finishes the login when OpenFeint reports a logged-in user.
    /// </summary>
    public override void BeginAndroidOpenFeintLogin(MainMenu loginOwner)
    {
        if(Constants.DEBUG_SPAM) 
        {
            Debug.Log(string.Format("JetpadSession.BeginAndroidOpenFeintLogin() start"));
        }

		_loginOwner = loginOwner;

		if(_isEditor)
		{
            if(Constants.DEBUG_SPAM) 
            {
                Debug.Log(string.Format("JetpadSession.BeginAndroidOpenFeintLogin() using editor logic"));
            }
			FinishAndroidOpenFeintLogin();
		}else{
			// init open feint on android 
       		OpenFeintFacade h = OpenFeintFacade.GetInstance();
			if(_isInOpenFeintInit)
			{
				return;
			}
			
			if(Constants.DEBUG_SPAM) 
			{
				Debug.Log(string.Format("JetpadSession.BeginAndroidOpenFeintLogin() init openfeint"));
        	}

			if(!h.isInitialized())
			{
				_isInOpenFeintInit = true;
				h.Init("Highborn", "YOUR_OPENFEINT_CLIENT_KEY", "YOUR_OPENFEINT_CLIENT_SECRET", "YOUR_OPENFEINT_GAME_ID");
			}
		}
    }
	
    /// <summary>
    /// Takes the name and id from OpenFeint, or the dev-player constants in the editor, and logs in
    /// with no names and the lite flag off. It then enables the per-frame user-change check and
    /// notifies the waiting menu once.
    /// </summary>
    public override void FinishAndroidOpenFeintLogin()
    {
		string username = string.Empty;
		string userid = string.Empty;
		if(_isEditor)
		{
            if(Constants.DEBUG_SPAM) 
            {
                Debug.Log(string.Format("JetpadSession.FinishAndroidOpenFeintLogin() using editor player {0}", Constants.DEVPLAYER.OF_USERNAME));
            }
			username = Constants.DEVPLAYER.OF_USERNAME;
			userid = Constants.DEVPLAYER.OF_USERID;
		}else{
        	_openFeintFacade = OpenFeintFacade.GetInstance();
			username = _openFeintFacade.GetCurrentUserName();
			userid = _openFeintFacade.GetUserId();
						
            if(Constants.DEBUG_SPAM) 
            {
                Debug.Log("JetpadSession.FinishAndroidOpenFeintLogin() OF username: " + username);
            }

            if(Constants.DEBUG_SPAM) 
            {
                Debug.Log("JetpadSession.FinishAndroidOpenFeintLogin() OF userID: " + userid);
            }
		}
        
        Login(username, null, null, false, userid);
		_finishedAndroidOFLogin = true;
		if(_loginOwner != null)
		{
			_loginOwner.FinishedOpenFeintAndroidLogin();
		}
		_loginOwner = null;
    }
	
	/// <summary>
	/// _openFeintFacade is set only by FinishAndroidOpenFeintLogin outside the editor;
	/// HasNewOpenFeintUserInfo reads it only after that has run.
	/// </summary>
	MainMenu _loginOwner = null;
	OpenFeintFacade _openFeintFacade = null;
	bool _finishedAndroidOFLogin = false;
    bool _isInOpenFeintInit = false;
    /// <summary>
    /// Case-insensitive comparison of both the name and the id. Stored "bob"/"123" against
    /// OpenFeint "Bob"/"123" counts as the same user; an id of "456" counts as a change and
    /// triggers a new login.
    /// </summary>
    private bool HasNewOpenFeintUserInfo(string username, string userid)
    {
        if(_isEditor || !_finishedAndroidOFLogin)
        {
          return false;  
        }
        string ofUsername = _openFeintFacade.GetCurrentUserName();
        string newOFUserid = _openFeintFacade.GetUserId();
        bool isNewOpenFeintID = !(username.ToLower() == ofUsername.ToLower() && userid.ToLower() == newOFUserid.ToLower());
        if(isNewOpenFeintID && Constants.DEBUG_SPAM)
        {
          Debug.Log(string.Format("JetpadSession.HasNewOpenFeintUserInfo() Different user info! Old {0}, {1} ... New {2}, {3}", username, userid, ofUsername, newOFUserid));  
        }
        return isNewOpenFeintID;
    }
    	
    /// <summary>
    /// The id must be an integer string; Convert.ToInt32 throws FormatException for anything else.
    /// </summary>
    public override void UnlockAchievement(string achievementID) 
    {
        OpenFeintFacade ofInstance = OpenFeintFacade.GetInstance();
        ofInstance.SubmitAchievement(Convert.ToInt32(achievementID));		
    }
}
