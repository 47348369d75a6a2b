using UnityEngine;
using System.Collections;

/// <summary>
/// Registry reached through static methods; the first instance to wake becomes the shared one, and
/// every static call needs that Awake to have run.
/// </summary>
public class SpellDictionary : MonoBehaviour
{
    public IdolInfo[] _idols;
    
    private Hashtable _spells;
    
    private static SpellDictionary _instance;
    
    private void Awake()
    {
        if (_instance != null)
        {
            // Only this component is removed; its GameObject stays.
            Destroy(this);
            return;
        }
        
        _instance = this;
        _spells = new Hashtable();
    }
    
    public static void AddToDictionary(Spell spell)
    {
        // Null spells and repeated IDs are ignored, so the first spell registered for an ID wins.
        if (spell != null && !_instance._spells.ContainsKey(spell.ID))
            _instance._spells.Add(spell.ID, spell);
    }
    
    public static Spell GetSpellForID(eSpell spellID)
    {
        return _instance._spells.ContainsKey(spellID) ? _instance._spells[spellID] as Spell : null;
    }
    
    public static IdolInfo GetIdolInfoForType(IDOL_TYPES idol)
    {
        foreach (IdolInfo info in _instance._idols)
            if (info.idolType == idol)
                return info;
        
        return null;
    }

    public static IdolInfo[] idols
    {
        get
        {
            return _instance._idols;
        }
    }
}
