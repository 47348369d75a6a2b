// Plain stand-in for the Java class com.unity3d.player.UnityPlayer of an Android build: it only
// holds the current activity that plug-ins are handed.
namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public class Activity { }

		public static readonly Activity currentActivity = new Activity();
	}
}
