using UnityEngine;
using System;

//Defines a class to hold string IDs with optional tag conditions.
[Serializable]
public class DISStringData
{
    /// <summary>
    /// ALWAYS shows the string unconditionally; HAS_TAG and NO_TAG test _tagName against saved
    /// tags.
    /// </summary>
    public enum DISStringCondition
    {
        ALWAYS,
        HAS_TAG,
        NO_TAG
    }

    //Defines how we process tag expressions.
    public DISStringData.DISStringCondition _condition = DISStringData.DISStringCondition.ALWAYS;

    /// <summary>
    /// When false, the tag name comes from the inspector field below.
    /// </summary>
    public bool _useReferenceForTag = false;
    //If false, will use inspector to set tag
    public bool _useReferenceForString = false;
    //If false, will use inspector to set string

    //Tag name (sometimes needed for expression evaluation)
    public string _tagName;

    /// <summary>
    /// A string table ID, not display text.
    /// </summary>
    public string _stringID;
}
