using UnityEngine;

// Provides the Rect objects for the upsale screen.
public class UpsaleRects : MonoBehaviour 
{
	public Rect _rectContinue;
	public Rect _rectBuy;
}
