/*
 * Base for a castable spell or special ability: subclasses supply the ID, shared fields hold
 * display and owner data, and lookup keys are built by prefixing the core name.
 */
using UnityEngine;

public abstract class Spell : PausableBehaviour, IDetailedInfoReference
{
    public abstract eSpell ID { get; }
    public string coreName;
    public Texture image;
    public string spriteNameEnabled;

    public bool isSpecialAbility;

    public Squad ownerSquad;
    public string descriptionStringID;
    public MapEntity giver;

    private Rect _spriteCoords;

    public int[] spriteAtlasesContainingThisSprite = {1, 2};

    public Rect spriteCoords
    {
	    get
        {
            // The backing rect is passed by ref, so the atlas lookup can write into it.
            return UIAtlasGenRects.Rectangle(spriteNameEnabled, ref _spriteCoords);
        }
    }
    
    public Rect spriteCoordsDisabled
    {
	    get
        {
            return spriteCoords;
        }
    }
    
    #region IDetailedInfoReference implementation
    
    public string LookupTagForObject(string tagName)
    {
        // For example, coreName "Fire" and tag "name" give "Fire.name".
        return coreName + "." + tagName;
    }
    
    public string LookupStringIDForObject(string stringID)
    {
        return coreName + "." + stringID;
    }
    
    #endregion
}
