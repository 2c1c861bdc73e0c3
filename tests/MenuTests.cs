/*
 * Checks the menu's popups, free-gold ads, daily bonus, reminder notifications and challenges
 * through the menu scene. Popups are read through PopUpOf and answered by calling Confirm or
 * OnDismiss directly. Ad outcomes are steered through the HZVideoAd and HZInterstitialAd units
 * that GameTest resets: tests clear their ready flag and read their shown counts. Gold is read
 * from PlayerPrefs to see whether a reward was paid.
 */
using Heyzap;
using UnityEngine;
using Xunit;

public class PopUpTests : GameTest
{
	/// <summary>
	/// Counts the Act calls that a ButtonAction sends, so a test can see whether a popup ran its
	/// action.
	/// </summary>
	class Receiver : MonoBehaviour
	{
		public int calls;
		void Act() { calls++; }
	}

	[Fact]
	public void ConfirmRunsTheActionThenClosesAndDismissDoesNot()
	{
		MenuScene menu = Menu();
		Receiver receiver = Scenes.Make("Receiver").AddComponent<Receiver>();
		ButtonAction action = new ButtonAction();
		action.Init(receiver.gameObject, "Act", null);
		PopUpManager manager = PopUpManager.GetInstance();
		Assert.False(manager.inScreen);

		// A YesNo popup shows only Yes and No; dismissing it closes it without running the action.
		manager.Show("Title", "Text", PopUpManager.PopUpButtons.YesNo, action);
		PopUp popUp = PopUpOf(menu);
		Assert.True(manager.inScreen);
		Assert.Equal("Title", popUp.titleLabel.text);
		Assert.Equal("Text", popUp.descriptionLabel.text);
		Assert.True(popUp.yesButton.activeSelf && popUp.noButton.activeSelf);
		Assert.False(popUp.okButton.activeSelf || popUp.cancelButton.activeSelf);
		popUp.OnDismiss();
		Assert.False(manager.inScreen);
		Assert.Equal(0, receiver.calls);

		manager.Show("Title", "Text", PopUpManager.PopUpButtons.YesNo, action);
		// Confirm runs the action once and closes the popup.
		popUp.Confirm();
		Assert.False(manager.inScreen);
		Assert.Equal(1, receiver.calls);

		// An OK popup shown without an action must not reuse the earlier one: confirming it leaves
		// the count at 1.
		manager.Show("Title", "Text", PopUpManager.PopUpButtons.OK);
		Assert.True(popUp.okButton.activeSelf && !popUp.yesButton.activeSelf);
		popUp.Confirm();
		Assert.Equal(1, receiver.calls);
	}

	[Fact]
	public void ChallengeMessageShowsTheRewardAmounts()
	{
		MenuScene menu = Menu();
		// The reward amounts are appended to the text as "+100 gold +2 gems" on a new line.
		PopUpManager.GetInstance().ShowChallengeMessage("Title", "Text", PopUpManager.PopUpButtons.Cancel, null, string.Empty, 100, 2);

		Assert.Equal("Text\n+100 gold +2 gems", PopUpOf(menu).descriptionLabel.text);
		Assert.True(PopUpOf(menu).cancelButton.activeSelf);
	}
}

public class FreeGoldTests : GameTest
{
	/// <summary>InitPlugins sets the ad listeners, then the menu scene is played.</summary>
	static MenuScene Started()
	{
		// One startup frame sets up the ad listeners before the menu is played, which the reward
		// paths need.
		Scenes.Startup();
		Frames(1);
		return Menu();
	}

	[Fact]
	public void YesOnTheVideoQuestionPlaysItAndPaysTheReward()
	{
		MenuScene menu = Started();
		menu.freeGold.GetComponent<FreeGoldButton>().FreeGoldVungle();
		PopUp popUp = PopUpOf(menu);
		Assert.Equal("Watch a video and get 50 gold?", popUp.descriptionLabel.text);

		// Yes plays the video once and pays the reward on top of the starting gold, and a video is
		// available again afterwards.
		popUp.Confirm();

		Assert.Equal(Constants.START_GOLD_AMOUNT + Constants.VUNGLE_GOLD_REWARD, PlayerPrefs.GetInt("gold"));
		Assert.Equal("You got 50 gold!", popUp.descriptionLabel.text);
		Assert.Equal(1, HZVideoAd.unit.shown);
		Assert.True(HZVideoAd.isAvailable());
	}

	[Fact]
	public void WithNoVideoReadyTheInGameButtonFetchesAndSaysNotAvailable()
	{
		MenuScene menu = Started();
		// With no video ready the in-game path answers with the not-available message, fetches so
		// one is available again, and pays nothing.
		HZVideoAd.unit.ready = false;
		menu.freeGold.GetComponent<FreeGoldButton>().FreeGoldVungleInGame();
		PopUpOf(menu).Confirm();

		Assert.Equal("No video is available now. Try again later.", PopUpOf(menu).descriptionLabel.text);
		Assert.True(HZVideoAd.isAvailable());
		Assert.Equal(Constants.START_GOLD_AMOUNT, PlayerPrefs.GetInt("gold"));
	}

	[Fact]
	public void FailedVideosAndPlainAdsPayNothing()
	{
		MenuScene menu = Started();
		AdsManager.ShowRewardedVideo();
		int paid = PlayerPrefs.GetInt("gold");
		HZVideoAd.unit.ready = false;
		// A failed rewarded video shows the not-available message.
		HZVideoAd.show();
		Assert.Equal("No video is available now. Try again later.", PopUpOf(menu).descriptionLabel.text);

		// Videos played after a plain ad pay nothing, and exactly one interstitial is shown.
		AdsManager.ShowAds("placement");
		HZVideoAd.show();
		HZVideoAd.unit.ready = false;
		HZVideoAd.show();

		Assert.Equal(paid, PlayerPrefs.GetInt("gold"));
		Assert.Equal(1, HZInterstitialAd.unit.shown);
	}

	[Fact]
	public void OfferWallOpensOnTheAndroidManagerWhenBothExist()
	{
		TapJoy ios = Scenes.Make("TapjoyManager").AddComponent<TapJoy>();
		FreeGoldButton button = Scenes.Make("Button").AddComponent<FreeGoldButton>();
		Frames(1);
		button.FreeGold();
		Assert.Equal(1, ios.offerWallsShown);

		TapJoy android = Scenes.Make("TapjoyAndroidManager").AddComponent<TapJoy>();
		// The button is sent Start again after the Android manager appears; from then on the offer
		// wall opens only on the Android manager.
		button.SendMessage("Start");
		button.FreeGold();
		Assert.Equal(1, ios.offerWallsShown);
		Assert.Equal(1, android.offerWallsShown);
	}
}

public class MainMenuTests : GameTest
{
	[Fact]
	public void MenuSchedulesTheReminderAndGivesTheDailyBonusOnce()
	{
		MenuScene menu = Menu();
		// No DebugButton is found in the default build flavour.
		Assert.Null(GameObject.Find("DebugButton"));
		// The menu schedules exactly one reminder with this text and the value 72000.
		var pending = Assert.Single(PushNotificationsAndroid.instance.pending);
		Assert.Equal("The dungeons are waiting for you!", pending.Key);
		Assert.Equal(72000, pending.Value);

		Frames(10);
		Assert.Equal("Daily bonus", PopUpOf(menu).titleLabel.text);
		Assert.Equal(100, PlayerPrefs.GetInt("gold"));

		// After confirming and reloading the menu, 12 frames pass without a popup and gold stays
		// at 100, so the bonus is given once a day.
		PopUpOf(menu).Confirm();
		Application.LoadLevel("menu_new");
		Scenes.Menu();
		Frames(12);
		Assert.False(PopUpManager.GetInstance().inScreen);
		Assert.Equal(100, PlayerPrefs.GetInt("gold"));
	}

	[Fact]
	public void DailyBonusWaitsForTheOpenPopupAndComesBackTheNextDay()
	{
		// Last played yesterday, so a bonus is due; it waits behind the open popup for 20 frames
		// and appears one frame after that popup is confirmed.
		PlayerPrefs.SetString("lastDay", System.DateTime.Today.AddDays(-1).ToString("yyyyMMdd"));
		MenuScene menu = Menu();
		PopUpManager.GetInstance().Show("Other", "Text", PopUpManager.PopUpButtons.OK);
		Frames(20);
		Assert.Equal("Other", PopUpOf(menu).titleLabel.text);

		PopUpOf(menu).Confirm();
		Frames(1);
		Assert.Equal("Daily bonus", PopUpOf(menu).titleLabel.text);
	}

	[Fact]
	public void NotificationsOffOnlyClearsThem()
	{
		// With notifications off, the menu clears the pending old reminder and schedules none.
		PlayerPrefs.SetInt("NOTIFICATIONS_ON", 0);
		PushNotificationsAndroid.instance.scheduleLocalNotification("old", 10);
		Menu();
		Assert.Empty(PushNotificationsAndroid.instance.pending);
	}

	[Fact]
	public void CurrentChallengeShowsItsProgressAndPaysOnceReached()
	{
		MenuScene menu = Menu();
		// Adds 1 to challenge 4, which shows as 1/3; adding 2 more reaches 3/3.
		ChallengeManager.instance.AddCount(1, 4);
		GameObject.Find("MainMenu").SendMessage("ChallengeShowCurrent");
		Assert.Equal("Challenge", PopUpOf(menu).titleLabel.text);
		Assert.Equal("Use potions in the dungeons\n1/3\n+100 gold", PopUpOf(menu).descriptionLabel.text);

		ChallengeManager.instance.AddCount(2, 4);
		// CheckProgress runs twice, but the 100 gold reward is paid only once.
		ChallengeManager.instance.CheckProgress();
		ChallengeManager.instance.CheckProgress();
		Assert.Equal("Challenge complete", PopUpOf(menu).titleLabel.text);
		Assert.Equal(100, PlayerPrefs.GetInt("gold"));
	}
}
