/*
 * Sets up and runs one combat between two randomly chosen squad prefabs. On the first Update it
 * instantiates the combat mode prefab and initializes the sprite manager. It then builds a combat
 * squad from each chosen prefab at full health and passes them, with the inspector settings, to
 * CombatManager.StartCombat. When CombatManager calls back OnCombatFinished, the level reloads and
 * the whole set-up runs again with a new random pairing.
 */
using UnityEngine;
using System;

[AddComponentMenu("Combat Mode/Combat Simulator")]
public class CombatSimulator : MonoBehaviour
{
	// PUBLIC MEMBERS
	public Squad[] mapSquadPrefabs;
    public CombatSpell spellToCastPrefab;
    public POICombatSupport[] attackerSupport;
    public POICombatSupport[] defenderSupport;

    public Constants.TERRAIN_TYPES terrainType; 
    public bool poi;
	public float timeScale = 1;
    public int playerSide;
    /// <summary>
    /// Passed unchanged to StartCombat beside the two-element squad array; both entries start as
    /// NONE.
    /// </summary>
    public Constants.FACTIONS[] factions = { Constants.FACTIONS.NONE, Constants.FACTIONS.NONE };
	public int distance = 1;
	
	// PRIVATE MEMBERS
	private CombatSquad[] _combatSquads;
	/// <summary>
	/// Cleared at the end of the set-up so the fight is built once per level load; a reload creates
	/// a fresh component with this true again.
	/// </summary>
	private bool _firstUpdate = true;

	void Awake()
	{
	}

    void OnCombatFinished()
    {
        if (_combatSquads != null)
        {
            // Reloading the current level starts a fresh random fight; the null check skips this
            // if combat was never set up. The level's audio mode goes with it.
            AudioMgr.GetInstance().SetMode(null);
            Application.LoadLevel(Application.loadedLevel);
        }
    }


	// Update is called once per frame
	void Update()
	{
		if (_firstUpdate)
		{	
			GameObject combatManagerGameObject = Instantiate(Platform.GetInstance().LoadResource("Combat/CombatModePrefab")) as GameObject;

			// The sprite manager is found among the children of the combat manager's parent and is
			// initialized before either squad is instantiated.
			SpriteManagerProxy spriteManager = (SpriteManagerProxy)CombatManager.GetInstance().transform.parent.GetComponentInChildren(typeof(SpriteManagerProxy));
			spriteManager.Initialize();
			
			// Time.timeScale is global, so a value of 2 runs the whole fight, and everything else,
			// at double speed.
			Time.timeScale = timeScale;
			
			//load squads from the prefab array
			int leftPrefabIndex = UnityEngine.Random.Range(0, mapSquadPrefabs.Length);
			int rightPrefabIndex = UnityEngine.Random.Range(0, mapSquadPrefabs.Length);
			
			GameObject leftCombatSquadGameObject = (GameObject)UnityEngine.Object.Instantiate(mapSquadPrefabs[leftPrefabIndex].combatSquadPrefab);
			GameObject rightCombatSquadGameObject = (GameObject)UnityEngine.Object.Instantiate(mapSquadPrefabs[rightPrefabIndex].combatSquadPrefab);
			
			_combatSquads = new CombatSquad[]
			{
				(CombatSquad)leftCombatSquadGameObject.GetComponent(typeof(CombatSquad)),
				(CombatSquad)rightCombatSquadGameObject.GetComponent(typeof(CombatSquad))
			};
			
			SquadProperties[] properties = new SquadProperties[]
			{
				mapSquadPrefabs[leftPrefabIndex].squadProperties,
				mapSquadPrefabs[rightPrefabIndex].squadProperties
			};
			
			// Both squads start at their prefab's maxHealth.
			int[] health = new int[]
			{
                mapSquadPrefabs[leftPrefabIndex].squadProperties.maxHealth,
                mapSquadPrefabs[rightPrefabIndex].squadProperties.maxHealth
			};

            // Support is handed over only when both arrays exist; otherwise StartCombat receives
            // null for both sides.
            POICombatSupport[][] poiSupport = null;
            if (attackerSupport != null && defenderSupport != null)
            {
                poiSupport = new POICombatSupport[][]
                {
                    attackerSupport, //left
                    defenderSupport  //right
                };
            }
			
			// OnCombatFinished is passed as the completion callback, which is how the level reload
			// is triggered.
			CombatManager.GetInstance().StartCombat(_combatSquads, properties, factions, poiSupport, health, distance, spellToCastPrefab, 
                playerSide, false, false, OnCombatFinished, terrainType, poi);
			
			_firstUpdate = false;

            // The scene must contain a MapAudioMode: FindObjectOfType returns null without one,
            // and the next lines would then throw.
            MapAudioMode mapMode = FindObjectOfType( typeof(MapAudioMode) ) as MapAudioMode;
            AudioMgr.GetInstance().SetMode( mapMode );
            mapMode.PlayAmbientSound( mapMode.combatAmbientBackgroundFile );
		}
	}
}
