/*
 * Controls the combat stage scenery. Scene objects are grouped by terrain type, and each group can
 * carry its own fog settings. SetTerrain turns every group off, then turns on the groups that
 * match and applies their fog to the global RenderSettings. SetPOI switches to the UNKNOWN terrain
 * groups. OnDisable turns global fog off.
 */
using System;
using UnityEngine;

[AddComponentMenu("Combat Mode/Combat Theater")]
public class CombatTheater : PausableBehaviour
{
    // NESTED CLASSES
    [Serializable]
    public class TerrainSpecificObjects
    {
        public Constants.TERRAIN_TYPES terrainType;
        public GameObject[] gameObjects;
        public bool fog = false;
        public float fogDensity = 0.02f;
        public Color fogColor = new Color( 0.5f, 0.5f, 0.5f );

        public bool MatchesTerrain(Constants.TERRAIN_TYPES type)
        {
            return this.terrainType == type;
        }

        public void SetActive(bool active)
        {
            // Null entries are skipped; both the recursive call and the active flag are set on
            // each object.
            foreach (GameObject go in this.gameObjects)
            {
                if (go != null)
                {
                    go.SetActiveRecursively(active);
                    go.active = active;
                }
            }
        }
    }

	public TerrainSpecificObjects[] terrainSpecificObjects;
    public GameObject POIObject;
	public GameObject rootObject;
	public Transform leftSquadPosition;
	public Transform rightSquadPosition;
	
	public Transform leftCameraPosition;
	public Transform rightCameraPosition;
	
    public CombatCamera theaterCamera;

    public void SetTerrain(Constants.TERRAIN_TYPES terrainType)
    {
        // first deactivate all terrain objects
        foreach (TerrainSpecificObjects terrainObject in terrainSpecificObjects)
        {
            terrainObject.SetActive(false);
        }

        // then activate the ones we need.
        foreach (TerrainSpecificObjects terrainObject in terrainSpecificObjects)
        {
            // If several groups match, the fog settings of the last one win; if none matches, the
            // fog is left as it was.
            if (terrainObject.MatchesTerrain(terrainType))
            {
                terrainObject.SetActive(true);

                // This branch switches RenderSettings.fog on and applies the terrain's fog settings.
                if (terrainObject.fog)
                {
                    RenderSettings.fog = true;
                    RenderSettings.fogDensity = terrainObject.fogDensity;
                    RenderSettings.fogColor = terrainObject.fogColor;
                }
                else
                {
                    RenderSettings.fog = false;
                }
            }
        }
    }

    public void SetPOI(bool poi)
    {
        // Passing false leaves the current terrain as it is.
        if (poi)
        {
            SetTerrain(Constants.TERRAIN_TYPES.UNKNOWN);
        }
    }

    void OnDisable()
    {
        // RenderSettings fog is global, so it is cleared here to keep it from outlasting the
        // theater.
        RenderSettings.fog = false;
    }
}
