/*
 * Holds squads captured at a faction's headquarters. Each added squad is locked and moved to map
 * cell (0, 0), and a turn counter is kept beside it. The list is saved as name-and-turns pairs and
 * rebuilt on load, and each squad found again is imprisoned again. Its save name is the faction's
 * name with "HQ" appended.
 */
using UnityEngine;
using System.Collections;

public class FactionHQ : MonoBehaviour, IPartialGameState {

	public Transform[] spawnPoints;
	public Faction faction;
	public int turnsUntilRelease = 3;

	private ArrayList _squads = new ArrayList();

	/// <summary>
	/// A new captive starts at zero turns.
	/// </summary>
	public void AddSquad(Squad s)
	{
		SquadTimeout st = new SquadTimeout();
		st.squad = s;
		st.turns = 0;
		
		_squads.Add(st);
		Imprison(s);
	}
	
	private void Imprison(Squad s) {
		s.isLocked = true;
		s.cellPosition = s.map.GetCell(0, 0);
	}

	/// <summary>
	/// ToString gives "name, turns", the form that GetValue saves and LoadFromString reads back.
	/// </summary>
	private class SquadTimeout {
		public Squad squad;
		public int turns;
		
		public override string ToString() {
			return squad.GetName() + ", " + turns;
		}
		
		/// <summary>
		/// Input with fewer than two items leaves the fields unset, so squad stays null and
		/// SetValue skips the entry.
		/// </summary>
		public void LoadFromString(string str) {
			string[] tuple = GameStateManager.ParseArray(str);
			if (tuple == null || tuple.Length < 2) {
				return;
			}
			
			squad = GameStateManager.GetInstance().FindPartialGameState(tuple[0]) as Squad;
			turns = GameStateManager.ParseInt(tuple[1]);
		}
	}
	
	#region partial game state
	
		enum PGS_MEMBERS {
			squads,
			COUNT
		}
	
		public bool SetValue(int key, string value) {
			switch ((PGS_MEMBERS) key) {
				case PGS_MEMBERS.squads:
					string[] packedItems = GameStateManager.ParseArray(value);
					// Each saved entry is parsed as two items, name then turns, so pairs are
					// rejoined and the index moves by 2 per pair; a unit that can no longer be
					// found is dropped.
					for (int i = 0;i < packedItems.Length - 1;++i) {
						string tupleStr = packedItems[i] + ", " + packedItems[i+1];
						SquadTimeout st = new SquadTimeout();
						st.LoadFromString(tupleStr);
						i += 1;
						if (st.squad != null) {
							_squads.Add(st);
							Imprison(st.squad);
						}
					}
				
					return true;
			}
			
			return false;
		}
		
		public string GetValue(int key) {
			switch ((PGS_MEMBERS) key) {
				case PGS_MEMBERS.squads:
					string[] squadstrs = new string[_squads.Count];
					int i = 0;
					
					foreach (SquadTimeout st in _squads) {
						squadstrs[i++] = ""+st;//uses ToString() to convert st to string.
					}
				
					string combined = GameStateManager.ArrayToString(squadstrs);

					return combined;
			}
			
			return string.Empty;
		}
		
		
		public int GetKeyCount() {
			return (int) PGS_MEMBERS.COUNT;
		}
		
		
		/// <summary>
		/// Depends on faction being set. For example, a faction object named Red saves this HQ as
		/// RedHQ.
		/// </summary>
		public string GetName() {
			return faction.GetName() + "HQ";
		}
		
		public void OnPGSKilled(string name) {
		}
		
		
		public void BeforeGamestateLoaded() {
			GameStateManager.GetInstance().AddPartialGameState(this);
		}
		
		public void AfterGamestateLoaded() {
		}
		
	#endregion
}
