using UnityEngine;

/// <summary>
/// Distraction is so that the enemy can lead the player around
/// i.e. maybe they could lure them into an ambush
/// </summary>
public class AIDistraction : MonoBehaviour
{
	public enum DISTRACTION_TYPE
	{
		SQUAD,
		POI
	}
	
	public enum ATTACK_WEIGHT_TYPE
	{
		FRIENDLY_HEALTH,
		TARGET_HEALTH,
		TARGET_PHYSICAL_DEFENSE,
		TARGET_MAGICAL_DEFENSE,
		TARGET_STRENGTH,
		FRIENDLY_STRENGTH
	}
	
	[System.Serializable]
	public class AttackWeight
	{
		public AIDistraction.ATTACK_WEIGHT_TYPE attackWeightType;
		public int weight;
	}
	
	[System.Serializable]
	public class CaptureWeight
	{
		public Constants.MapMode.POI_TYPE captureWeightType;
		public int weight;
	}
	
	public DISTRACTION_TYPE distractionType;
	
	public int maxTurns = 1000;
	
	/// <summary>
	/// Both weight calculations divide distance by radius. With radius 0, float division gives
	/// infinity, or NaN at distance 0.
	/// </summary>
	public int radius;
	public int overallWeight; //0-100%
	public int distanceWeight; //0-100%
	public bool targetFriendly;
	public AttackWeight[] attackWeights;
	public CaptureWeight[] captureWeights;
	
	/// <summary>
	/// attackWeights and captureWeights must be non-null, because they are iterated here and in the
	/// weight calculations.
	/// </summary>
	public override string ToString()
	{
		string retVal = this.name + " - type: " + distractionType + "; radius: " + radius + "; maxTurns: " + maxTurns + "; overallWeight: " + overallWeight + "; distanceWeight: " + distanceWeight + "; targetFriendly: " + targetFriendly;
		
		foreach( AttackWeight a in attackWeights )
		{
			retVal += "; attackWeight " + a.attackWeightType + ": " + a.weight + "; ";
		}
		
		foreach( CaptureWeight c in captureWeights )
		{
			retVal += "; captureWeight " + c.captureWeightType + ": " + c.weight + "; ";
		}
		
		return retVal;
	}
	
	/// <returns>
	/// The attack weight.
	/// </returns>
	/// <param name='friendly'>
	/// Friendly/AI/Enemy attacking squad FOR us (doesn't have to be, being used for testing)
	/// </param>
	/// <param name='enemy'>
	/// Enemy squad BEING distracted BY us
	/// </param>
	public float CalculateAttackWeight(Squad friendly, Squad enemy)
	{
		string log = this.name + ".CalculateAttackWeight for " + friendly.GetName() + " against " + enemy.GetName() + "\n";
		log += this.ToString() + "\n";
		
		int distance = friendly.map.Distance (friendly.cellPosition, enemy.cellPosition);
		log += "\tDistance: " + distance + "\n";
		
		// calculate distance weight 
		// (*** might want to make this logarithmic instead of linear ***)
		
		float percentageAwayToOne = ((float)distance/(float)radius);
		// Distance adds up to distanceWeight percent on top of a base of 1. At distance 5, radius
		// 10 and distanceWeight 50, the weight is 1 + 0.5*50/100 = 1.25.
		float finalWeight = 1 + percentageAwayToOne * distanceWeight/100;
		
		log += "\tDistance weight: " + (finalWeight -1) + " = " + distance + " / " + radius + " * " + distanceWeight + " / 100\n";
		
		int weightValuesCount = 1; // 1 for the starting 1 value and any other weights that have a positive value we add to this
		
		// calculate attack squads extra weights 
		
		foreach( AttackWeight a in attackWeights )
		{
			weightValuesCount++;
			log += "\t" + a.attackWeightType + " - ";
			
			float amount = 0;
			float value = 0;
			switch( a.attackWeightType )
			{
			case ATTACK_WEIGHT_TYPE.TARGET_HEALTH:
				// The health ratio lies in 0..1 when health is at most maxHealth, and the term
				// adds up to weight percent of it.
				amount = (((float)enemy.health)/((float)enemy.maxHealth));
				value = enemy.health;
				finalWeight += amount * (a.weight/100.0f);
				break;
				
			case ATTACK_WEIGHT_TYPE.FRIENDLY_HEALTH:
				amount = (((float)friendly.health)/((float)friendly.maxHealth));
				value = friendly.health;
				finalWeight += amount * (a.weight/100.0f);
				break;
				
			case ATTACK_WEIGHT_TYPE.TARGET_MAGICAL_DEFENSE:
				amount = (enemy.squadProperties.magicalDefense/2.0f);
				value = enemy.squadProperties.magicalDefense;
				finalWeight += amount * a.weight/100;
				break;
				
			case ATTACK_WEIGHT_TYPE.TARGET_PHYSICAL_DEFENSE:
				amount = (enemy.squadProperties.physicalDefense/2.0f);
				value = enemy.squadProperties.physicalDefense;
				finalWeight += amount * a.weight/100;
				break;
				
			case ATTACK_WEIGHT_TYPE.TARGET_STRENGTH: // lower strength = easier (for us)
				// Strength is taken as health/200. With health 100 and weight 50, the term adds
				// 0.5*0.5 = 0.25.
				amount = (((float)enemy.health)/200); // health/200
				value = enemy.health;
				finalWeight += amount * (a.weight/100.0f);
				break;
				
			case ATTACK_WEIGHT_TYPE.FRIENDLY_STRENGTH: // higher strength = easier (for us)
				amount = (((float)friendly.health)/200); // health/200
				value = friendly.health;
				finalWeight += amount * (a.weight/100.0f);
				break;
			}
			
			log += "value: " + value + " weight: " + amount + " new final weight: " + finalWeight + "\n";
		}
		
		if( distanceWeight != 0 )
			weightValuesCount++;
		
		if( weightValuesCount <= 0 )
			weightValuesCount = 1;
		
		finalWeight = finalWeight * (((float)overallWeight/100));
		
		// The result is divided by the number of attack weights plus one. A sum of 1.5 with
		// overallWeight 80 and two weights gives 1.5*0.8/3 = 0.4.
		finalWeight = finalWeight / (attackWeights.Length+1);
		
		log += "\tfinal weight after overall weight application: " + finalWeight + "\n";
		
		return finalWeight;
	}
	
	public float CalculateCaptureWeight(Squad squad, POI poi)
	{
		string log = this.name + ".CalculateCaptureWeight for " + squad.GetName() + " against " + poi.GetName() + "\n";
		log += this.ToString() + "\n";
		
		int distance = squad.map.Distance(squad.cellPosition, poi.cellPosition);
		log += "\tDistance: " + distance + "\n";
		
		// calculate distance weight 
		// (*** might want to make this logarithmic instead of linear ***)
		float percentageAwayToOne = ((float)distance/(float)radius);
		float finalWeight = 1 + percentageAwayToOne * distanceWeight/100;
		
		log += "\tDistance weight: " + (finalWeight-1) + " = " + distance + " / " + radius + " * " + distanceWeight + " / 100\n";
		
		int weightValuesCount = 1; // starting at 1, may increase over if other values are non-zero

		// calculate squads capture weights
		foreach( CaptureWeight c in captureWeights )
		{
			log += "\t" + c.captureWeightType + " vs " + poi.specificType + "\n";
			
			// Only entries matching the POI's specific type add weight, and each match also raises
			// the divisor.
			if( c.captureWeightType == poi.specificType ) // if it's the right one, we add weight and set unit total weights to >0
			{
				log += "\tAdding weight: " + c.weight + " because target is of type " + c.captureWeightType;
				finalWeight += (float)c.weight/100;
				
				log += " new final weight: " + finalWeight + "\n";
				
				weightValuesCount++;
			}
		}
		
		// if any values are non-zero (param=0), we add one to the weight values count
		if( distanceWeight != 0 )
			weightValuesCount++;
		
		if( weightValuesCount <= 0 )
			weightValuesCount = 1;
		
		log += "\tfinal weight: " + finalWeight + " * " + overallWeight + " / (" + weightValuesCount + " * 100) = ";
		// Example: a distance term of 0.25 plus one match of 50 gives 1.75. The count is 1 + 1 + 1
		// (distance) = 3. With overallWeight 60, the result is 1.75*60/300 = 0.35.
		finalWeight = finalWeight * overallWeight / (weightValuesCount * 100.0f);
		log += finalWeight;
		
		return finalWeight;
	}
}
