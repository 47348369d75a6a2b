using System;

/// <summary>
/// NONE = 0, so a default eSpell is NONE. COUNT stays last and equals the number of members before
/// it. RANDOM and VICTORY_BALLOONS are members too, so they are included in COUNT.
/// </summary>
public enum eSpell
{
    NONE = 0,
    MOTIVATIONAL_SPEECH,
    BACKSTAB,
    ENCHANTMENT,
    LIFE_TAP,
    CHAOS,
    FRENZY,
    PETRIFYING_GAZE,
    TRAMPLE,
    CRIPPLING_RAY,
    WRITHING_TENTACLES,
    AUGMENTATION,
    FIERY_BREATH,
    MAGICAL_WARD,
    SHIELD,
    WEAKEN,
    LIGHTNING,
    ICE_STORM,
    PHYSICAL_BOOST,
    MAGICAL_BOOST,
    BLESSED_BLESSING,
    SNEAKINESS,
    CHILL,
    DRAGON_FEAR,
    COMBAT_SUPPORT_FIREBALLS,
    COMBAT_SUPPORT_ARROWS,
    COMBAT_SUPPORT_LIGHTNING,
    MIND_CONTROL,
    SACRIFICE,
    RANDOM, //Cast Random is a special call used for scripting
    VICTORY_BALLOONS, // Invisible spell used for the end of level victory dance of the Hero 
    SUMMON_DIREWOLF,
    COUNT,
}

/// <summary>
/// Each query returns a bool and reports its value through the out parameter.
/// </summary>
public interface ISpellCaster
{
    bool CastSpell(eSpell spellID);
    bool GetRechargeState(eSpell spellID, out int turnsRemaining);
    bool GetCastingState(eSpell spellID, out float castingTimePercent);
}
