/*
 * Holds the screen rectangles for the main menu, lite layout variants, credits, pending-games
 * badge and extra buttons, set on a prefab that MainMenu loads as a resource.
 */
using UnityEngine;

public class MainMenuRects : MonoBehaviour
{
	//MAIN MENU
	public Rect	_rectCopyright;
	public Rect	_rectVersion;
	public Rect	_rectCampaign;
	public Rect	_rectCampaignLite;
	public Rect	_rectDemo;
	public Rect	_rectDemoLite;
	public Rect	_rectMultiplayer;
	public Rect	_rectMultiplayerLite;
	public Rect	_rectOptions;
	public Rect	_rectOptionsLite;
	public Rect	_rectSandbox;
	
	//CREDITS SCREEN
	public Rect	_rectCreditsBackButton;
	public Rect	_rectCreditsText;
	
	//PENDING GAMES
	public Rect _rectPendingGames;
	
	//LITE UPGRADE
	public Rect _rectLiteUpgradeButton;
	public Rect _rectLiteUpgradeStickerButton;
	
	public Rect _rectQuit;

	public Rect _rectOpenFeint;
	
	public Rect _rectOpenFeintLite;
}
