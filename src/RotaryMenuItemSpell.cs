/*
 * A rotary item tied to one spell: a tap asks its caster to cast spellID and returns the result. A
 * missing caster or a refused cast therefore starts no cast animation.
 */
using UnityEngine;

public class RotaryMenuItemSpell : RotaryMenuItem 
{
    public eSpell spellID
    {
        get { return _spellID; }
        set { _spellID = value; }
    }

    public ISpellCaster spellCaster
    {
        get { return _spellCaster; }
        set { _spellCaster = value; }
    }

    public override bool OnTap(Vector2 pos)
    {
        bool bConsume = false;
        if (_spellCaster != null)
        {
            bConsume = _spellCaster.CastSpell(_spellID);
        }
        return bConsume;
    }

    protected eSpell _spellID;
    protected ISpellCaster _spellCaster;
}
