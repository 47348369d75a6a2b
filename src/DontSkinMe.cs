/*
 * Marker component: SetSkin leaves renderers on objects carrying it untouched.
 */
using UnityEngine;

public class DontSkinMe : MonoBehaviour 
{

}
