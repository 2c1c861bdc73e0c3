// Stand-in for the Heyzap ads SDK (namespace Heyzap), a service that is not rebuilt: fetch makes an ad
// ready, show plays a ready ad by calling the display listener with "show", "audio_starting",
// "audio_finished" and "hide", or "failed".
namespace Heyzap
{
	public delegate void AdDisplayListener(string state, string tag);

	public static class HeyzapAds
	{
		public const int FLAG_DISABLE_AUTOMATIC_FETCHING = 1;
		internal static string publisherId;
		internal static int flags;

		public static void start(string publisherId, int flags)
		{
			HeyzapAds.publisherId = publisherId;
			HeyzapAds.flags = flags;
		}
	}

	/// <summary>One kind of ad: whether one is ready, and who hears how a show went.</summary>
	internal class AdUnit
	{
		internal bool ready;
		internal int shown;
		internal AdDisplayListener listener;

		internal void Show(string tag)
		{
			if (!ready)
			{
				listener("failed", tag);
				return;
			}
			ready = false;
			shown++;
			listener("show", tag);
			listener("audio_starting", tag);
			listener("audio_finished", tag);
			listener("hide", tag);
		}
	}

	public static class HZVideoAd
	{
		internal static AdUnit unit = new AdUnit();
		public static void fetch() { unit.ready = true; }
		public static bool isAvailable() { return unit.ready; }
		public static void show() { unit.Show("default"); }
		public static void setDisplayListener(AdDisplayListener listener) { unit.listener = listener; }
	}

	public static class HZInterstitialAd
	{
		internal static AdUnit unit = new AdUnit();
		public static void fetch() { unit.ready = true; }
		public static void fetch(string tag) { unit.ready = true; }
		public static void show() { unit.Show("default"); }
		public static void setDisplayListener(AdDisplayListener listener) { unit.listener = listener; }
	}
}
