using UnityEngine;

/// <summary>
/// Build flavour flags, game rules and PlayerPrefs keys shared by the scripts. The flavour flags are
/// static fields, so each flavour can be run.
/// </summary>
public class Constants {
	public static bool PAID_VERSION = false;
	public static bool SHOW_ADS = true;
	public static bool TAPJOY_OFFERS = true;
	public static bool CHEATS_ON = false;

	public enum IAP_VERSIONS { Mock, IAPAble, PlayPhone }
	public static IAP_VERSIONS IAP_VERSION = IAP_VERSIONS.Mock;

	public enum GAME_MODE { DUNGEON, BOSS, ARENA, twilight, tournament, daily }
	public static GAME_MODE gameMode = GAME_MODE.DUNGEON;

	// Eight levels a world, three stars each: the cards print "/24".
	public const int MAX_LEVELS = 8;
	// Gems paid in the paid version for the first, second and third star of a level.
	public static readonly int[] PAID_VERSION_STAR_GEM_VALUE = { 1, 2, 3 };
	// Screens no wider than 3:2 (480x320, 1024x768) count as narrow; 16:9 does not.
	public const float ASPECT_RATIO_3_4 = 1.5f;

	public const string FIRST_GAME_KEY = "firstGame";
	public const string TUTORIAL_KEY = "tutorialStep";
	public const string TOURNAMENT_DRAW_LOCKED_KEY = "tournamentDrawLocked";

	public const float HIT_FLASH_DURATION = 0.1f;
	public const int VUNGLE_GOLD_REWARD = 50;
	public const int START_GOLD_AMOUNT = 500;
	public const int START_GEM_AMOUNT = 5;

	public const string PLAYHAVEN_END_GAME_WIN = "end_game_win";
	public const string GOOGLE_ANALYTICS_ANDROID_ID = "YOUR_GOOGLE_ANALYTICS_ID";
	public const string ANALYTICS_CAT_LEVEL = "Level";
	public const string ANALYTICS_ACT_LEVEL_CHOSEN = "Level Chosen";

	/// <summary>
	/// 95 seconds reads "1:35".
	/// </summary>
	public static string TimeToString(int seconds) {
		return (seconds / 60) + ":" + (seconds % 60).ToString("00");
	}
}
