using UnityEngine;
using System.Collections;

/// <summary>
/// The grid of a level, on the level's map object. A level sets it up through the public fields:
/// width and height in cells, cellSize in world units, and terrain, one digit per cell giving its
/// Constants.TERRAIN_TYPES number (0 UNKNOWN, 1 PLAINS, 2 FOREST, 3 MOUNTAIN, 4 SWAMP, 5 WATER,
/// 6 IMPASSIBLE), row y = 0 first, x = 0 first in each row; whitespace between rows is ignored and
/// missing cells are UNKNOWN. The cells are built from these fields the first time the map is used.
/// Cell (0,0) is centred on the map object's position; x runs toward world -x and y toward world -z,
/// which the map camera (turned 180 degrees) shows as right and up. So left > right and
/// bottom > top in world units, and draw layers rise toward y = 0 (lower rows draw on top).
/// Forest regions are the 4-connected groups of FOREST cells, numbered from 1.
/// Who stands on a cell (squad, poi) is kept up to date by Squad and POI themselves.
/// </summary>
public class Map : MonoBehaviour
{
	public int width;
	public int height;
	public float cellSize = 1f;
	public string terrain = string.Empty;

	public enum EFFECTS
	{
		HIGHLIGHT,					// a cell of the path being drawn
		HIGHLIGHT_RANGE,			// a cell still reachable this move
		HIGHLIGHT_ATTACK_RANGE,		// a cell within attack range
		HIGHLIGHT_SUPPORT_RANGE,	// a cell within a spell's or support's range
		HIGHLIGHT_ENTITY,			// a target that can be acted on
	}
	private const int NUM_EFFECTS = 5;

	public delegate bool PassabilityCallback(Cell cell, bool visibleOnly);
	public delegate int HeuristicCallback(Cell current, Cell next);

	public class Cell
	{
		public int x;
		public int y;
		public Constants.TERRAIN_TYPES terrainType;
		public int forest;			// forest region id, 0 when not in a forest
		public Vector3 world;		// centre of the cell in world space
		public Squad squad;
		public POI poi;

		public int cost
		{
			get { return Constants.MapMode.MOVEMENT_COSTS[(int)terrainType]; }
		}

		public bool isPassible
		{
			get { return terrainType != Constants.TERRAIN_TYPES.WATER && terrainType != Constants.TERRAIN_TYPES.IMPASSIBLE; }
		}

		// The squad if there is one, else the POI.
		public MapEntity entity
		{
			get { return squad != null ? (MapEntity)squad : poi; }
		}

		public Vector2 ToVector2()
		{
			return new Vector2(x, y);
		}
	}

	public class Path
	{
		public ArrayList cells = new ArrayList();	// Map.Cell, in walking order
		public Port requiredPort;					// the first port the route sails from, if any

		// The move cost of every cell on the path, the first one included.
		public int cost
		{
			get
			{
				int total = 0;
				foreach (Cell cell in cells) total += cell.cost;
				return total;
			}
		}

		public Cell to
		{
			get { return cells.Count == 0 ? null : (Cell)cells[cells.Count - 1]; }
		}
	}

	private Cell[] _cells;
	private Sprite[] _effectSprites;
	private int _rangeHighlightID;

	private Cell[] cells
	{
		get
		{
			if (_cells == null) Build();
			return _cells;
		}
	}

	private void Build()
	{
		_cells = new Cell[width * height];
		_effectSprites = new Sprite[width * height * NUM_EFFECTS];
		string digits = System.Text.RegularExpressions.Regex.Replace(terrain == null ? string.Empty : terrain, "\\s", string.Empty);
		Vector3 origin = transform.position;
		for (int i = 0; i < _cells.Length; ++i)
		{
			Cell cell = new Cell();
			cell.x = i % width;
			cell.y = i / width;
			if (i < digits.Length) cell.terrainType = (Constants.TERRAIN_TYPES)(digits[i] - '0');
			cell.world = new Vector3(origin.x - cell.x * cellSize, origin.y, origin.z - cell.y * cellSize);
			_cells[i] = cell;
		}

		// Number the forest regions.
		int regions = 0;
		foreach (Cell start in _cells)
		{
			if (start.terrainType != Constants.TERRAIN_TYPES.FOREST || start.forest != 0) continue;
			start.forest = ++regions;
			Stack stack = new Stack();
			stack.Push(start);
			while (stack.Count > 0)
			{
				foreach (Cell n in GetNeighbors((Cell)stack.Pop()))
				{
					if (n.terrainType == Constants.TERRAIN_TYPES.FOREST && n.forest == 0)
					{
						n.forest = regions;
						stack.Push(n);
					}
				}
			}
		}
	}

	#region Geometry
	public float left { get { return transform.position.x + cellSize / 2f; } }
	public float right { get { return transform.position.x - (width - 0.5f) * cellSize; } }
	public float bottom { get { return transform.position.z + cellSize / 2f; } }
	public float top { get { return transform.position.z - (height - 0.5f) * cellSize; } }

	// Null off the grid.
	public Cell GetCell(int x, int y)
	{
		if (x < 0 || y < 0 || x >= width || y >= height) return null;
		return cells[y * width + x];
	}

	public Cell GetCell(Vector3 worldPos)
	{
		Vector3 origin = transform.position;
		return GetCell(Mathf.RoundToInt((origin.x - worldPos.x) / cellSize), Mathf.RoundToInt((origin.z - worldPos.z) / cellSize));
	}

	public Vector3 GetWorld(Cell cell)
	{
		return cell.world;
	}

	// The cells next to this one, sideways and up and down.
	public ArrayList GetNeighbors(Cell cell)
	{
		ArrayList neighbors = new ArrayList(4);
		Cell n;
		if ((n = GetCell(cell.x, cell.y + 1)) != null) neighbors.Add(n);
		if ((n = GetCell(cell.x + 1, cell.y)) != null) neighbors.Add(n);
		if ((n = GetCell(cell.x, cell.y - 1)) != null) neighbors.Add(n);
		if ((n = GetCell(cell.x - 1, cell.y)) != null) neighbors.Add(n);
		return neighbors;
	}

	// Steps between two cells; 1 for neighbours.
	public int Distance(Cell a, Cell b)
	{
		return Mathf.Abs(a.x - b.x) + Mathf.Abs(a.y - b.y);
	}
	#endregion

	#region Path finding
	/// <summary>
	/// The cheapest route from "from" to "to", step costs given by heuristic(current, next). A step
	/// may go onto a cell of passable terrain that canPassThrough allows (planning, so visibleOnly),
	/// and always onto "to" itself. With usePorts, a squad may walk onto a usable port and sail on to
	/// its twin; the path then names the first such port in requiredPort. The route found is cut to
	/// what moveRange affords (start cell not counted) and then back to the last cell canLandOn
	/// allows, so a path may end short of "to". Null when "to" can't be reached at all.
	/// </summary>
	public Path FindBestPath(Cell from, Cell to, HeuristicCallback heuristic, PassabilityCallback canPassThrough, PassabilityCallback canLandOn, int moveRange, Faction faction, bool usePorts)
	{
		if (from == null || to == null) return null;

		Cell[] all = cells;
		long[] total = new long[all.Length];
		Cell[] cameFrom = new Cell[all.Length];
		bool[] done = new bool[all.Length];
		for (int i = 0; i < total.Length; ++i) total[i] = long.MaxValue;
		total[Index(from)] = 0;
		ArrayList open = new ArrayList();
		open.Add(from);

		while (open.Count > 0)
		{
			int best = 0;
			for (int i = 1; i < open.Count; ++i)
			{
				if (total[Index((Cell)open[i])] < total[Index((Cell)open[best])]) best = i;
			}
			Cell cur = (Cell)open[best];
			open.RemoveAt(best);
			if (done[Index(cur)]) continue;
			done[Index(cur)] = true;
			if (cur == to) break;

			ArrayList next = new ArrayList();
			Port port = usePorts && cur != from ? cur.poi as Port : null;
			if (port != null && IsUsablePort(cur, faction) && cameFrom[Index(cur)] != port.twin.cellPosition)
			{
				// Walking onto a port means sailing to its twin.
				next.Add(port.twin.cellPosition);
			}
			else
			{
				foreach (Cell n in GetNeighbors(cur))
				{
					if (n == to || (n.isPassible && canPassThrough(n, true)) || (usePorts && IsUsablePort(n, faction)))
					{
						next.Add(n);
					}
				}
			}

			foreach (Cell n in next)
			{
				int ni = Index(n);
				if (done[ni]) continue;
				long g = total[Index(cur)] + heuristic(cur, n);
				if (g < total[ni])
				{
					total[ni] = g;
					cameFrom[ni] = cur;
					open.Add(n);
				}
			}
		}

		if (!done[Index(to)]) return null;

		Path path = new Path();
		for (Cell c = to; c != null; c = cameFrom[Index(c)]) path.cells.Insert(0, c);

		for (int i = 0; i < path.cells.Count - 1 && path.requiredPort == null; ++i)
		{
			Port port = ((Cell)path.cells[i]).poi as Port;
			if (port != null && port.twin != null && port.twin.cellPosition == (Cell)path.cells[i + 1])
			{
				path.requiredPort = port;
			}
		}

		long spent = 0;
		int keep = 1;
		while (keep < path.cells.Count && spent + ((Cell)path.cells[keep]).cost <= moveRange)
		{
			spent += ((Cell)path.cells[keep]).cost;
			keep++;
		}
		while (keep > 1 && !canLandOn((Cell)path.cells[keep - 1], true)) keep--;
		path.cells.RemoveRange(keep, path.cells.Count - keep);
		return path;
	}

	private bool IsUsablePort(Cell cell, Faction faction)
	{
		Port port = cell.poi as Port;
		return port != null && port.twin != null && port.twin.cellPosition != null &&
			!port.isLocked && !port.twin.isLocked && port.IsUnderTheControlOf(faction);
	}

	private int Index(Cell cell)
	{
		return cell.y * width + cell.x;
	}

	/// <summary>
	/// The nearest cell (by Distance, nearest ring first) of passable terrain on which no squad or
	/// POI but the given entity stands. Null if there is none.
	/// </summary>
	public Cell FindNearestOpenCell(Cell cell, MapEntity entity)
	{
		for (int r = 0; r < width + height; ++r)
		{
			for (int dy = -r; dy <= r; ++dy)
			{
				int dx = r - Mathf.Abs(dy);
				Cell c = GetCell(cell.x - dx, cell.y + dy);
				if (IsOpen(c, entity)) return c;
				c = GetCell(cell.x + dx, cell.y + dy);
				if (dx != 0 && IsOpen(c, entity)) return c;
			}
		}
		return null;
	}

	private bool IsOpen(Cell cell, MapEntity entity)
	{
		return cell != null && cell.isPassible &&
			(cell.squad == null || cell.squad == entity) &&
			(cell.poi == null || cell.poi == entity);
	}
	#endregion

	#region Highlights
	/// <summary>
	/// Coroutine: shows the cells the hero could still reach from cell with range move points and
	/// stop on. A later call, or DeactivateAllEffects, cancels one that has not drawn yet.
	/// </summary>
	public IEnumerator HighlightInRange(Cell cell, int range, Squad hero, PassabilityCallback canPassThrough, PassabilityCallback canLandOn)
	{
		int id = ++_rangeHighlightID;
		yield return null;
		if (id != _rangeHighlightID) yield break;

		DeactivateEffects(EFFECTS.HIGHLIGHT_RANGE);
		int[] spent = new int[cells.Length];
		for (int i = 0; i < spent.Length; ++i) spent[i] = int.MaxValue;
		spent[Index(cell)] = 0;
		Queue queue = new Queue();
		queue.Enqueue(cell);
		while (queue.Count > 0)
		{
			Cell cur = (Cell)queue.Dequeue();
			foreach (Cell n in GetNeighbors(cur))
			{
				if (!n.isPassible || !canPassThrough(n, true)) continue;
				int s = spent[Index(cur)] + n.cost;
				if (s > range || s >= spent[Index(n)]) continue;
				spent[Index(n)] = s;
				queue.Enqueue(n);
			}
		}
		foreach (Cell c in cells)
		{
			if (c != cell && spent[Index(c)] != int.MaxValue && canLandOn(c, true))
			{
				ActivateEffect(c, EFFECTS.HIGHLIGHT_RANGE, hero);
			}
		}
	}

	// Marks every target the hero can act on from cell; returns how many.
	public int HighlightTargets(Cell cell, int minRange, int maxRange, Squad hero)
	{
		int count = 0;
		foreach (Cell c in cells)
		{
			int distance = Distance(cell, c);
			if (c == cell || c.entity == null || distance < minRange || distance > maxRange) continue;
			TargettingInfo.ACTION_TYPE action = hero.targettingInfo.GetActionForTarget(hero, c, true);
			if (action != TargettingInfo.ACTION_TYPE.NONE && action != TargettingInfo.ACTION_TYPE.MOVE)
			{
				ActivateEffect(c, EFFECTS.HIGHLIGHT_ENTITY, hero);
				count++;
			}
		}
		return count;
	}

	public void HighlightAttackRange(Cell cell, int maxRange, int minRange, Squad hero)
	{
		HighlightRing(cell, maxRange, minRange, EFFECTS.HIGHLIGHT_ATTACK_RANGE, hero);
	}

	public void HighlightSupportRange(Cell cell, int maxRange, int minRange, Squad hero)
	{
		HighlightRing(cell, maxRange, minRange, EFFECTS.HIGHLIGHT_SUPPORT_RANGE, hero);
	}

	private void HighlightRing(Cell cell, int maxRange, int minRange, EFFECTS effect, Squad hero)
	{
		foreach (Cell c in cells)
		{
			int distance = Distance(cell, c);
			if (distance >= minRange && distance <= maxRange) ActivateEffect(c, effect, hero);
		}
	}

	/// <summary>
	/// The atlas rect an effect shows on a cell: the terrain square on the path, the terrain frame
	/// for move range, a grey frame for attack range, the support circle, and a friendly or
	/// opponent circle on a target.
	/// </summary>
	public Rect GetEffectTextureCoords(Cell cell, EFFECTS effect, Squad hero)
	{
		string terrainName = "CLEAR";
		switch (cell.terrainType)
		{
		case Constants.TERRAIN_TYPES.FOREST: terrainName = "FOREST"; break;
		case Constants.TERRAIN_TYPES.MOUNTAIN: terrainName = "ROUGH"; break;
		case Constants.TERRAIN_TYPES.SWAMP: terrainName = "SWAMP"; break;
		}

		switch (effect)
		{
		case EFFECTS.HIGHLIGHT:
			return UIAtlasGenRects.Rectangle("SQUARE_" + terrainName);
		case EFFECTS.HIGHLIGHT_RANGE:
			return UIAtlasGenRects.Rectangle("FRAME_" + terrainName);
		case EFFECTS.HIGHLIGHT_ATTACK_RANGE:
			return UIAtlasGenRects.Rectangle("FRAME_GRAY");
		case EFFECTS.HIGHLIGHT_SUPPORT_RANGE:
			return UIAtlasGenRects.Rectangle("TARGET_CIRCLE_SUPPORT");
		default:
			bool opponent = cell.squad != null ? cell.squad.faction != hero.faction :
				cell.poi != null && cell.poi.captor != hero.faction && cell.poi.poiType != POI.POI_TYPE.TRAVEL;
			return UIAtlasGenRects.Rectangle(opponent ? "TARGET_CIRCLE_OPPONENT" : "TARGET_CIRCLE_FRIENDLY");
		}
	}

	// Shows an effect on a cell as a cell-sized sprite; an effect already shown there stays as is.
	public void ActivateEffect(Cell cell, EFFECTS effect, Squad hero)
	{
		int index = EffectIndex(cell, effect);
		if (_effectSprites[index] != null) return;

		GameObject client = new GameObject("MapEffect " + effect);
		client.transform.position = cell.world;
		client.transform.Rotate(0f, 180f, 0f);
		Rect rect = GetEffectTextureCoords(cell, effect, hero);
		Sprite sprite = MapModeManager.GetInstance().spriteManager.AddSprite(client, cellSize, cellSize,
			(int)rect.x, (int)rect.yMax, (int)rect.width, (int)rect.height, false);
		Constants.MapMode.DRAW_ORDER layer = effect == EFFECTS.HIGHLIGHT_ENTITY ?
			Constants.MapMode.DRAW_ORDER.ENTITY_HIGHLIGHT : Constants.MapMode.DRAW_ORDER.TERRAIN_HIGHLIGHT;
		sprite.SetDrawLayer((int)layer + 10 * (height - cell.y));
		_effectSprites[index] = sprite;
	}

	public void DeactivateEffect(Cell cell, EFFECTS effect)
	{
		int index = EffectIndex(cell, effect);
		Sprite sprite = _effectSprites[index];
		if (sprite == null) return;
		_effectSprites[index] = null;
		MapModeManager.GetInstance().spriteManager.RemoveSprite(sprite);
		Destroy(sprite.client);
	}

	// Removes one kind of effect from every cell.
	public void DeactivateEffects(EFFECTS effect)
	{
		foreach (Cell cell in cells) DeactivateEffect(cell, effect);
	}

	// Removes every effect, and cancels a move range highlight still waiting to draw.
	public void DeactivateAllEffects()
	{
		_rangeHighlightID++;
		for (int effect = 0; effect < NUM_EFFECTS; ++effect) DeactivateEffects((EFFECTS)effect);
	}

	private int EffectIndex(Cell cell, EFFECTS effect)
	{
		if (_cells == null) Build();
		return Index(cell) * NUM_EFFECTS + (int)effect;
	}
	#endregion
}
