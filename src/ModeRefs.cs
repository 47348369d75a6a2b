using UnityEngine;

/// <summary>
/// Loads the story manager and combat mode when the scene starts and saves game state when the
/// scene goes away.
/// </summary>
public class ModeRefs : MonoBehaviour
{
    public GameObject mapMode;
    
    public GameObject combatMode;
    
    public string combatModePrefabName = "CombatModePrefab";
    
    private void Awake()
    {
        // The pause flags are static: a level starts unpaused, whatever was up when the last one was left.
        GameManager.SetPaused(GameManager.PAUSE_FLAGS.PAUSE_MENU | GameManager.PAUSE_FLAGS.STORY | GameManager.PAUSE_FLAGS.DIS | GameManager.PAUSE_FLAGS.CONFIRMATION, false);
        var storyManagerResource = Platform.GetInstance().LoadResource("User Interface/StoryManager");
        GameObject storyManagerGameObject = (GameObject)Instantiate(storyManagerResource);
        storyManagerGameObject.transform.parent = transform;
        StoryManager storyManager = (StoryManager)storyManagerGameObject.GetComponent(typeof(StoryManager));
        // Hands this object's input and sprite managers to the new story manager, so both
        // components must sit on the same object.
        storyManager._inputManager = (InputManager)GetComponent(typeof(InputManager));
        storyManager._spriteManager = (SpriteManagerProxy)GetComponent(typeof(SpriteManagerProxy));
    }
    
    private void Start()
    {
        GameManager.GetInstance().mapMode = mapMode;

        // load combat mode
        combatMode = (GameObject)Instantiate(Platform.GetInstance().LoadResource("Combat/" + combatModePrefabName));
        GameManager.GetInstance().combatMode = combatMode;
        // Combat mode is loaded up front but stays inactive until the game switches to it.
        combatMode.SetActiveRecursively(false);
    }
    
    private void OnDisable()
    {
        // Make sure we have all of our changes saved
        // if the player has quit out of the game
        GameStateManager.GetInstance().WriteImmediate();
        
        GameStateManager.ClearInstance();
    }

    private void MultiplayerBlockedConnectionLost(object sender, object argsObj)
    {
        if (MapModeManager.GetInstance().isMultiplayer)
        {
            Debug.LogError("Network connection lost - returning to main menu.");
            LevelManager.GetInstance().LoadLevelSelectScreen();
        }
    }
    
    private void OnApplicationQuit()
    {
        // Make sure we have all of our changes saved
        // if the player has quit out of the game
        GameStateManager.GetInstance().WriteImmediate();
        GameStateManager.ClearInstance();
    }
}
