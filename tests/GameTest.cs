using Heyzap;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene, empty PlayerPrefs, the default build flavour and fresh
/// stand-in services.
/// </summary>
public abstract class GameTest
{
	protected GameTest()
	{
		Host.Reset();
		Constants.PAID_VERSION = false;
		Constants.SHOW_ADS = true;
		Constants.TAPJOY_OFFERS = true;
		Constants.CHEATS_ON = false;
		Constants.IAP_VERSION = Constants.IAP_VERSIONS.Mock;
		Constants.gameMode = Constants.GAME_MODE.DUNGEON;
		Profile.levelHasStarted = false;
		DungeonManager.worlds.Clear();
		PlayhavenPlugin.instance = new PlayhavenPlugin();
		EasyAnalytics.Instance = new EasyAnalytics();
		PushNotificationsAndroid.instance = new PushNotificationsAndroid();
		HZVideoAd.unit = new AdUnit();
		HZInterstitialAd.unit = new AdUnit();
	}

	protected static void Frames(int count, float deltaTime = 0.02f)
	{
		for (int i = 0; i < count; i++)
			Host.Frame(deltaTime);
	}

	/// <summary>The menu scene after its first frames, as a returning player sees it.</summary>
	protected static MenuScene Menu()
	{
		PlayerPrefs.SetInt(Constants.FIRST_GAME_KEY, 1);
		MenuScene menu = Scenes.Menu();
		Frames(2);
		return menu;
	}

	protected static PopUp PopUpOf(MenuScene menu)
	{
		return menu.popUp.GetComponent<PopUp>();
	}
}
