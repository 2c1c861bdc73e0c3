/*
 * xUnit tests that use the GameTest helpers to check loading of the world data, saving of stars
 * into PlayerPrefs with the stat points and gems they pay out, the level values sent to a receiver
 * object, and the world-select menu. Most tests write PlayerPrefs before calling Menu(), so the
 * scene starts with that progress. Frames() then lets the scene update before its state is read.
 * Star progress is stored per level under keys of the form level_0N_world_XXX, where the world id
 * is three digits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldDataTests : GameTest
{
	/// <summary>
	/// Its two methods are named for messages that DungeonManager sends to a "_portal" object.
	/// Storing each value lets the test read back what was delivered.
	/// </summary>
	class Portal : MonoBehaviour
	{
		public int time, enemies;
		void LevelCompletionTimeReceiver(int value) { time = value; }
		void LevelEnemiesToKillReceiver(int value) { enemies = value; }
	}

	[Fact]
	public void WorldFilesAreParsedOnce()
	{
		Menu();
		DungeonManager dm = DungeonManager.instance;
		var worlds = DungeonManager.worlds;
		Assert.Equal(3, worlds.Count);
		DungeonManager.World.Dungeon first = worlds[0].dungeons[0];
		Assert.Equal(8, worlds[0].dungeons.Count);
		Assert.Equal(coDungeonGenerator.enDungeonSize.Tiny, first.size);
		Assert.Equal(5, first.rooms);
		Assert.Equal(new[] { 2 }, first.enemiesType[0].Select(e => e.qt));
		Assert.Equal(new[] { "Bat", "Skeleton" }, first.enemiesType[1].Select(e => e.prefab));
		Assert.Equal(new[] { 1, 1 }, first.enemiesType[1].Select(e => e.qt));
		Assert.Equal(new[] { 3, 1, 0 }, first.starDeaths);
		Assert.Equal(new[] { 10, 20, 40 }, first.starRewards);
		Assert.Equal(new[] { 50, 1 }, first.survivalRewards);
		Assert.Equal(string.Empty, first.bossPrefabName);
		Assert.Equal("BossSkeleton", worlds[0].dungeons[7].bossPrefabName);
		Assert.Equal(coDungeonGenerator.enDungeonSize.Huge, worlds[0].dungeons[7].size);
		Assert.Equal("The Caverns", dm.GetWorldName(1));
		Assert.Equal(10, dm.GetStarsNeeded(1));
		Assert.Equal(120, dm.GetCompletionTime(0, 2));
		Assert.Equal("The Tower", dm.findWorld("002").name);
		// An unknown id still returns a world, since reading .dungeons does not throw, but that
		// world has no dungeon list.
		Assert.Null(dm.findWorld("999").dungeons);
		dm.setIndexOfWorld(2);
		Assert.Equal("002", dm.getWorldId());

		// Parsing again must keep the same static list instance, which is what this test means by
		// parsed once.
		dm.LoadWorldsXML();
		Assert.Same(worlds, DungeonManager.worlds);
	}

	[Fact]
	public void StarsOnlyRiseAndNewStarsEarnStatPointsAndPaidGems()
	{
		Menu();
		DungeonManager dm = DungeonManager.instance;
		dm.setIndexOfWorld(1);
		dm.setIndexOfDungeon(3);
		Constants.PAID_VERSION = true;

		// Saves of 1, then 3, then 2 stars keep only the highest, 3. Stat points rise by the new
		// stars only: 1, then +2, then +0, which gives 3.
		dm.SaveLevelStars(1);
		dm.SaveLevelStars(3);
		dm.SaveLevelStars(2);

		Assert.Equal(3, dm.GetLevelSave(3, 1));
		Assert.Equal(3, PlayerPrefs.GetInt("level_03_world_001"));
		Assert.Equal(3, PlayerPrefs.GetInt("statPoints"));
		// In the paid version each new star pays its own number in gems. Star 1 pays 1, and stars
		// 2 and 3 pay 2 and 3, so the total is 6.
		Assert.Equal(1 + 2 + 3, PlayerPrefs.GetInt("gem"));

		Constants.PAID_VERSION = false;
		dm.setIndexOfDungeon(4);
		dm.SaveLevelStars(1);
		// One new star in the free version still adds a stat point, but the gem count stays at 6.
		Assert.Equal(4, PlayerPrefs.GetInt("statPoints"));
		Assert.Equal(6, PlayerPrefs.GetInt("gem"));
	}

	[Fact]
	public void TheSelectedLevelsTimeAndEnemiesReachThePortal()
	{
		Menu();
		DungeonManager dm = DungeonManager.instance;
		// This call runs before any "_portal" object exists, so it must not throw when no receiver
		// is found.
		dm.GetLevelCompletionTime();
		Portal portal = Scenes.Make("_portal").AddComponent<Portal>();
		dm.setIndexOfWorld(1);
		dm.setIndexOfDungeon(2);
		dm.GetLevelCompletionTime();
		dm.GetLevelEnemiesToKill();

		Assert.Equal(150, portal.time);
		Assert.Equal(16, portal.enemies);
	}
}

public class WorldSelectTests : GameTest
{
	static void Stars(string worldId, params int[] stars)
	{
		// The key pads the level with a single zero, so it matches the stored form only for
		// indexes 0 to 9.
		for (int i = 0; i < stars.Length; i++)
			PlayerPrefs.SetInt("level_0" + i + "_world_" + worldId, stars[i]);
	}

	static WorldCard2[] Cards(MenuScene menu)
	{
		return menu.worldGrid.GetComponentsInChildren<WorldCard2>();
	}

	static LevelButton2 Level(MenuScene menu, int level)
	{
		// The level number is 1-based, and the button is found by its path under the level grid.
		return menu.levelGrid.transform.Find("0" + level + ".levelButton_0" + level).Find("Button").GetComponent<LevelButton2>();
	}

	[Fact]
	public void CardsOpenByTotalStarsAndTheNewWorldIsAnnouncedOnce()
	{
		// Levels of 3, 3, 3 and 1 stars total 10, which is exactly the GetStarsNeeded(1) value
		// checked in WorldDataTests.
		Stars("000", 3, 3, 3, 1);
		MenuScene menu = Menu();
		WorldGrid grid = menu.worldGrid.GetComponent<WorldGrid>();

		WorldCard2[] cards = Cards(menu);
		Assert.Equal(2, cards.Length);
		Assert.True(cards[0].worldUnlocked && cards[1].worldUnlocked);
		// Eight levels of 3 stars give the maximum of 24.
		Assert.Equal("10/24", cards[0].totalStarsLabel.text);
		Assert.Equal(10, grid.totalStars);
		Assert.Equal(0, grid.selectedWorldIndex);
		Assert.Equal("The Crypt", grid.selectedWorldName.text);
		Assert.Equal("The Caverns is open!", PopUpOf(menu).descriptionLabel.text);
		// The four levels with stars plus the next one are open, and levels 6 to 8 stay locked.
		Assert.Equal(new[] { true, true, true, true, true, false, false, false }, Enumerable.Range(1, 8).Select(i => Level(menu, i).unlocked));
		Assert.Equal(new[] { true, true, true }, Level(menu, 1).stars.Select(s => s.enabled));
		Assert.Equal(new[] { true, false, false }, Level(menu, 4).stars.Select(s => s.enabled));
		Assert.Equal(1, PlayerPrefs.GetInt("totalMatches"));

		// After the pop-up is confirmed, a fresh menu load must not show it again.
		PopUpOf(menu).Confirm();
		Application.LoadLevel("menu_new");
		menu = Scenes.Menu();
		Frames(2);
		Assert.False(PopUpManager.GetInstance().inScreen);
	}

	[Fact]
	public void LockedCardShowsTheStarGap()
	{
		MenuScene menu = Menu();
		Assert.False(Cards(menu)[1].worldUnlocked);
		Assert.Equal("10 more stars to open", Cards(menu)[1].lockedText.text);

		// Nine stars leave a gap of one, which uses the singular form "star". A locked card leaves
		// its total empty.
		Stars("000", 3, 3, 3);
		Frames(2);
		Assert.Equal("1 more star to open", Cards(menu)[1].lockedText.text);
		Assert.Equal(string.Empty, Cards(menu)[1].totalStarsLabel.text);
	}

	[Fact]
	public void ClicksSelectAnOpenWorldAndAnOpenLevel()
	{
		Stars("000", 3, 3, 3, 1);
		Stars("001", 2);
		PlayerPrefs.SetInt("world0_stars", 10);
		// The saved indexes bring back world 1, level 1 on start. The 2:15 text is that level's
		// time of 135 seconds.
		PlayerPrefs.SetInt("lastWorldIndex", 1);
		PlayerPrefs.SetInt("lastLevelIndex", 1);
		MenuScene menu = Menu();
		WorldGrid grid = menu.worldGrid.GetComponent<WorldGrid>();
		Assert.Equal(1, grid.selectedWorldIndex);
		Assert.Equal(1, grid.selectedLevelIndex);
		Assert.Equal("3 stars: finish in 2:15", grid.selectedWorld3StarsReq.text);

		Cards(menu)[0].SendMessage("OnClick");
		Frames(1);
		Assert.Equal(0, grid.selectedWorldIndex);
		Assert.Equal(0, PlayerPrefs.GetInt("lastWorldIndex"));
		Assert.True(Level(menu, 5).unlocked);

		// A click on locked level 6 leaves the index at 0, so the click did not select index 5.
		Level(menu, 6).SendMessage("OnClick");
		Assert.Equal(0, grid.selectedLevelIndex);
		// Level 3 maps to index 2, whose time of 120 seconds appears as 2:00.
		Level(menu, 3).SendMessage("OnClick");
		Assert.Equal(2, grid.selectedLevelIndex);
		Assert.Equal(2, PlayerPrefs.GetInt("lastLevelIndex"));
		Assert.Equal("3 stars: finish in 2:00", grid.selectedWorld3StarsReq.text);
	}

	[Fact]
	public void OlderWorldCardAndWorldScreenReadTheWorldFiles()
	{
		Stars("000", 3, 1);
		PlayerPrefs.SetInt("gold", 7);
		GameObject dungeon = Scenes.Make("Dungeon");
		DungeonManager dm = dungeon.AddComponent<DungeonManager>();
		dungeon.AddComponent<coDungeonImplementorDinky>();
		// Three world text assets are loaded, so the screen counts 3 worlds.
		dm.worldsTextAsset = Enumerable.Range(0, 3).Select(i => (TextAsset)Resources.Load("Worlds/world_00" + i, typeof(TextAsset))).ToArray();
		dm.exitRooms = dm.bossRooms = new[] { Scenes.Make("BossRoom") };
		WorldScreen screen = dungeon.AddComponent<WorldScreen>();
		GameObject panel = Scenes.Make("Panel");
		panel.AddComponent<UIDraggablePanel>();
		// The child names must match the paths that WorldCard looks up.
		GameObject card = Scenes.Make("01.WorldCard", Scenes.Make("Grid", panel));
		GameObject face = Scenes.Make("Card", card);
		UILabel name = Scenes.Make("label_world_name", face).AddComponent<UILabel>();
		UILabel total = Scenes.Make("label_level_stars", face).AddComponent<UILabel>();
		GameObject levels = Scenes.Make("Grid_level", face);
		levels.AddComponent<UIGrid>();
		LevelButton[] buttons = new LevelButton[8];
		for (int i = 1; i <= 8; i++)
		{
			GameObject button = Scenes.Make("0" + i + ".levelButton_0" + i, levels);
			button.AddComponent<UISprite>();
			Scenes.Make("Label", button).AddComponent<UILabel>();
			buttons[i - 1] = button.AddComponent<LevelButton>();
			buttons[i - 1].stars = new[] { Scenes.Make("S", button).AddComponent<UISprite>() };
		}
		card.AddComponent<WorldCard>();
		Frames(1);

		Assert.Equal("The Crypt", name.text);
		// Stars of 3 and 1 give 4, shown with two digits.
		Assert.Equal("04/24", total.text);
		// The two levels with stars plus the next one are open. The gold count is unchanged
		// afterwards.
		Assert.Equal(new[] { true, true, true, false }, buttons.Take(4).Select(b => b.unlocked));
		Assert.Equal(7, PlayerPrefs.GetInt("gold"));
		Assert.Equal(3, screen.worldCount);
	}
}
