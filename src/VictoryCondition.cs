/*
 * Base for victory conditions, holding the manager they report a win to.
 */
using UnityEngine;

[AddComponentMenu("Scripts/VictoryConditions/VictoryCondition")]
public abstract class VictoryCondition : MonoBehaviour {	

	public VictoryConditionManager victoryConditionManager;
}
