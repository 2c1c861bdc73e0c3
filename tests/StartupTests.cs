/*
 * Runs the startup scene for one frame, then checks which scene follows, the saved amounts,
 * analytics hits, ad setup, language and cheats. AdsTests calls AdsManager.ShowAds directly to see
 * when a plain ad is requested and when nothing is shown.
 */
using Heyzap;
using UnityEngine;
using Xunit;

public class StartupTests : GameTest
{
	[Fact]
	public void NewPlayerGetsStartAmountsAndTheFirstDungeon()
	{
		// Without the first-game key the player counts as new: startup loads dungeon 1 and sets
		// the starting gold and gems.
		Scenes.Startup();
		Frames(1);

		Assert.Equal("dungeon 1", Application.loadedLevelName);
		Assert.Equal(Constants.START_GOLD_AMOUNT, PlayerPrefs.GetInt("gold"));
		Assert.Equal(Constants.START_GEM_AMOUNT, PlayerPrefs.GetInt("gem"));
	}

	[Fact]
	public void ReturningPlayerKeepsSavesAndServicesAreStarted()
	{
		// A returning player keeps 42 gold and 0 gems rather than the starting amounts, while the
		// tournament draw lock and old reminders are cleared.
		PlayerPrefs.SetInt(Constants.FIRST_GAME_KEY, 1);
		PlayerPrefs.SetInt("gold", 42);
		PlayerPrefs.SetInt("gem", 0);
		PlayerPrefs.SetInt(Constants.TOURNAMENT_DRAW_LOCKED_KEY, 1);
		PushNotificationsAndroid.instance.scheduleLocalNotification("old", 10);
		Scenes.Startup();
		Frames(1);

		Assert.Equal("menu_new", Application.loadedLevelName);
		Assert.Equal(42, PlayerPrefs.GetInt("gold"));
		Assert.Equal(0, PlayerPrefs.GetInt("gem"));
		Assert.Equal(0, PlayerPrefs.GetInt(Constants.TOURNAMENT_DRAW_LOCKED_KEY));
		Assert.Empty(PushNotificationsAndroid.instance.pending);
		// Startup sends three analytics hits: the tracker first, a view last.
		Assert.Equal(3, EasyAnalytics.Instance.hits.Count);
		Assert.Equal("tracker " + Constants.GOOGLE_ANALYTICS_ANDROID_ID, EasyAnalytics.Instance.hits[0]);
		Assert.StartsWith("view /", EasyAnalytics.Instance.hits[2]);
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		Assert.Equal(HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING, HeyzapAds.flags);
		Assert.True(HZVideoAd.isAvailable());
		Assert.NotNull(HZInterstitialAd.unit.listener);
		Assert.Equal("English", PlayerPrefs.GetString("Language"));
	}

	[Fact]
	public void PortugueseSystemLanguageOverridesTheInspectorLanguage()
	{
		// The Portuguese system language is saved as the language and used for lookups.
		Application.systemLanguage = SystemLanguage.Portuguese;
		Scenes.Startup();
		Frames(1);

		Assert.Equal("Portuguese", PlayerPrefs.GetString("Language"));
		Assert.Equal("A Cripta", Localization.instance.Get("STR_WORLD_NAME_00"));
	}

	[Fact]
	public void CheatsGiveThreeStarsOnlyWhenOn()
	{
		Scenes.Startup();
		Frames(1);
		Assert.Equal(0, PlayerPrefs.GetInt("level_07_world_001"));

		// A second startup in the same test, this time with cheats on, stores 3 stars for this
		// level.
		Constants.CHEATS_ON = true;
		Scenes.Startup();
		Frames(1);
		Assert.Equal(3, PlayerPrefs.GetInt("level_07_world_001"));
	}
}

public class AdsTests : GameTest
{
	[Fact]
	public void PlainAdIsRequestedOnceTheStoredCountIsAboveOne()
	{
		// Three calls raise the stored count to 3, yet only one request is recorded.
		for (int i = 0; i < 3; i++)
			AdsManager.ShowAds("placement");

		Assert.Equal(3, PlayerPrefs.GetInt("totalMatches"));
		Assert.Equal(new[] { "placement" }, PlayhavenPlugin.instance.requests);
		Assert.Equal(AdsManager.Type.showad, AdsManager.type);
	}

	[Fact]
	public void PaidFlavourAndAdsOffShowNothing()
	{
		// Neither the paid flavour nor ads off changes the preset count of 5 or sends a request.
		PlayerPrefs.SetInt("totalMatches", 5);
		Constants.PAID_VERSION = true;
		AdsManager.ShowAds("placement");
		Constants.PAID_VERSION = false;
		Constants.SHOW_ADS = false;
		AdsManager.ShowAds("placement");

		Assert.Equal(5, PlayerPrefs.GetInt("totalMatches"));
		Assert.Empty(PlayhavenPlugin.instance.requests);
	}
}
