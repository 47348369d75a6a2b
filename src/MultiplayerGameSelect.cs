/*
 * Lists the current user's multiplayer games from the Jetpad session in a scrolling GUI, grouped
 * under up to five headings, and acts on taps to open, forfeit, cancel or acknowledge a game.
 * InitGamePicker registers for input and stores the callback that receives the chosen game's
 * Hashtable. Each OnGUI pass re-sorts the session's games into the group lists, draws them and
 * records each row's rect in _gameRects by game id. OnTap then maps a tap into scroll-content
 * coordinates and finds the row by that rect. The drag handlers shift _fileScrollPos, which
 * BeginScrollView reads on the next pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MultiplayerGameSelect : MonoBehaviour, IInputObject
{
    public InputManager _inputManager;
    public Rect backButtonRect;
    public Rect editButtonRect;
    public Rect scrollViewRect;
    public Vector2 buttonSize;
    public Vector2 chapterHeadingSize;
    public Rect levelImageRect;
    public Rect levelImageShadowRect;
    public Rect titleRect;
    public Rect descRect;
    public Rect deleteButtonRect;
    public Texture2D itemBackgroundTexture;
    public Texture2D chapterHeadingTexture;
    public Texture2D deleteGameTexture;
    public Texture2D editButtonOffTexture;
    public Texture2D editButtonOnTexture;
    /// <summary>
    /// Toggled by the edit button and reset in OnDisable; while on, a delete icon is drawn per row
    /// and tapping a row changes the game's state instead of opening it.
    /// </summary>
    private bool _inEditMode;
    /// <summary>
    /// The five group lists below are filled by SetupGameLists and drawn in this order under their
    /// headings.
    /// </summary>
    private ArrayList _gamesChallengeReceived;
    private ArrayList _gamesChallengeSent;
    private ArrayList _gamesChallengeDeclined;
    private ArrayList _gamesYourTurn;
    private ArrayList _gamesOpponentsTurn;
    /// <summary>
    /// Count of non-empty groups, each of which adds one heading height to the scroll content.
    /// </summary>
    private int _numCategories;
    public delegate void GameSelectedCallback(Hashtable selectedGame);
    protected int _priority = 2000;

    Vector2 _fileScrollPos = Vector2.zero;
    /// <summary>
    /// Row rects keyed by the game id as a string, in scroll-content pixels; cleared on enable and
    /// refilled by DisplayGames.
    /// </summary>
    Dictionary<string, Rect> _gameRects = new Dictionary<string, Rect>();
    GameSelectedCallback _callback;
    public float _scrollAreaPadding = 20f;

    /// <summary>
    /// Set once a game is handed to the callback; OnGUI draws nothing until the next OnEnable
    /// clears it.
    /// </summary>
    bool _isLoadingGame = false;
    /// <summary>
    /// Drag state: _lastDragPos holds the previous touch point in GUI coordinates, so each
    /// UpdateDrag scrolls by the movement since the last one.
    /// </summary>
    bool _bDragging  = false;
    Vector2 _lastDragPos;

    int IInputObject.priority
    {
        get
        {
            return _priority;
        }
        set
        {
            _priority = value;
        }
    }

    void OnDisable()
    {
        _inputManager.UnregisterInputObject(this);
        // Turning edit mode off here means the menu always reopens in normal mode.
        _inEditMode = false;
    }

    void OnEnable()
    {
        _isLoadingGame = false;
        // Drops rects from the last time the menu was shown so a tap before the first draw cannot
        // match a stale row.
        _gameRects.Clear();
    }

    public void InitGamePicker(GameSelectedCallback callback)
    {
        _inputManager.RegisterInputObject(this);
        _callback = callback;
    }

    /// <summary>
    /// Rebuilds the five groups from scratch every GUI pass, reusing the lists after the first
    /// call.
    /// </summary>
    // Whether the game waits on this player, whose id or username (both lowercased) a player field
    // may hold. && binds tighter than ||: (player one is me and turn 0) or (player two is me and turn 1).
    static bool IsTurnOf(string userId, string username, string playerOne, string playerTwo, double whosTurn)
    {
        return (playerOne.Equals(userId) || playerOne.Equals(username)) && whosTurn == 0 ||
               (playerTwo.Equals(userId) || playerTwo.Equals(username)) && whosTurn == 1;
    }

    void SetupGameLists(ArrayList allGames)
    {
        // The lists are created on the first call and only cleared afterwards.
        if (_gamesChallengeReceived == null)
        {
            _gamesChallengeReceived = new ArrayList();
            _gamesChallengeSent = new ArrayList();
			_gamesChallengeDeclined = new ArrayList();
            _gamesYourTurn = new ArrayList();
			_gamesOpponentsTurn = new ArrayList();
        }
		else
		{
			_gamesChallengeReceived.Clear();
			_gamesChallengeSent.Clear();
			_gamesChallengeDeclined.Clear();
			_gamesYourTurn.Clear();
			_gamesOpponentsTurn.Clear();
		}
		
		// Lowercased like the player fields below, so the turn checks ignore case.
		string current_username = Platform.GetInstance().jetpadSession.CurrentUsername.ToLower();
		string current_user_id = Platform.GetInstance().jetpadSession.CurrentUserId.ToLower();
		
		foreach (Hashtable game in allGames)
		{
			string player_one_uid = ((string)game["player_one_uid"]).ToLower();
			string player_two_uid = ((string)game["player_two_uid"]).ToLower();
			// An unboxing cast, so the value must be stored as a double; a boxed int here would
			// throw InvalidCastException.
			double whos_turn = (double)game["whos_turn"];
			string state = (string)game["state"];
			
			// A pending game waiting on this user is a challenge they received; otherwise they
			// sent it. For example, player two is me with whos_turn 1, so it is received.
			if (state.Equals("pending"))
			{
				if (IsTurnOf(current_user_id, current_username, player_one_uid, player_two_uid, whos_turn))
				{
					_gamesChallengeReceived.Add(game);
				}
				else
				{
					_gamesChallengeSent.Add(game);
				}
			}
			else if (state.Equals("canceled"))
			{
				_gamesChallengeDeclined.Add(game);
			}
			else if (IsTurnOf(current_user_id, current_username, player_one_uid, player_two_uid, whos_turn))
			{
				_gamesYourTurn.Add(game);
			}
			else
			{
				_gamesOpponentsTurn.Add(game);
			}
		}
		
		// For example, 2 received challenges and 3 games on my turn give 2 headings.
		_numCategories = 0;
		
		if (_gamesChallengeReceived.Count > 0)
		{
			_numCategories++;
		}
		
		if (_gamesChallengeSent.Count > 0)
		{
			_numCategories++;
		}
		
		if (_gamesChallengeDeclined.Count > 0)
		{
			_numCategories++;
		}
		
		if (_gamesYourTurn.Count > 0)
		{
			_numCategories++;
		}
		
		if (_gamesOpponentsTurn.Count > 0)
		{
			_numCategories++;
		}
    }

    ArrayList _gameList
    {
        get
        {
            // Reads the session's list on every access, so drawing and tapping both see its
            // current contents.
            ArrayList games = Platform.GetInstance().jetpadSession.MultiplayerGames;
            return games;
        }
    }

    void OnGUI()
    {
        if (_isLoadingGame)
        {
            return;
        }

        ArrayList gameList = _gameList;
        // The spinner follows the session's refresh flag on every pass.
        FrontEnd.ShowSpinner(Platform.GetInstance().jetpadSession.IsRefreshingMultiplayerGameList);

        // Parsed as (no games and not refreshing) or message box showing, so the label replaces
        // the whole list whenever a message box is up.
        if (gameList.Count == 0 && !Platform.GetInstance().jetpadSession.IsRefreshingMultiplayerGameList || FrontEnd.messageBoxShowing)
        {
            Rect noGamesPos = Platform.GetInstance().RelativeScreenRect(new Rect(0f, 56f, Platform.GetInstance().screenWidth, 64f));
            GUI.Label(noGamesPos, "No games found!", FontManager.headingStyleFE);
        }
        else
        {
			SetupGameLists(gameList);
			
            GUI.skin = FontManager.platformSkin;
            GUI.DrawTexture(Platform.GetInstance().RelativeScreenRect(editButtonRect), _inEditMode ? editButtonOnTexture : editButtonOffTexture);
            // Content height in design units: 6 rows of 80 plus 2 headings of 40 plus 20 padding
            // gives 580, then scaled through RelativeScreenRect like the other rects.
            Rect tvFrame = new Rect(0f, 0f, scrollViewRect.width, gameList.Count * buttonSize.y + _numCategories * chapterHeadingSize.y + _scrollAreaPadding);
            tvFrame = Platform.GetInstance().RelativeScreenRect(tvFrame);
            Rect scrollRect = Platform.GetInstance().RelativeScreenRect(scrollViewRect);
            // Widens the view by the scrollbar's width and left margin so the bar sits beside the
            // rows rather than over them.
            scrollRect.width += GUI.skin.verticalScrollbar.margin.left + GUI.skin.verticalScrollbar.fixedWidth;
            _fileScrollPos = GUI.BeginScrollView(scrollRect, _fileScrollPos, tvFrame);
			
			// Starts at half the padding, converted to screen pixels by Screen.height over the
			// design height. For example, 20 × 1536 / (2 × 768) = 20. Each call returns the y
			// below its last row, which is where the next group starts.
			float yPos = DisplayGames(_gamesChallengeReceived, "Challenges Received", _scrollAreaPadding * Screen.height / (2f * Platform.GetInstance().screenHeight));
			yPos = DisplayGames(_gamesChallengeSent, "Issued Challenges", yPos);
			yPos = DisplayGames(_gamesChallengeDeclined, "Declined", yPos);
			yPos = DisplayGames(_gamesYourTurn, "Your Turn", yPos);
			DisplayGames(_gamesOpponentsTurn, "Opponent's Turn", yPos);
			
            GUI.EndScrollView();
        }
    }
	
	float DisplayGames(ArrayList gamesList, String heading, float yStart)
	{
		// An empty group draws no heading and adds no height, matching how _numCategories was
		// counted.
		if (gamesList.Count == 0)
		{
			return yStart;
		}
		
        Rect chapterHeadingPos = new Rect(0f, yStart, scrollViewRect.width, chapterHeadingSize.y);
       
		string scaleSubFolderMenu = Platform.GetInstance().qualitySubfolder + "/User Interface/Level Icons/";
        
		Rect rect = Platform.GetInstance().RelativeScreenRect(chapterHeadingPos);
		// yStart is already in screen pixels, so only x, width and height are taken from the
		// scaled rect.
		rect.y = yStart;
		GUI.BeginGroup(rect);
		GUI.DrawTexture(new Rect(0f,0f, rect.width, rect.height), chapterHeadingTexture, ScaleMode.StretchToFill);
		GUI.Label(new Rect(0f, 2f, rect.width, rect.height), heading, FontManager.headingStyleFE);
		GUI.EndGroup();
		// Moves past the heading, converting its design height to screen pixels.
		rect.y += chapterHeadingSize.y * Screen.height / Platform.GetInstance().screenHeight;
		
        rect.height = buttonSize.y * Screen.height / Platform.GetInstance().screenHeight;
		
		
        for (int i = 0; i < gamesList.Count; i++)
        {
            Hashtable game = gamesList[i] as Hashtable;
			
			// Stored with x at 0 because OnTap compares only the y span.
			_gameRects[Convert.ToString(game["id"])] = new Rect(0f, rect.y, rect.width, rect.height);
			
            if (game != null)
            {
                Hashtable metadata = game["metadata"] as Hashtable;

                GUI.BeginGroup(rect);
                GUI.DrawTexture(new Rect(0f, 0f, rect.width, rect.height), itemBackgroundTexture);
                // Positions inside the group are relative to the row's top-left corner.
                GUI.Label(Platform.GetInstance().RelativeScreenRect(titleRect), game["name"] as string, FontManager.textStyleFE);

                if (metadata != null)
                {
					string player1Name = (string)metadata["player1-name"];
					string player2Name = (string)metadata["player2-name"];

					// The else-if means at most one of the two names is tagged.
					if (player1Name.ToLower() == Platform.GetInstance().jetpadSession.CurrentUsername.ToLower())
					{
						player1Name += " (you)";
					}
					else if (player2Name.ToLower() == Platform.GetInstance().jetpadSession.CurrentUsername.ToLower())
					{
						player2Name += " (you)";
					}
					
					string versusStr = String.Format("{0} vs {1}", player1Name, player2Name);
                    GUI.Label(Platform.GetInstance().RelativeScreenRect(descRect), versusStr, FontManager.textStyleFE);
                    string mapFileName = (string)metadata["map-name"];

                    foreach (LevelManager.LevelInfo level in LevelManager.GetInstance().levelList)
                    {
                        if (level.filename.Equals(mapFileName))
                        {
                            if(level.thumbnailImage != null)
                            {
                                string levelIconShadowPath = scaleSubFolderMenu +(level.isSmallMap ? "Front_End_Mission_Small_Shadow.png" : "Front_End_Game_Picture_Drop_Shadow.png;");
                                // The extension is stripped because Resources.Load takes paths
                                // without one.
                                levelIconShadowPath = levelIconShadowPath.Substring(0, levelIconShadowPath.LastIndexOf("."));
                                GUI.DrawTexture(Platform.GetInstance().RelativeScreenRect(levelImageShadowRect), Resources.Load(levelIconShadowPath, typeof(Texture2D)) as Texture2D);
                                
                                // First we load up and display the level preview image
                                string previewImagePath = scaleSubFolderMenu + level.thumbnailImage;
                                previewImagePath = previewImagePath.Substring(0, previewImagePath.LastIndexOf("."));

                                GUI.DrawTexture(Platform.GetInstance().RelativeScreenRect(levelImageRect), Resources.Load(previewImagePath, typeof(Texture2D)) as Texture2D);
                            }
                            // Stops at the first level whose filename matches; a match without a
                            // thumbnail draws no image.
                            break;
                        }
                    }
                }

                if (_inEditMode)
                {
                    GUI.DrawTexture(Platform.GetInstance().RelativeScreenRect(deleteButtonRect), deleteGameTexture);
                }

                // The row's top y in screen pixels is written into the game entry itself.
                game["yPos"] = rect.y;
                rect.y += buttonSize.y* Screen.height / Platform.GetInstance().screenHeight;
                GUI.EndGroup();
            }
        }
		// This value is the start y for the next group.
		return rect.y;
	}

    public bool OnTap(int numTaps, Vector2 pos)
    {
        // The same session list that OnGUI drew, so its entries are the ones that have recorded
        // rects.
        ArrayList games = Platform.GetInstance().jetpadSession.MultiplayerGames;

        Vector2 tapPt = pos;
        tapPt.y = Screen.height - tapPt.y;

        if (Platform.GetInstance().RelativeScreenRect(backButtonRect).Contains(tapPt))
        {
            AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
            FrontEnd.ShowSpinner(false);

            gameObject.SetActiveRecursively(false);
        }
        else if (Platform.GetInstance().RelativeScreenRect(editButtonRect).Contains(tapPt))
        {
            _inEditMode = !_inEditMode;

            AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
        }
        else
        {
            Rect fileBrowserPos = Platform.GetInstance().RelativeScreenRect(scrollViewRect);
            Vector2 finalPos = tapPt;
            // Converts the tap to scroll-content coordinates. For example, a tap at y 400 over a
            // view at y 100 scrolled by 250 lands at 550.
            finalPos.x -= fileBrowserPos.x;
            finalPos.y -= fileBrowserPos.y;
            finalPos.y += _fileScrollPos.y;
            Hashtable selectedClickedGame = null;
            Rect buttonPos = new Rect(0f, 0f, buttonSize.x, buttonSize.y);

            // Games without a recorded rect are skipped. The first row whose y span holds the
            // point wins; x is checked only by the view test below.
            for (int i = 0; i < games.Count; i++)
            {
                Hashtable game = games[i] as Hashtable;

                if (!_gameRects.ContainsKey(Convert.ToString(game["id"])))
                {
                    continue;
                }
                Rect gameRect = _gameRects[Convert.ToString(game["id"])];

                if (gameRect.yMin <= finalPos.y && gameRect.yMax >= finalPos.y)
                {
                    selectedClickedGame = game;
                    break;
                }
            }

            // The tap must also fall inside the view, so a point above or below it cannot select a
            // hidden row.
            if (selectedClickedGame != null && fileBrowserPos.Contains(tapPt))
            {
                AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");

                string current_user_id = Platform.GetInstance().jetpadSession.CurrentUserId.ToLower();
                string current_username = Platform.GetInstance().jetpadSession.CurrentUsername.ToLower();
                string player_one_uid = ((string)selectedClickedGame["player_one_uid"]).ToLower();
                string player_two_uid = ((string)selectedClickedGame["player_two_uid"]).ToLower();
                double whos_turn = (double)selectedClickedGame["whos_turn"];
                string state = (string)selectedClickedGame["state"];
                // Ids are unboxed as doubles, then truncated to int for the session calls.
                double game_id = (double)selectedClickedGame["id"];
				
				// In edit mode, in-progress games are forfeited and pending challenges are
				// canceled, each with a message. Any other state is only marked as read.
				if (_inEditMode)
				{
					bool isGameInProgress = false;
					bool isChallengePending = false;
					string message = string.Empty;
					
					if (state.Equals("in-progress"))
					{
						isGameInProgress = true;
						message = "Game forfeited.";
					}
					else if (state.Equals("pending"))
					{
						isChallengePending = true;
						message = "Challenge canceled.";
					}
					
					if (isGameInProgress)
					{
	                	Platform.GetInstance().jetpadSession.SubmitGameOver((int)game_id, true, false);
						FrontEnd.ShowMessageBox(message, null);
					}
					else if (isChallengePending)
					{
						Platform.GetInstance().jetpadSession.SubmitGameOver((int)game_id, false, true);
						FrontEnd.ShowMessageBox(message, null);
					}
					else
					{
						Platform.GetInstance().jetpadSession.MarkGameAsRead((int)game_id);
					}
				}
				else if (state.Equals("forfeit"))
				{
					FrontEnd.ShowMessageBox("Your opponent has forfeited. You win!", null);
					Platform.GetInstance().jetpadSession.MarkGameAsRead((int)game_id);
				}
				else if (state.Equals("canceled"))
				{
					FrontEnd.ShowMessageBox("Your challenge has been declined.", null);
					Platform.GetInstance().jetpadSession.MarkGameAsRead((int)game_id);
				}
				else if (IsTurnOf(current_user_id, current_username, player_one_uid, player_two_uid, whos_turn))
                {
                   Console.WriteLine("Multiplayer turn GO!!!");

                   // Set before the callback runs so that OnGUI stops drawing at once; the menu is
                   // then hidden.
                   _isLoadingGame = true;
                   FrontEnd.ShowSpinner(false);
                   _callback(selectedClickedGame);
                   AudioMgr.GetInstance().PlayClip("BUTTON_PRESS");
                   gameObject.SetActiveRecursively(false);
                }
                else
                {
                    // Reached for the remaining states when the turn belongs to the opponent.
                    FrontEnd.ShowMessageBox("It is not your turn.", null);
                }
            }
        }
        return true;
    }

    public bool UpdateDrag(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
    {
        // Dragging scrolls only on platforms where padScrollViews is set; otherwise the drag is
        // consumed without effect.
        if (_bDragging && Platform.GetInstance().padScrollViews)
        {
            Vector2 posInScreenCS = touchPositions[touchIndices[0]];
            posInScreenCS.y = (Screen.height - posInScreenCS.y);
           
            // Last minus current: a finger moving up from y 300 to 280 adds 20 to the scroll
            // offset, so the content follows the finger.
            float yDelta = _lastDragPos.y - posInScreenCS.y;

            Vector2 pos = _fileScrollPos;
            pos.y += yDelta;
            _fileScrollPos = pos;

            _lastDragPos = posInScreenCS;
        }
        return true;
    }
    public bool OnDragBegan(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
    {
        // Only the first listed touch is tracked; its y is flipped to match UpdateDrag's
        // coordinates.
        Vector2 posInScreenCS = touchPositions[touchIndices[0]];
        posInScreenCS.y = (Screen.height - posInScreenCS.y); 

        _bDragging = true;
        _lastDragPos = posInScreenCS;
        return true;
    }
    public bool OnDragEnded(int numTouches, int[] touchIndices, Vector2[] touchPositions, Vector2[] touchDeltas)
    {
        // Ending or canceling a drag leaves the scroll offset where it stopped.
        _bDragging = false;
        return true;
    }
    public bool OnDragCanceled()
    {
        _bDragging = false;
        return true;
    }
}
