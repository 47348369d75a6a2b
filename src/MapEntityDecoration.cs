/*
 * Places a named decoration sprite beside a map entity and keeps it following that entity. Start
 * takes an optional pixel offset from a placement prefab, converts it to world units, positions
 * the object and registers a sprite with the map's sprite manager. Update re-places it and resets
 * its draw layer only when the entity's cell changes.
 */
using UnityEngine;

public class MapEntityDecoration : MonoBehaviour {
	public string _spriteName;
	public MapEntity _attachedEntity;
	public Vector2 _entityOffset;
	Sprite _decoSprite;
	/// <summary>
	/// Null until Update first sees an entity cell, so that first cell always triggers placement.
	/// </summary>
	Map.Cell _cellPosition = null;

	void Start () {
		// If the prefab or its placement component is missing, the _entityOffset set beforehand
		// stays.
		GameObject entityGameObject = Platform.GetInstance().LoadResource ("Sprite placement/"+_spriteName) as GameObject;
		if (entityGameObject != null) {
			EntitySpritePlacement entityPlacement = entityGameObject.GetComponent (typeof(EntitySpritePlacement)) as EntitySpritePlacement;
			if(entityPlacement != null)
			{
				_entityOffset = entityPlacement.centerBottomOffsetPixel;
			}
		}
			
		float offset = 1.0f;
		SpriteManagerProxy spriteManager = MapModeManager.GetInstance().spriteManager;
		gameObject.transform.Rotate (0, 180, 0);
		// Pixels to world units: twice the orthographic size is the screen's world height, so size
		// 5, 1000 pixels high and a 50 pixel offset give 0.5.
		Vector2 roundOffset = (offset) * _entityOffset * Camera.main.orthographicSize * 2.0f / Platform.GetInstance().screenHeight;

		gameObject.transform.position = new Vector3 (_attachedEntity.transform.position.x + roundOffset.x, 
			                                         _attachedEntity.transform.position.y, 
			                                         _attachedEntity.transform.position.z + roundOffset.y);

		Rect spriteRect = UIAtlasGenRects.Rectangle(_spriteName);
		Vector2 relativePos = Platform.GetInstance().RelativeScreenPos(_attachedEntity.NormalizeScaleForSprite(spriteRect));
		_decoSprite = spriteManager.AddSprite(gameObject, 
		                                   relativePos.x, 
		                                   relativePos.y, 
		                                   (int)spriteRect.x, (int)spriteRect.yMax, 
		                                   (int)spriteRect.width, (int)spriteRect.height, 
		                                   false);
		_cellPosition = null;
	}

	void Update () {
		if ((_attachedEntity.cellPosition != null) && (_cellPosition != _attachedEntity.cellPosition)) {
			float offset = 1.0f;

			// Smaller row y gives a higher layer; map height 20 and y 5 give 152.
			_decoSprite.SetDrawLayer(2 + 10 * (MapModeManager.GetInstance().groundMap.height - _attachedEntity.cellPosition.y));
			_cellPosition = _attachedEntity.cellPosition;
			Vector2 roundOffset = (offset) * _entityOffset * Camera.main.orthographicSize * 2.0f / Platform.GetInstance().screenHeight;
			gameObject.transform.position = new Vector3(_attachedEntity.spritePosition.x + roundOffset.x, 
			                                              _attachedEntity.spritePosition.y, 
			                                              _attachedEntity.spritePosition.z + roundOffset.y);
			_decoSprite.Transform();
		}
	}
}
