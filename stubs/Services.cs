// Stand-ins for outside services that are not rebuilt: Playhaven ads, the TapJoy offer wall, Google
// analytics through EasyAnalytics, Android local notifications, and the PlayPhone store SDK. Each
// records what the game asked of it, so the game's code runs without the service.
using System.Collections.Generic;
using UnityEngine;

public class PlayhavenPlugin
{
	public static PlayhavenPlugin instance = new PlayhavenPlugin();
	internal List<string> requests = new List<string>();

	public void Request(string placement)
	{
		requests.Add(placement);
	}
}

public class TapJoy : MonoBehaviour
{
	internal int offerWallsShown;

	public void ShowOfferWall()
	{
		offerWallsShown++;
	}
}

public class EasyAnalytics
{
	public static EasyAnalytics Instance = new EasyAnalytics();
	internal List<string> hits = new List<string>();

	void Hit(string hit)
	{
		hits.Add(hit);
		Debug.Log("(EasyAnalytics) " + hit);
	}

	public void trackerWithTrackingId(string trackingId) { Hit("tracker " + trackingId); }
	public void setStartSession(bool start) { Hit("session " + start); }
	public void sendView(string view) { Hit("view " + view); }
	public void sendEventWith(string category, string action, string label, long value) { Hit("event " + category + "/" + action + "/" + label + "/" + value); }
}

public class PushNotificationsAndroid
{
	public static PushNotificationsAndroid instance = new PushNotificationsAndroid();
	internal List<KeyValuePair<string, int>> pending = new List<KeyValuePair<string, int>>();

	public void clearLocalNotifications()
	{
		pending.Clear();
	}

	public void scheduleLocalNotification(string text, int secondsFromNow)
	{
		pending.Add(new KeyValuePair<string, int>(text, secondsFromNow));
	}
}

namespace PlayPhone
{
	// Store.cs only names the namespace (using PlayPhone;); nothing in it is called.
	internal class Sdk { }
}
