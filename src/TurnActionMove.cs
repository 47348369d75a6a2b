using UnityEngine;
using System.Collections;

/// <summary>
/// Replays one squad moving between two cells along a curved path, with a grow-and-shrink hop and
/// the camera following it.
/// </summary>
public class TurnActionMove : TurnAction
{
	private bool _endsHidden = false;
	private bool _wasHidden = false;
	private Squad	_squad = null;
	private Map.Cell _from = null;
	private Map.Cell _to = null;
	private float _speed = 1.25f;
	private bool _skipReplay = false;
	private Vector3 _startPosition = Vector3.zero;
	private Vector3 _endPosition = Vector3.zero;
	private float _replayMovePercent = 0.0f;
	private Spline _moveSpline = null;

	// constructor
	public TurnActionMove ()
	{
	}

	// constructor
	public TurnActionMove (Squad squad, Map.Cell from, Map.Cell to, bool endsHidden)
	{
		_squad = squad;
		_from = from;
		_to = to;
		_endsHidden = endsHidden;
		
		// A move where to == from is not a real move
		if (_from == _to)
		{
			// A null squad makes every later step return early, so a zero-length move serializes
			// to an empty string and plays as nothing.
			_squad = null; 	
		}
	}

	// ACTION_TYPE ///
	////////////////////////////////////////////////////////////
	public override ACTION_TYPE actionType
	{
		get
		{
			return ACTION_TYPE.MOVE;
		}
	}

	/// SERIALIZATION
	/// /////////////////////////////////////////////////////////////

	// Deserialize a string into an action
	public override void Deserialize (string str)
	{
		string[] sections = str.Split (';');
		// Four sections are read below, so a string with exactly three sections still throws when
		// section 3 is parsed.
		if (sections.Length < 3)
		{
			return;
		}

		_squad = GameStateManager.GetInstance().FindPartialGameState (sections[0]) as Squad;

		Vector2 temp = GameStateManager.ParseVector2 (sections[1]);
		// The cells are looked up through the squad's own map, so a name that finds no Squad fails
		// here.
		_from = _squad.map.GetCell ((int)temp.x, (int)temp.y);
		temp = GameStateManager.ParseVector2 (sections[2]);
		_to = _squad.map.GetCell ((int)temp.x, (int)temp.y);

		_endsHidden = GameStateManager.ParseBool (sections[3]);
	}

	// Serialize Turn Action into a string
	public override string Serialize ()
	{
		if (_squad == null || _from == null || _to == null)
		{
			return (string.Empty);
		}

		// Fields are joined with ';', so a squad name containing ';' would shift every field on
		// the way back in.
		return (_squad.GetName() + ";" + _from.ToVector2().ToString() + ";" + _to.ToVector2().ToString() + ";" + _endsHidden.ToString());
	}

	/// PLAY
	/// //////////////////////////////////////////////////////////////
	// Find out the preconditions for this action.
	// example: for a move action this would be the starting cell.
	public override void LoadPreConditions ()
	{
		if (_squad == null || _from == null || _to == null)
		{
			return;
		}

		// Just keep the precondition as the starting Cell position
		Vector3 csOffsetWorld = new Vector3(_squad.centerBottomOffsetWorld.x, 0, -1*(_squad.centerBottomOffsetWorld.y));
		// The same offset goes on both ends so the sprite's bottom center, not its pivot, lands on
		// each cell.
		_startPosition = _squad.map.GetWorld (_from) + csOffsetWorld;
		_endPosition = _squad.map.GetWorld (_to) + csOffsetWorld;
		
		_squad.spritePosition = _startPosition;
		// Sends the moved event with the squad placed on the start cell, so the map state matches
		// the start of the replay.
		Move (_from);	
	}

	// Start the playback of this action.
	public override void OnPlayStart ()
	{
		if (_squad == null || _from == null || _to == null)
		{
			return;
		}

		// Read after the preconditions have placed the squad back on the start cell, so it
		// reflects visibility before the move.
		_wasHidden = _squad.isInvisibleToEnemy;

		// If we are starting and ending at the same position (such as ending in a fog patch)
		// then there's no need to play because we can't see the person moving.
		if (_startPosition == _endPosition || (_wasHidden && _endsHidden))
		{
			// The spline below is still built when skipping; PlayOneFrame returns at once, so it
			// is never sampled.
			_skipReplay = true;
		}

		// If the squad will be invisible after it's move let's show it during replay so we
		// can see what happened.
		else
		{			
			// The squad is forced visible for the replay; LoadPostConditions runs RedoInvisibility
			// through Move to restore the real state.
			_squad.isHidden = false;
			MapModeManager.GetInstance().mapModeCamera.StopTracking();
			MapModeManager.GetInstance().TrackEntity(_squad, 0, 0.0f, false);
		}

		// The 0.001 keeps a zero distance from dividing by zero. For example, a distance of 2.5
		// gives 1.25 / 2.501, about 0.5 per second, so the walk takes about 2 seconds.
		_replayMovePercent = 0.0f;

		// normalize the speed based on distance so all moves take the same amount of time
		_speed /= Vector3.Distance (_startPosition, _endPosition) + 0.001f;
		
		// setup the move spline
		_moveSpline = new Spline ();
		_moveSpline.curveType = Curve.CURVE_TYPES.BEZIER;
		
		// control point 1
		Vector3 delta = _endPosition - _startPosition;

		// forced perpendicular for easier viewing
		float dotX = delta.x;
		// The offset vector is scaled from (1, dz/dx) by -dx/dz, so it is perpendicular to the
		// step on the ground plane.
		float dotZ = delta.z;
		// Substituting 0.01 keeps a purely sideways move from dividing by zero.
		if (dotZ == 0)
		dotZ = 0.01f;
				
		// The side offset is half a world unit, so the curve bows by the same amount whatever the
		// move length.
		Vector3 perpWorld = new Vector3(1, 0, dotX/dotZ).normalized * 0.5f;
		
		float distance = Vector3.Distance (_startPosition, _endPosition);
		// Dividing by distance makes the pull along the path a fixed 0.35 units; a zero-length
		// move is skipped before this is ever sampled.
		Vector3 start1 = _startPosition + perpWorld + delta * 0.35f / distance;
		
		// control point 2
		Vector3 end2 = _endPosition + perpWorld - delta * 0.35f / distance;
		
		// build the spline
		_moveSpline.AddControlPoint (_startPosition);
		// Repeating the end points pins the curve's ends to the start and end positions.
		_moveSpline.AddControlPoint (_startPosition);
		// control point 1
		_moveSpline.AddControlPoint (start1);
		// control point 2
		_moveSpline.AddControlPoint (end2);
		
		// make start and end last 2 control points too
		// so the spline starts at our start and end at end
		// these points act as weighted control points
		_moveSpline.AddControlPoint (_endPosition);
		_moveSpline.AddControlPoint (_endPosition);
	}

	// Replay a single frame of the action.
	// Return TRUE if you are done replaying this action, FALSE otherwise.
	public override bool PlayOneFrame ()
	{
		if (_squad == null || _from == null || _to == null || _skipReplay)
		{
			return true;
		}
		
		// using cubic interpolation (BEZIER)
		// start at 100% -> increase to 125% -> back to 100% over the course of the walk spline
		_squad.SetScale (1.0f + (0.5f * (0.5f - Mathf.Abs (_replayMovePercent - 0.5f))));
		
		// The scale rises from 1.0 to 1.25 at the halfway point and back, and the shadow shrinks
		// from 1.0 to 0.75 to match.
		_squad.spritePosition = _moveSpline.ValueAt (_replayMovePercent);
		_replayMovePercent += Time.deltaTime * _speed;
		
		// Keep the shadow at ground level
		_squad.SetShadow( Vector3.Lerp(_startPosition, _endPosition, _replayMovePercent),
						 (1.0f - (0.5f * (0.5f - Mathf.Abs (_replayMovePercent - 0.5f)))) );
		
		// Update the layering so the draw orders don't get messed up (if we are right on top of a unit)
		_squad.UpdateDrawLayers( _squad.map.GetCell( _squad.spritePosition ) );

		// The percent may pass 1.0 on the last frame, so the shadow can overshoot the end cell a
		// little before LoadPostConditions snaps the squad in place.
		if (_replayMovePercent >= 1.0f)
		{
			MapModeManager.GetInstance().StopTracking(_squad);
		}
			
		return _replayMovePercent >= 1.0f;
	}

	// Find out the postconditions for this action.
	// example: for a move action this would be the end cell.
	public override void LoadPostConditions ()
	{
		if (_squad == null || _from == null || _to == null)
		{
			return;
		}

		// Runs whether or not the replay was skipped, so the final cell and invisibility are
		// always applied.
		Move (_to);
		MapModeManager.GetInstance().mapModeCamera.StopTracking();
	}

	// helper to go from one cell to another
	private void Move (Map.Cell cell)
	{
		Map.Cell oldPosition = _squad.cellPosition;
		_squad.cellPosition = cell;
		Hashtable data = EventManager.GetInstance().tempHashtable;
		data[ "oldPosition" ] = oldPosition;
		data[ "squad" ] = _squad;
		data[ "replay" ] = true;
		Event eventHeroMoved = new Event(EVENT_TYPES.HERO_MOVED, _squad, data);
		eventHeroMoved.Send();

		_squad.RedoInvisibility ();
	}

	// who are we tracking?
	public override MapEntity GetTrackingTarget ()
	{
		// dont track skipped moves
		if (_squad != null)
		{
			// Recomputed here because this can be called before OnPlayStart, and it must agree
			// with the skip test used there.
			_wasHidden = _squad.isInvisibleToEnemy;
			if (_startPosition == _endPosition || (_wasHidden && _endsHidden))
			{
				return null;
			}
		}
		
		return _squad;
	}
}
