/*
 * Checks level loading and the in-level store through the menu scene. LoadLevelButton builds the
 * chosen dungeon and opens the store paused, Next moves from the item page to the skill page to
 * the game, and each category button lights itself and snaps the item list. Screen size and build
 * flavour change the store's layout and contents. Opened is the shared way into the store, and Lit
 * treats a white sprite tint as a lit button.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LoadLevelTests : GameTest
{
	[Fact]
	public void StartingALevelGeneratesItAndOpensTheStorePaused()
	{
		MenuScene menu = Menu();
		WorldGrid grid = menu.worldGrid.GetComponent<WorldGrid>();
		grid.selectedLevelIndex = 7;
		// LoadLevel alone leaves a set started flag as it is; only the later LoadLevelButton
		// clears it.
		Profile.levelHasStarted = true;
		grid.LoadLevel();
		Assert.True(Profile.levelHasStarted);
		Frames(5);

		grid.LoadLevelButton();
		Frames(1);

		Assert.False(Profile.levelHasStarted);
		Assert.Equal(0, DungeonManager.indexOfWorld);
		Assert.Equal(7, DungeonManager.indexOfDungeon);
		Assert.True(menu.exitRoom.activeSelf && menu.bossRoom.activeSelf);
		Assert.Equal(0, menu.camera.GetComponent<Globals>().levelTime);
		// The generated level holds two inactive skeletons and one bat.
		Assert.Equal(2, Host.objects.Count(g => g.name == "Skeleton(Clone)" && !g.activeSelf));
		Assert.Equal(1, Host.objects.Count(g => g.name == "Bat(Clone)"));
		Assert.Equal("event Level/Level Chosen/world 0 level 7/1", EasyAnalytics.Instance.hits.Last());
		Assert.Equal("world 0 level 7", PlayerPrefs.GetString("lastloadedlevel"));
		Assert.True(menu.store.activeSelf);
		// The store is open with time stopped until the player presses Next.
		Assert.Equal(0, Time.timeScale);

		// The boss is only spawned once the camera receives BossRoomEnter.
		menu.camera.SendMessage("BossRoomEnter");
		Assert.NotNull(menu.bossRoom.transform.Find("BossSkeleton(Clone)"));
	}
}

public class StoreTests : GameTest
{
	static Store Opened(MenuScene menu)
	{
		menu.worldGrid.GetComponent<WorldGrid>().LoadLevelButton();
		Frames(1);
		return menu.store.GetComponent<Store>();
	}

	static bool Lit(GameObject button)
	{
		return button.GetComponent<UISprite>().color.Equals(Color.white);
	}

	[Fact]
	public void NextGoesFromTheItemPageToTheSkillPageToTheGame()
	{
		MenuScene menu = Menu();
		Store store = Opened(menu);
		Assert.True(store.itemStore.activeSelf);
		Assert.True(Lit(store.ButtonPotions) && !Lit(store.ButtonSkills));
		Assert.True(store.backButton.activeSelf);

		menu.store.SendMessage("NextButton");
		Assert.True(store.skillStore.activeSelf && !store.itemStore.activeSelf);
		Assert.True(Lit(store.ButtonSkills) && !Lit(store.ButtonPotions));
		// On the skill page the detail panel shows and the left fade is offset to 10.
		Assert.True(store.skillStore.GetComponent<StoreSkill>().detailSkillPanel.activeSelf);
		Assert.Equal(10, store.fadeLeft.GetComponent<UIAnchor>().relativeOffset.y);

		menu.store.SendMessage("NextButton");
		Assert.False(menu.store.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Profile.levelHasStarted);
	}

	[Fact]
	public void EachCategoryLightsItsOwnButtonAndSnapsTheList()
	{
		MenuScene menu = Menu();
		Store store = Opened(menu);
		Transform panel = GameObject.Find("01PanelItems").transform;
		StoreScroll scroll = panel.GetComponent<StoreScroll>();
		// One row per category: the method that shows it, the button that must light, and the
		// first item the list must snap to; potions come last.
		var pages = new (System.Action show, GameObject button, Transform first)[] {
			(store.ShowItemStoreAndSnapToGold, store.ButtonCurrency, scroll.firstGold),
			(store.ShowItemStoreAndSnapToGem, store.ButtonGems, scroll.firstGem),
			(store.ShowItemStoreAndSnapToElements, store.ButtonElements, scroll.firstElement),
			(store.ShowItemStoreAndSnapToWeapons, store.ButtonWeapons, scroll.firstWeapon),
			(store.ShowItemStoreAndSnapToArmor, store.ButtonArmor, scroll.firstArmor),
			(store.ShowItemStoreAndSnapToPermanent, store.ButtonPermanentEquipment, scroll.firstPermanentItem),
			(store.ShowItemStoreAndSnapToPotions, store.ButtonPotions, scroll.firstPotion) };
		GameObject[] buttons = { store.ButtonPotions, store.ButtonElements, store.ButtonWeapons, store.ButtonArmor, store.ButtonPermanentEquipment, store.ButtonCurrency, store.ButtonSkills, store.ButtonGems };
		foreach (var page in pages)
		{
			page.show();
			// Exactly one of the eight buttons may be lit, the category's own.
			Assert.Equal(new[] { page.button }, buttons.Where(Lit));
			// Snapping moves the panel by minus the first item's x, so an item at x 300 puts the
			// panel at -300 and the item at the panel's origin.
			Assert.Equal(-page.first.localPosition.x, panel.localPosition.x);
			Assert.Equal(0, store.fadeRight.GetComponent<UIAnchor>().relativeOffset.y);
		}
	}

	[Fact]
	public void PausedStoreHidesTheBackButtonAndNextResumesFromTheItemPage()
	{
		MenuScene menu = Menu();
		Store store = Opened(menu);
		// While the saved paused flag is 1 the back button is hidden; Next then resumes the game
		// and clears the flag to 0.
		PlayerPrefs.SetInt("paused", 1);
		store.ShowItemStoreAndSnapToArmor();
		Assert.False(store.backButton.activeSelf);

		menu.store.SendMessage("NextButton");
		Assert.False(menu.store.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, PlayerPrefs.GetInt("paused"));
	}

	[Fact]
	public void FirstGameOpensOnTheSkillPageAndTheItemPageShowsItsTutorialOnce()
	{
		// Scenes.Menu is called without Menu, so the first-game key is unset and the store opens
		// on the skill page.
		MenuScene menu = Scenes.Menu();
		Frames(2);
		Store store = Opened(menu);
		Assert.True(store.skillStore.activeSelf && !store.itemStore.activeSelf);

		// The first item page shows its tutorial and sets the tutorial key to 9.
		store.ShowItemStore(false);
		TutorialController tutorial = menu.tutorial.GetComponent<TutorialController>();
		Assert.Equal("Pick items and put them in your slots.", tutorial.label.text);
		Assert.Equal(9, PlayerPrefs.GetInt(Constants.TUTORIAL_KEY));
		tutorial.panel.SetActive(false);
		Transform panel = GameObject.Find("01PanelItems").transform;
		// The panel is moved away so the later snap to the first potion can be seen; the tutorial
		// does not come back.
		panel.localPosition = new Vector3(-500, 0, 0);
		store.ShowItemStore(true);
		Assert.False(tutorial.panel.activeSelf);
		Assert.Equal(-menu.potion.transform.localPosition.x, panel.localPosition.x);
	}

	[Fact]
	public void NarrowScreensShrinkTheButtonsAndWideOnesDoNot()
	{
		MenuScene menu = Menu();
		Store store = Opened(menu);
		Assert.Equal(Vector3.one, store.ButtonGems.transform.localScale);

		// The menu is reloaded before the screen is set to 1024 × 768; there the buttons shrink to
		// 0.6, the grid cells are 61 wide and the grid sits at y -13.
		Application.LoadLevel("menu_new");
		Screen.width = 1024;
		Screen.height = 768;
		menu = Scenes.Menu();
		Frames(1);
		store = Opened(menu);
		Assert.Equal(new Vector3(0.6f, 0.6f, 1), store.ButtonGems.transform.localScale);
		Assert.Equal(61, store.buttonsGrid.GetComponent<UIGrid>().cellWidth);
		Assert.Equal(-13, store.buttonsGrid.localPosition.y);
	}

	[Fact]
	public void PaidFlavourHidesFreeGoldAndPlayPhoneRemovesItsButtons()
	{
		// In the paid PlayPhone flavour the free-gold button is hidden and the gem pack is gone
		// while the gold pack stays.
		Constants.PAID_VERSION = true;
		Constants.IAP_VERSION = Constants.IAP_VERSIONS.PlayPhone;
		MenuScene menu = Menu();
		Store store = Opened(menu);

		Assert.False(store.freeGoldButton.activeSelf);
		Assert.Null(GameObject.Find("06GEM_PACK"));
		Assert.NotNull(GameObject.Find("05GOLD_PACK"));
	}
}
