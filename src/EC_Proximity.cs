using UnityEngine;

//EventCondition
public class EC_Proximity : EventCondition
{
	// Reference to a single entity or unit
	public MapEntity	_targetEntity;
	public Squad		_testUnit;
	
	// Reference to an array of entities or units
	public MapEntity[] _targetEntities;
	public Squad[] _testUnits;

	public int _targetRange = 1;

	public Constants.UNIT_TYPES _testUnitType = Constants.UNIT_TYPES.NONE;
	public Constants.FACTIONS _testFactionType = Constants.FACTIONS.NONE;

	//Initialize
	override protected void Start() 
	{
		base.Start();
		//add events
		AddEvent(EVENT_TYPES.HERO_MOVE_FINISHED, OnEventTriggered);	
	}

	protected bool OnEventTriggered(Event evt)
	{
		Squad unit = evt.data["squad"] as Squad;
		
		// Is this the unit we are waiting for to move?
		if (
			( _testUnit != null && (_testUnit == unit) ) ||
			(
				_testUnitType != Constants.UNIT_TYPES.NONE &&
				(_testUnitType == unit.squadProperties.squadType)
			) ||
			(
				_testFactionType != Constants.FACTIONS.NONE &&
				(_testFactionType == unit.faction.faction)
			) ||
			((_testUnits != null) && IsInTestSet(unit))
		)
		{
			// Is the unit within the range of the target?
			Map.Cell targetPosition = null;
			if (_targetEntity != null)
			{
				targetPosition = _targetEntity.cellPosition;
			}
			if (IsInRange(unit.cellPosition, targetPosition, _targetRange))
			{
				TriggerResult();
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// True when the move ends within range cells of the single target, or of any entity in the
	/// array. For example, range 1 means an adjacent cell or the same cell.
	/// </summary>
	private bool IsInRange(Map.Cell start, Map.Cell goal, int range)
	{
		if (_targetEntity != null)
		{
			return ((_targetEntity.map.Distance(start, goal) <= range));
		}
		else
		{
			// This path needs _targetEntities set when _targetEntity is null; a null array throws.
			foreach (MapEntity me in _targetEntities)
				if (me.map.Distance(start, me.cellPosition) <= range)
					return true;
		}
		
		return false;
	}
	
	private bool IsInTestSet(Squad testSquad)
	{
		foreach (Squad sq in _testUnits)
			if (sq == testSquad)
				return true;
		
		return false;	
	}
}
