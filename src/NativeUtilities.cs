using UnityEngine;
using System.Runtime.InteropServices;

public class NativeUtilities : Object {
	
	[DllImport("__Internal")] 
	private static extern void __HighbornLoadingScreenShow();
	
	[DllImport("__Internal")] 
	private static extern void __HighbornLoadingScreenHide();
	
	
	public static void ShowLoadingScreen()
	{	
		#if UNITY_BLACKBERRY
		__HighbornLoadingScreenShow();
		#endif
	}
	
	public static void HideLoadingScreen()
	{
		#if UNITY_BLACKBERRY
		__HighbornLoadingScreenHide();
		#endif
	}
	
}
