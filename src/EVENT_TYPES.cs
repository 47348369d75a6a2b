/// <summary>
/// Numbered in order from 0, so inserting a member renumbers every later one. COUNT stays last and
/// equals the number of events.
/// </summary>
public enum EVENT_TYPES
{
    HERO_MOVED = 0,
    MISSION_STARTED,
    MISSION_ACCOMPLISHED,
    MISSION_FAILED,
    SQUAD_ENCOUNTERED,
    SQUAD_DEFEATED,
    POI_ENCOUNTERED,
    TURN_BEGAN,
    SUPPORT,
    RESPAWN,
    POI_CAPTURED,
    POI_LOST,
    RUIN_EXPLORED,
    DEFILED_GROUND_PURGED,
    SCROLL_ACQUIRED,
    TREASURE_ACQUIRED,
    SPELL_ACQUIRED,
    SPELL_LOST,
    XP_AWARDED, // includes both units and hero
    END_LEVEL,
    COMBAT_BEGINNING,
    HERO_MOVE_FINISHED,

    COUNTER_VALUE_CHANGED, // event to update counters when conditions change
    COMBAT_ATTACKER_WON,
    COMBAT_ATTACKER_LOST,

    TURN_ENDED, // for scripting

    SPELL_READY,

    SPELL_CAST,

    GAME_PAUSED,
    GAME_UNPAUSED,
    HERO_HELD_POSITION,

	COMBAT_FINISHED, // Raised after AI/player Squads have each taken their turn
	
	FOREST_ENTERED,
	FOREST_LEFT,
	
	HELPER_UNIT_AWARDED,
	
	SQUAD_HEALED,
	
	ENTITY_SELECTED,
	
	HERO_ACTION_FINISHED, // called after the hero has entered a node, asked the user what to do, and the user says "Never mind."
	
	UNIT_HEALTH_CHANGED,
	
	IDOL_AWARDED,
	TRACKING_COMPLETE,
	
	MAP_STARTED,
	
	SUPPORT_FIRED,
	
	TIMER_ELAPSED, // Event Service's update timers tick once per turn, expired events are raised using this one
	
	HERO_MOVE_STARTED,
	DIS_OPENED,
	DIS_CLOSED,
	
	EFFECT_FINISHED,
	MIND_CONTROLLED,
	SWITCH_CHANGED, // When a scene/community switch value changes this event is posted
    
	COUNT,
};
