using UnityEngine;
using System.Collections;

public class ForestManager : PausableBehaviour {

	private ArrayList _forests;
	private bool[][] _isVisibleTo;

	private static Profiler.ProfiledFunction _pfDetermineVisibility = new Profiler.ProfiledFunction("ForestManager::DetermineVisibility");

	// Use this for initialization
	public void Start () {
		EventManager.GetInstance().AddDelegate(EVENT_TYPES.HERO_MOVED, new EventManager.EventCallback(OnHeroMoved));

		EventManager.GetInstance().AddDelegate(EVENT_TYPES.SQUAD_DEFEATED, new EventManager.EventCallback(OnSquadDefeated));
	}

	// Finds all forest region cells in the map and divides na assigns them into 'forest regions'
	public void DetermineRegions(Map map) {

		_forests = new ArrayList();

		for (int x = map.width - 1; x >= 0; --x) {
            for (int y = 0; y < map.height; ++y) {
                Map.Cell curCell = map.GetCell(x, y);
				if (curCell.forest == 0) continue; // not a regioned cell.
			
				while (curCell.forest - 1 >= _forests.Count) _forests.Add(new ArrayList());
				((ArrayList)_forests[curCell.forest - 1]).Add(curCell);
			}
		}

		// Holds one flag per region per faction, indexed by factionID, so faction ids must stay
		// below the faction count.
		_isVisibleTo = new bool[_forests.Count][];
		int factionCount = MapModeManager.GetInstance().factions.Length;
		for (int i = 0; i < _forests.Count; ++i) _isVisibleTo[i] = new bool[factionCount];
	}

	private bool ForestRegionCB(Map.Cell cell) {
		return cell.terrainType == Constants.TERRAIN_TYPES.FOREST;
	}

	// Squad moved event callback.
	// Note that this should be registered after all others - so that the squad sprites can fire events like squad
	// entered to interested parties
	private bool OnHeroMoved(Event evt) {
		Squad squad = evt.data["squad"] as Squad;
		Map.Cell oldCell = evt.data["oldPosition"] as Map.Cell;
		Map.Cell curGroundCell = MapModeManager.GetInstance().groundMap.GetCell(oldCell.x, oldCell.y);
		Map.Cell destinationCell = MapModeManager.GetInstance().groundMap.GetCell(squad.cellPosition.x, squad.cellPosition.y);
		if (squad == null || oldCell == null || curGroundCell.terrainType == Constants.TERRAIN_TYPES.FOREST != (destinationCell.terrainType == Constants.TERRAIN_TYPES.FOREST)) {
			// Squad left or entered forest - hide the squad from other factions.
            // Assume squad will stay visible to own team. 
			squad.SetInvisible(false, Squad.INVISIBLE_FLAGS.FOREST, false);

			bool needSave = DetermineVisibility(destinationCell.forest, squad);
			// The call comes before needSave so the region being left is always re-evaluated;
			// putting needSave first would short-circuit it away.
			needSave = DetermineVisibility(curGroundCell.forest) || needSave; // The other forest may change from this squad going away.

			// The shared temp table is reused by the event manager, so its entries are set right
			// before sending.
			Hashtable eventData = EventManager.GetInstance().tempHashtable;
			eventData["squadRef"] = squad;
			if (destinationCell.terrainType == Constants.TERRAIN_TYPES.FOREST)  {
				Event fe = new Event(EVENT_TYPES.FOREST_ENTERED, this, eventData);
				fe.Send();
			} else {
				Event fe = new Event(EVENT_TYPES.FOREST_LEFT, this, eventData);
				fe.Send();
			}

            // The save runs only in multiplayer and only when some squad's forest visibility
            // actually changed.
            if (needSave && MapModeManager.GetInstance().isMultiplayer) {
                // The hider may have changed visibility to the host, update save in case host browses.
                MapModeManager.GetInstance().SaveGameState();
            }
		}

		return false; // don't stop propagating.
	}

	private bool OnSquadDefeated(Event evt) {
		Squad defeatedSquad = evt.data["loser"] as Squad;

		if (defeatedSquad == null) { return false; }
		
		// Only a squad defeated on forest terrain can change a region's visibility.
		if (defeatedSquad.cellPosition.terrainType == Constants.TERRAIN_TYPES.FOREST) DetermineVisibility(defeatedSquad.cellPosition.forest);
		return false;		// don't stop propagation.
	}

	// if the viewer enters a forest with another team inside, they'll reveal them (search happens in squad sprite.OnTriggerStay)
	// if the other team moves into a forest you're in, they also appear (Search happens in pathfinder)
	public void DetermineVisibility() {
		_pfDetermineVisibility.Start();

		// Clears the forest flag on every unlocked squad so that only the region pass below
		// decides who stays hidden.
		foreach(Squad curSquad in MapModeManager.GetInstance().squads) {
			if (!curSquad.isLocked) curSquad.SetInvisible(false, Squad.INVISIBLE_FLAGS.FOREST, false);
		}

		// Starts at 1 because region ids are 1-based and 0 means no forest.
		int i = 1;
		for (int c = 0; c < _forests.Count; ++c) DetermineVisibility(i++);

		_pfDetermineVisibility.End();
	}

	public bool DetermineVisibility(int forest) { return DetermineVisibility(forest, null); } 
    public bool DetermineVisibility(int forest, Squad squad) {
        if (forest == 0) return false; // not a forest.

        int forestIdx = forest - 1;
        bool curOwnerVisibility = false;
        bool[] forestVisibility = _isVisibleTo[forestIdx];
        // Presence is recounted from scratch each call, so a faction that left the region drops
        // back to unseen.
        foreach(Faction curFaction in MapModeManager.GetInstance().factions) forestVisibility[curFaction.factionID] = false;
        
        ArrayList forestCells = _forests[forestIdx] as ArrayList;

        // Take note of all factions in the area.
        foreach (Map.Cell curForestTile in forestCells) {
            if (curForestTile.squad != null && curForestTile.squad.faction != null) forestVisibility[curForestTile.squad.faction.factionID] = true; // squad in the region.
        }

        // Get current visibility status of all squads in forest, reveal if needed.
        foreach (Map.Cell curForestTile in forestCells) {
            if (curForestTile.squad != null && !curForestTile.squad.isLocked) {
                // The call comes first so every unlocked squad is updated even once a change has
                // been recorded.
                curOwnerVisibility = UpdateSquad(curForestTile.squad, forestVisibility, squad) || curOwnerVisibility;
            }
        }

        // Squad may not have been in any forest - if so we still need to update it.
        if (squad != null && squad.cellPosition.forest == forest) curOwnerVisibility = UpdateSquad(squad, forestVisibility, squad) || curOwnerVisibility;
        return curOwnerVisibility;
    }

    private bool UpdateSquad(Squad squad, bool[] forestVisibility, Squad revealer) {
        bool wasHidden = squad.isInvisibleToEnemy;
        bool curOwnerVisibility = false;

        foreach (Faction notOurFaction in MapModeManager.GetInstance().factions) {
            if (notOurFaction == (squad.faction)) continue;

            bool isVisible = forestVisibility[notOurFaction.factionID];

            // update all squads visibility 
            if (squad.IsInvisible(Squad.INVISIBLE_FLAGS.FOREST) != !isVisible) { curOwnerVisibility = true;  squad.SetInvisible(!isVisible, Squad.INVISIBLE_FLAGS.FOREST, false); }
            break; // don't need to continue the loop.
        }

		// Fire event - squad destinovered by revealing squad
		if (wasHidden && !squad.isInvisibleToEnemy && squad.faction != MapModeManager.GetInstance().localPlayerFaction) {
			Hashtable tempTable = EventManager.GetInstance().tempHashtable;
			tempTable["squad"] = squad;
			tempTable["revealer"] = revealer;
			Event SE = new Event(EVENT_TYPES.SQUAD_ENCOUNTERED, this, tempTable);
			SE.Send();
		}
        squad.UpdateSprites();
        return curOwnerVisibility;
    }
}
