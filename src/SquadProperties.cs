/*
 * Holds a squad's combat stats as a component, adjusts attack range for map targets and builds
 * combined stat sets. Both modifier methods create a new GameObject with a fresh SquadProperties.
 * They copy only hero and the name key and combine the numeric fields, so class, type, movement,
 * damage type, attack method, sprite names and the swamp flag keep their defaults on the result. A
 * null modifier returns this same instance instead of a new one.
 */
using UnityEngine;
using System;

[System.Serializable]
[AddComponentMenu( "Combat Mode/Squad Properties" )]
public class SquadProperties : MonoBehaviour
{
  // Team attributes
  public bool hero = false;
  public Constants.UNIT_CLASSES squadClass;
  public Constants.UNIT_TYPES squadType;

  public Vector2 portraitOffset;

  // Movement
  public Constants.MapMode.MOVEMENT_TYPE movementType;

  // Weapons
  public int minAttackRange;
  public int maxAttackRange;
  public int movementPoints;

  // Armor 
  // these are currently redundant
  public Constants.CombatMode.DAMAGE_TYPE damageType;
  public Constants.CombatMode.ATTACK_METHOD attackMethod;

  // Character attributes
  public int minDamage;
  public int maxDamage;
  public int maxHealth;
  public float physicalDefense;     // 0.0 = none, 1.0 = takes full damage
  public float magicalDefense;      // 0.0 = none, 1.0 = takes full damage

  public string squadNameStringTableKey = string.Empty;

  // Texture
  public string squadPortraitSpriteName = string.Empty;
  public string squadDISImageSpriteName = string.Empty;

  // Behavior
  public bool takesSwampDamage = true;

  public int GetMaxAttackRange(MapEntity entity)
  {
    // Any POI without a captor caps maximum range at 1, whatever maxAttackRange holds; every other
    // entity uses the field.
    POI poi = entity as POI;
    if(poi != null && poi.captor == null)
      return 1;

    return maxAttackRange;
  }

  public int GetMinAttackRange(MapEntity entity)
  {
    // A travel POI forces minimum range to 1; any other entity uses minAttackRange.
    POI poi = entity as POI;
    // can't outrange archers.
    if(poi != null && poi.poiType == POI.POI_TYPE.TRAVEL)
      return 1;

    return minAttackRange;
  }

  public SquadProperties CreateInstance()
  {
    // Clones the whole GameObject, children and other components included, and returns the copy's
    // SquadProperties.
    GameObject instance = (GameObject)GameObject.Instantiate( gameObject );
    return instance.GetComponent( typeof( SquadProperties ) ) as SquadProperties;
  }

  public SquadProperties ApplyAdditiveModifier( SquadProperties mod )
  {
    if ( mod == null )
    {
      // Returns the original rather than a copy, so callers can receive the very object they
      // called on.
      return this;
    }

    // keep these the same
    SquadProperties combinedStats = new GameObject().AddComponent( typeof( SquadProperties ) ) as SquadProperties;
    combinedStats.hero = this.hero;
    combinedStats.squadNameStringTableKey = this.squadNameStringTableKey;

    // add a modifier to these numbers
    combinedStats.minAttackRange = this.minAttackRange + mod.minAttackRange;
    combinedStats.maxAttackRange = this.maxAttackRange + mod.maxAttackRange;
    combinedStats.movementPoints = this.movementPoints + mod.movementPoints;
    combinedStats.minDamage = this.minDamage + mod.minDamage;
    combinedStats.maxDamage = this.maxDamage + mod.maxDamage;
    combinedStats.maxHealth = this.maxHealth + mod.maxHealth;
    combinedStats.physicalDefense = this.physicalDefense + mod.physicalDefense;
    combinedStats.magicalDefense = this.magicalDefense + mod.magicalDefense;

    return combinedStats;
  }

  public SquadProperties ApplyMultiplicativeModifier( SquadProperties mod )
  {
    if ( mod == null )
    {
      return this;
    }

    // keep these the same
    SquadProperties combinedStats = new GameObject().AddComponent( typeof( SquadProperties ) ) as SquadProperties;
    combinedStats.hero = this.hero;
    combinedStats.squadNameStringTableKey = this.squadNameStringTableKey;

    // multiply this modifier to these numbers
    combinedStats.minAttackRange = this.minAttackRange * mod.minAttackRange;
    combinedStats.maxAttackRange = this.maxAttackRange * mod.maxAttackRange;
    combinedStats.movementPoints = this.movementPoints * mod.movementPoints;
    combinedStats.minDamage = this.minDamage * mod.minDamage;
    combinedStats.maxDamage = this.maxDamage * mod.maxDamage;
    combinedStats.maxHealth = this.maxHealth * mod.maxHealth;
    combinedStats.physicalDefense = this.physicalDefense * mod.physicalDefense;
    combinedStats.magicalDefense = this.magicalDefense * mod.magicalDefense;

    return combinedStats;
  }

  // just play the string back verbatum to readable
  public string GetCombatPropertiesDebugString()
  {
    // The name comes from the string table key, and the defenses are printed under multiplier
    // labels, matching their use as damage multipliers.
    String str = StringTable.GetString( squadNameStringTableKey );
    if ( hero )
    {
      str += " (Hero)";
    }
    str += ( ": minDamage = " + minDamage +
             "; maxDamage = " + maxDamage +
             "; physicalDamageMult = " + physicalDefense +
             "; magicalDamageMult: " + magicalDefense ); 
    return str;
  }
}
