/*
 * Contract mapping a tag name or string ID to a string for an object.
 */
using UnityEngine;

public interface IDetailedInfoReference
{
	string LookupTagForObject(string tagName);
	string LookupStringIDForObject(string stringID);
}
