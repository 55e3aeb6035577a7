// Stand-in for LocalNotification (the publisher's native notification plugin): enabling notifications is logged; nothing is scheduled.
using UnityEngine;

public static class LocalNotification
{
	/// <summary>Turns local notifications on (the stand-in has no notifications to turn on).</summary>
	public static void NotificationOK()
	{
		Debug.Log("LocalNotification: notifications enabled (none in the stand-in).");
	}
}
