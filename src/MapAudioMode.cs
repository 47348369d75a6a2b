/*
 * Turns named sound IDs and map game events into requests to the AudioMgr singleton, and manages
 * two kinds of long sound: one ambient background and a queue of "compressed" stings that
 * interrupt it. While the mode is active, its event handlers are subscribed through EventManager,
 * and most of them either play a one-shot directly or pass a file to EnqueueCompressedSFX.
 * Compressed clips play one at a time from the head of _queuedCompressedSFX. OnClipFinished then
 * starts the next one or, once the queue is empty, restarts the background named in
 * _currentBackground. ShouldPlayFile and OnClipFinished cast their data argument to CLIP_TYPES,
 * the enum this class passes as the last PlayFile argument, and branch on it.
 */
using UnityEngine;
using System.Collections;
using System;

public class MapAudioMode : AudioMode 
{
	/// <summary>
	/// Tag passed with every PlayFile call from this class: COMPRESSED routes a clip through the
	/// interrupting queue, AMBIENT_BACKGROUND is used only for the background, and MISC and UI are
	/// treated alike by this class's callbacks; UIAudioPackage passes 0, which is MISC's value.
	/// </summary>
	public enum CLIP_TYPES
	{
		MISC,
		COMPRESSED,
		AMBIENT_BACKGROUND,
		UI
	}
	
	//files
	// player cut outs
	public string cutoutInFile;
	public string cutoutOutFile;
	public string cutoutAppearFile;
	public string cutoutDismissedFile;
	
	//confirmations
	public string confirmationAppearFile;
	public string confirmationDismissFile;
	
	// dis' tabs
	public string disEnterFile;
	public string disExitFile;
	public string disTabSelectFile;
	
	public string nextHeroFile;
	public string optionsClickFile;
	public string ambientBackgroundFile;
	public string combatAmbientBackgroundFile;
	
	public string gainNewSpellFile;
	public string loseSpellFile;
	public string spellRefreshFile;
	
	public string boatBoardFile;
	public string boatSailFile;
	public string boatExitFile;

	// walking sounds
	public string[] mapMovementPlainsFile;
	public string[] mapMovementForestFile;
	public string[] mapMovementSwampFile;
	public string[] mapMovementRoughFile;
	
	// castle sounds
	public string gateOpenFile;
	
	// turns
	public string playerTurnStartFile;
	public string playerEndTurnFile;
	
	public string chapterMusicFile;
	
	public string initiateCombatFile;
	public string combatVictoryFile;
	public string combatLossFile;
	public string gameVictoryFile;
	public string gameLostFile;
	public string decaysTurnFile;
	
	public string forestEnterFile;
	
	public string poiCapturedFile;
	public string poiLostFile;
	
	public string specialSpawnedFile;
	public string exploreRuinRewardFile;
	
	public string monkHealFile;
	
	public string cellSelectedFile;
	public string numberThrowFile;
	
	public string buttonPressFile;
	public string buttonMoveFile;
	public string buttonCaptureFile;
	public string buttonHoldActionFile;
	
	/// <summary>
	/// The only file field with a default value; a value set on the component replaces it.
	/// </summary>
	public string teleportFile = "minion_tesla_weapon_01.wav";
	
	/// <summary>
	/// Fallback pools used by PlayHurtSound and PlayDeathSound; an empty pool makes that request
	/// silent.
	/// </summary>
	public string[] defaultHurtFile;
	public string[] defaultDeathFile;
	
	/// <summary>
	/// Keeps the event delegates from being added twice or removed when they were never added.
	/// </summary>
	private bool _registered = false;
	/// <summary>
	/// FIFO of compressed clip names; the head is the clip that is playing, and it stays queued
	/// until OnClipFinished dequeues it.
	/// </summary>
	private Queue _queuedCompressedSFX = new Queue();
	/// <summary>
	/// Null means no background; OnClipFinished and OnAllClipsFinished restart whatever name is
	/// stored here.
	/// </summary>
	private string _currentBackground = null;
	
	/// <summary>
	/// Ranking for compressed clips: a later position outranks an earlier one, and IndexOf gives -1
	/// for any file not listed.
	/// </summary>
	private ArrayList _priorities = new ArrayList();
	
	// mainly for game lost + victory
	private void Awake()
	{
		// The names are copied at Awake, so a change to these fields after that point does not
		// reach the ranking; gainNewSpellFile (index 5) ends up highest and chapterMusicFile
		// (index 0) lowest.
		_priorities.Add(chapterMusicFile);
		_priorities.Add(specialSpawnedFile);
		_priorities.Add(exploreRuinRewardFile);
		_priorities.Add(gameVictoryFile);
		_priorities.Add(combatVictoryFile);
		_priorities.Add(gainNewSpellFile);
	}
	
	/// <summary>
	/// IDs that contain "HURT" anywhere, checked first so they win over "DEATH", or that contain
	/// "DEATH", get a random fallback sound. Every other ID must match a case exactly, and unknown
	/// IDs only log a warning. None of these requests goes through the compressed queue.
	/// </summary>
	public override void PlayClip(string clip)
	{
		// if they're hurt or dead, play hort sound
		if (clip.IndexOf("HURT") != -1)
		{
			// Invoke finds the method by its name, so renaming PlayHurtSound silently breaks this;
			// the random delay of 0 to 0.25 s makes several hurt requests arriving together start
			// at different times.
			Invoke("PlayHurtSound", UnityEngine.Random.Range(0.0f, 0.25f));
		}
		// death sound
		else if (clip.IndexOf("DEATH") != -1)
		{
			Invoke("PlayDeathSound", UnityEngine.Random.Range(0.0f, 0.25f));
		}
		else
		{
			switch(clip)
			{
				// CONFIRM
				case "CONFIRMATION_DISMISS":
				AudioMgr.GetInstance().PlayFile(confirmationDismissFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
				break;
				
				case "CONFIRMATION_DISPLAY":
				AudioMgr.GetInstance().PlayFile(confirmationAppearFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
				break;
				
				// DIS
				case "DIS_APPEAR":
				AudioMgr.GetInstance().PlayFile(disEnterFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
				break;
				
				case "DIS_DISAPPEAR":
				AudioMgr.GetInstance().PlayFile(disExitFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
				break;
				
				case "DIS_TAB_SELECT":
				AudioMgr.GetInstance().PlayFile(disTabSelectFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
				break;
				
				// MENUS
				case "PAUSE_MENU_SHOWN":
				AudioMgr.GetInstance().PlayFile(optionsClickFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
				break;
				
				// CUT_OUTS
				case "CUTOUT":
				AudioMgr.GetInstance().PlayFile(cutoutAppearFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
				break;
				
				case "CUTOUT_SLIDE_OUT":
				AudioMgr.GetInstance().PlayFile(cutoutOutFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
				break;
				
				case "CUTOUT_SLIDE_IN":
				AudioMgr.GetInstance().PlayFile(cutoutInFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
				break;
				
				case "CUTOUT_DISMISS":
				AudioMgr.GetInstance().PlayFile(cutoutDismissedFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
				break;
				
				case "NEXT_HERO":
				AudioMgr.GetInstance().PlayFile(nextHeroFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
				break;
				
				case "CELL_SELECT":
				AudioMgr.GetInstance().PlayFile(cellSelectedFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.UI);
				break;
				
				case "NUMBER_THROW":
				AudioMgr.GetInstance().PlayFile(numberThrowFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.UI);
				break;
				
				case "BUTTON_MOVE":
				AudioMgr.GetInstance().PlayFile(buttonMoveFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.UI);
				break;
				
				case "BUTTON_CAPTURE":
				AudioMgr.GetInstance().PlayFile(buttonCaptureFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.UI);
				break;
				
				case "BUTTON_HOLD_ACTION":
				AudioMgr.GetInstance().PlayFile(buttonHoldActionFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.UI);
				break;
				
				case "BUTTON_PRESS":
				AudioMgr.GetInstance().PlayFile(buttonPressFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.UI);
				break;
				
				
				case "TELEPORT":
				AudioMgr.GetInstance().PlayFile(teleportFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
				break;
				
				default:
				Debug.LogWarning("No sound found matching ID: " + clip);
				break;
			}
		}
	}
	
	/// <summary>
	/// The integer Range excludes its maximum, so with 3 files the index is 0, 1 or 2; pitch varies
	/// between 0.9 and 1.1.
	/// </summary>
	private void PlayHurtSound()
	{
		if (defaultHurtFile.Length == 0)
			return;
		
		AudioMgr.GetInstance().PlayFile(defaultHurtFile[UnityEngine.Random.Range(0, defaultHurtFile.Length)], UnityEngine.Random.Range(0.9f, 1.1f), false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
	}
	
	private void PlayDeathSound()
	{
		if (defaultDeathFile.Length == 0)
			return;
			
		AudioMgr.GetInstance().PlayFile(defaultDeathFile[UnityEngine.Random.Range(0, defaultDeathFile.Length)], UnityEngine.Random.Range(0.9f, 1.1f), false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
	}
	
	/// <summary>
	/// Starting the map background also empties the compressed queue; events are subscribed only if
	/// they are not already.
	/// </summary>
	public override void OnActivated()
	{
		PlayAmbientSound(ambientBackgroundFile);
		
		if(!_registered)
		{
			RegisterForEvents();
		}
		
	}
	
	/// <summary>
	/// Stops the background sound but keeps its name in _currentBackground, so the next
	/// PlayAmbientSound stops it again before replacing it.
	/// </summary>
	public override void OnDeactivated()
	{
		AudioMgr.GetInstance().StopClip(_currentBackground);
		
		if(_registered)
		{
			UnregisterForEvents();
		}
	}
	
	/// <summary>
	/// Only COMPRESSED requests are diverted: they go to EnqueueCompressedSFX and false is
	/// returned. data must be a boxed CLIP_TYPES or its int value; anything else makes the cast
	/// throw.
	/// </summary>
	public override bool ShouldPlayFile(string clip, AudioMgr.CLIP_TYPES type, object data)
	{
		CLIP_TYPES cType = (CLIP_TYPES)data;
		if(cType == CLIP_TYPES.COMPRESSED)
		{
			EnqueueCompressedSFX(clip);
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// Example: the queue holds [A, B] and A ends, leaving [B]; B is played but stays queued. When
	/// B ends the queue is empty and the background comes back. Finishes of other clip types, or
	/// finishes with an empty queue, are ignored.
	/// </summary>
	public override void OnClipFinished(string clip, AudioMgr.CLIP_TYPES type, object data)
	{
		CLIP_TYPES cType = (CLIP_TYPES)data;
		
		if(cType == CLIP_TYPES.COMPRESSED && _queuedCompressedSFX.Count > 0)
		{
			_queuedCompressedSFX.Dequeue();
			
			if(_queuedCompressedSFX.Count > 0)
			{
				string clipToPlay = (string)_queuedCompressedSFX.Peek();
				// no need to enqueue this one directly
				AudioMgr.GetInstance().PlayFile(clipToPlay, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.COMPRESSED);
			}
			else
			{
				PlayAmbientSound(_currentBackground);
			}
		}
	}
	
	/// <summary>
	/// Drops queued names without stopping them, then restarts the background; with a null
	/// _currentBackground nothing is played.
	/// </summary>
	public override void OnAllClipsFinished()
	{
		_queuedCompressedSFX.Clear();
		PlayAmbientSound(_currentBackground);
	}
	
	public void Initialize()
	{
		AudioMgr.GetInstance().SetMode(this);
	}
	
	/// <summary>
	/// Each delegate added here must be removed in UnregisterForEvents with the same method and
	/// event type, or it stays subscribed after deactivation.
	/// </summary>
	private void RegisterForEvents()
	{
		if(_registered == false)
		{
			_registered = true;
			
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.FOREST_ENTERED, OnForestEntered);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.COMBAT_BEGINNING, OnCombatBeginning);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.COMBAT_FINISHED, OnCombatFinished);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.SQUAD_DEFEATED, OnSquadDefeated);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.MISSION_ACCOMPLISHED, OnMissionAccomplished);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.MISSION_FAILED, OnMissionFailed);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.POI_CAPTURED, OnPOICaptured);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.POI_LOST, OnPOILost);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.HERO_MOVED, OnHeroMoved);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.HELPER_UNIT_AWARDED, OnHelperUnitAwarded);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.SQUAD_HEALED, OnSquadHealed);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.SPELL_ACQUIRED, OnSpellAcquired);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.SPELL_LOST, OnSpellLost);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.SPELL_READY, OnSpellReady);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.TURN_BEGAN, OnTurnBegan);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.TURN_ENDED, OnTurnEnded);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.ENTITY_SELECTED, OnEntitySelected);
			EventManager.GetInstance().AddDelegate(EVENT_TYPES.MISSION_STARTED, OnMissionStarted);
		}
	}
	
	private void UnregisterForEvents()
	{
		if(_registered == true)
		{
			_registered = false;
			
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.FOREST_ENTERED, OnForestEntered);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.COMBAT_BEGINNING, OnCombatBeginning);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.COMBAT_FINISHED, OnCombatFinished);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.SQUAD_DEFEATED, OnSquadDefeated);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.MISSION_ACCOMPLISHED, OnMissionAccomplished);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.MISSION_FAILED, OnMissionFailed);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.POI_CAPTURED, OnPOICaptured);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.POI_LOST, OnPOILost);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.HERO_MOVED, OnHeroMoved);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.HELPER_UNIT_AWARDED, OnHelperUnitAwarded);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.SQUAD_HEALED, OnSquadHealed);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.SPELL_ACQUIRED, OnSpellAcquired);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.SPELL_LOST, OnSpellLost);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.SPELL_READY, OnSpellReady);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.TURN_BEGAN, OnTurnBegan);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.TURN_ENDED, OnTurnEnded);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.ENTITY_SELECTED, OnEntitySelected);
			EventManager.GetInstance().RemoveDelegate(EVENT_TYPES.MISSION_STARTED, OnMissionStarted);
		}
	}
	
	private void PrintQueue()
	{
		string outputQueue = string.Empty;
		foreach(string clip in _queuedCompressedSFX)
		{
			outputQueue += clip + ", ";
		}
	}
	
	private void EnqueueCompressedSFX(string sound)
	{
		EnqueueCompressedSFX(sound, false);
	}
	
	/// <summary>
	/// With clearPending, every queued clip is stopped and dropped first, so the new clip starts at
	/// once. Without it, the priority loop below decides whether the new clip interrupts or waits.
	/// A null sound returns before anything is stopped.
	/// </summary>
	private void EnqueueCompressedSFX(string sound, bool clearPending)
	{
		// they obviously don't feel like playing a sound
		if(sound == null)
			return;
		
		if(clearPending == true)
		{
			while(_queuedCompressedSFX.Count > 0)
			{
				AudioMgr.GetInstance().StopClip((string)_queuedCompressedSFX.Dequeue());
			}
			
			_queuedCompressedSFX.Clear();
		}
		
		// The background is stopped for every sting; OnClipFinished restarts it when the queue
		// drains.
		AudioMgr.GetInstance().StopClip(_currentBackground);
		
		_queuedCompressedSFX.Enqueue(sound);
		
		// check priority
		int priIndex = _priorities.IndexOf(sound);
		
		bool cleared = false;
		// Example: chapterMusicFile (rank 0) is at the head and gameVictoryFile (rank 3) arrives.
		// Because 0 < 3, the head is stopped and dequeued, cleared is set, and victory plays. In
		// the reverse order 3 < 0 fails, so chapter music waits behind victory. Unlisted clips
		// rank -1: they never interrupt and are interrupted by any listed clip. Equal ranks do not
		// interrupt.
		while(_queuedCompressedSFX.Count > 1)
		{
			// if higher priority, remove the previous sfx as it should be interrupted
			if(_priorities.IndexOf(_queuedCompressedSFX.Peek()) < priIndex)
			{
				cleared = true;
				AudioMgr.GetInstance().StopClip((string)_queuedCompressedSFX.Dequeue());
			}
			else
				break;
		}
		
		// if there were no other sfxs or the priority scheme killed off the past sfxs, play the new sfx
		if(_queuedCompressedSFX.Count == 1 || cleared)
		{
			AudioMgr.GetInstance().PlayFile(sound, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.COMPRESSED);
		}
	}
	
	/// <summary>
	/// A null clip stops and forgets the current background. Otherwise every queued sting is
	/// stopped and dropped, the old background is stopped, and the new one starts with true as the
	/// third argument, unlike the one-shot calls. Because the queue is emptied, OnCombatBeginning
	/// calls this before enqueueing, so its sting survives and the combat background is what
	/// returns afterwards.
	/// </summary>
	public void PlayAmbientSound(string clip)
	{
		if(clip == null)
		{
			if(_currentBackground != null)
			{
				AudioMgr.GetInstance().StopClip(_currentBackground);
			}
			
			_currentBackground = null;
			
			return;
		}
		
		// empty queue
		while(_queuedCompressedSFX.Count != 0)
		{
			AudioMgr.GetInstance().StopClip((string)_queuedCompressedSFX.Dequeue());
		}
		
		// the background replaced stops
		AudioMgr.GetInstance().StopClip(_currentBackground);
		_currentBackground = clip;
		
		if(_queuedCompressedSFX.Count == 0)
		{
			// It plays again whenever nothing plays any more (OnAllClipsFinished), until StopClip or the
			// next PlayAmbientSound.
			AudioMgr.GetInstance().PlayFile(clip, 1.0f, true, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.AMBIENT_BACKGROUND);
		}
	}
	
	/// <summary>
	/// evt.data must hold a Squad under "squadRef", since it is dereferenced directly; only the
	/// local player's squads make the sound, and it queues without clearing.
	/// </summary>
	private bool OnForestEntered(Event evt)
	{
		Squad squadRef = evt.data["squadRef"] as Squad;
		
		if(squadRef.faction == MapModeManager.GetInstance().localPlayerFaction)
		{
			EnqueueCompressedSFX(forestEnterFile);
		}
		
		return false;
	}
	
	/// <summary>
	/// Both squads must be present and both must be hero squads for the combat sting; clearPending
	/// drops any pending stings so it starts at once.
	/// </summary>
	private bool OnCombatBeginning(Event evt)
	{
		Squad lSquad = evt.data["leftSquad"] as Squad;
		Squad rSquad = evt.data["rightSquad"] as Squad;
	
		// set combat back ground
		PlayAmbientSound(combatAmbientBackgroundFile);
		
		if(lSquad != null && rSquad != null && lSquad.squadProperties.hero && rSquad.squadProperties.hero)
		{
			// always play this as it clears the music queue
			EnqueueCompressedSFX(initiateCombatFile, true);
		}
		
		return false;
	}
	
	/// <summary>
	/// Switching back to the map background also drops any queued stings.
	/// </summary>
	private bool OnCombatFinished(Event evt)
	{
		// reset back ground
		PlayAmbientSound(ambientBackgroundFile);
		
		return false;
	}

	private bool OnSquadDefeated(Event evt)
	{
		Squad winner = evt.data["loser"] as Squad;
		Squad loser = evt.data["loser"] as Squad;
		
		if(winner != null && loser != null)
		{
			if(winner.faction == MapModeManager.GetInstance().localPlayerFaction)
			{
				EnqueueCompressedSFX(combatLossFile, true);
			}
			else
			{
				EnqueueCompressedSFX(combatVictoryFile, true);
			}
		}
		
		return false;
	}

	/// <summary>
	/// Clears all pending stings so the result plays immediately.
	/// </summary>
	private bool OnMissionAccomplished(Event evt)
	{
		EnqueueCompressedSFX(gameVictoryFile, true);
		
		return false;
	}

	private bool OnMissionFailed(Event evt)
	{
		EnqueueCompressedSFX(gameLostFile, true);
		
		return false;
	}

	/// <summary>
	/// Ruins get the reward sting and any other POI type gets the capture sting; both clear pending
	/// stings.
	/// </summary>
	private bool OnPOICaptured(Event evt)
	{
		POI poi = evt.data["poiRef"] as POI;
		Faction faction = evt.data["factionRef"] as Faction;

		// not the local player? no need for sounds
		if( faction == null || faction != MapModeManager.GetInstance().localPlayerFaction )
			return false;

		// special sound for ruins
		if((poi != null && poi.specificType == Constants.MapMode.POI_TYPE.RUIN))
		{
			EnqueueCompressedSFX(exploreRuinRewardFile, true);
		}
		else
		{
			EnqueueCompressedSFX(poiCapturedFile, true);
		}
	
		return false;
	}

	private bool OnPOILost(Event evt)
	{
		Faction faction = evt.data["factionRef"] as Faction;

		if(faction == MapModeManager.GetInstance().localPlayerFaction)
		{
			EnqueueCompressedSFX(poiLostFile, true);
		}
		
		return false;
	}

	/// <summary>
	/// evt.sender must be a Squad. Its current cell's terrain picks a random footstep played
	/// directly, with MOUNTAIN using the rough pool. Any other terrain makes no sound.
	/// </summary>
	private bool OnHeroMoved(Event evt)
	{
		Squad squad = evt.sender as Squad;
		
		switch(squad.cellPosition.terrainType)
		{
			case Constants.TERRAIN_TYPES.PLAINS:
			{
				AudioMgr.GetInstance().PlayFile(mapMovementPlainsFile[UnityEngine.Random.Range(0, mapMovementPlainsFile.Length)], 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
			
				break;
			}
			case Constants.TERRAIN_TYPES.FOREST:
			{
				AudioMgr.GetInstance().PlayFile(mapMovementForestFile[UnityEngine.Random.Range(0, mapMovementForestFile.Length)], 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
			
				break;
			}
			case Constants.TERRAIN_TYPES.SWAMP:
			{
				AudioMgr.GetInstance().PlayFile(mapMovementSwampFile[UnityEngine.Random.Range(0, mapMovementSwampFile.Length)], 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
			
				break;
			}
			case Constants.TERRAIN_TYPES.MOUNTAIN:
			{
				AudioMgr.GetInstance().PlayFile(mapMovementRoughFile[UnityEngine.Random.Range(0, mapMovementRoughFile.Length)], 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
			
				break;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Clears pending stings so the award sting plays at once.
	/// </summary>
	private bool OnHelperUnitAwarded(Event evt)
	{
		EnqueueCompressedSFX(specialSpawnedFile, true);
		
		return false;
	}

	/// <summary>
	/// Queued without clearing; monkHealFile is unranked (-1), so it never interrupts and waits its
	/// turn.
	/// </summary>
	private bool OnSquadHealed(Event evt)
	{
		Squad squadRef = evt.data["squadRef"] as Squad;
		
		if(squadRef != null && squadRef.faction != null && squadRef.faction == MapModeManager.GetInstance().localPlayerFaction)
		{
			EnqueueCompressedSFX(monkHealFile);
		}
		
		return false;
	}

	/// <summary>
	/// The spell handlers play directly instead of queueing, so they overlap stings and leave the
	/// background alone. This one reads the faction from data["faction"]; the other two use
	/// evt.sender. gainNewSpellFile's place in _priorities has no effect on this call.
	/// </summary>
	private bool OnSpellAcquired(Event evt)
	{
		Faction faction = evt.data["faction"] as Faction;
		
		if(faction == MapModeManager.GetInstance().localPlayerFaction) // local player?
		{
			AudioMgr.GetInstance().PlayFile(gainNewSpellFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
		}
		
		return false;
	}

	private bool OnSpellLost(Event evt)
	{
		Faction faction = evt.sender as Faction;
		
		if(faction == MapModeManager.GetInstance().localPlayerFaction) // local player?
		{
			AudioMgr.GetInstance().PlayFile(loseSpellFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
		}
		
		return false;
	}

	private bool OnSpellReady(Event evt)
	{
		Faction faction = evt.sender as Faction;
		
		if(faction == MapModeManager.GetInstance().localPlayerFaction) // local player?
		{
			AudioMgr.GetInstance().PlayFile(spellRefreshFile, 1.0f, false, AudioMgr.CLIP_TYPES.SFX, CLIP_TYPES.MISC);
		}
		
		return false;
	}
	
	/// <summary>
	/// The local player's turn start queues without clearing. Any other faction is checked for
	/// DECAY, which clears pending stings; on that branch faction is dereferenced, so evt.sender
	/// must be a Faction.
	/// </summary>
	private bool OnTurnBegan(Event evt)
	{
		Faction faction = evt.sender as Faction;
		
		if(faction == MapModeManager.GetInstance().localPlayerFaction)
		{
			EnqueueCompressedSFX(playerTurnStartFile);	
		}
		else if(faction.faction == Constants.FACTIONS.DECAY)
		{
			EnqueueCompressedSFX(decaysTurnFile, true);
		}

		return false;
	}
	
	private bool OnTurnEnded(Event evt)
	{
		Faction faction = evt.sender as Faction;
		
		if(faction == MapModeManager.GetInstance().localPlayerFaction)
		{
			EnqueueCompressedSFX(playerEndTurnFile);	
		}

		return false;
	}
	
	/// <summary>
	/// Builds an ID such as "&lt;TYPE&gt;_SELECTED" in upper case and sends it through
	/// AudioMgr.PlayClip, where SquadAudioPackage.PlayClip splits it at the type-name prefix;
	/// selecting an entity that is not a squad makes no sound.
	/// </summary>
	private bool OnEntitySelected(Event evt)
	{
		MapEntity entityRef = evt.data["entityRef"] as MapEntity;
		Squad squadRef = entityRef as Squad;
		if(squadRef != null)
		{
			AudioMgr.GetInstance().PlayClip(squadRef.squadProperties.squadType.ToString().ToUpper() + "_SELECTED");
		}
		
		return false;
	}
	
	/// <summary>
	/// Chapter music has the lowest rank, so any ranked sting queued after it interrupts it.
	/// </summary>
	private bool OnMissionStarted(Event evt)
	{
		EnqueueCompressedSFX(chapterMusicFile, true);
		
		return false;
	}
}
