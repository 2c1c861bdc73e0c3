// Plays Unity's part for a short run of the game: builds each scene, plays frames and prints what the
// game's own classes did.
using System;
using UnityEngine;

public static class Program
{
	static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Host.Frame();
	}

	public static void Main()
	{
		Host.Reset();
		Scenes.Startup();
		Frames(1);
		Console.WriteLine("New player: InitPlugins loads \"" + Application.loadedLevelName + "\"");

		// A returning player: the save holds the first game as played and stars on two levels.
		Host.Reset();
		PlayerPrefs.SetInt(Constants.FIRST_GAME_KEY, 1);
		PlayerPrefs.SetInt("level_00_world_000", 3);
		PlayerPrefs.SetInt("level_01_world_000", 2);
		Scenes.Startup();
		Frames(1);
		Console.WriteLine("Returning player: InitPlugins loads \"" + Application.loadedLevelName + "\"");

		MenuScene menu = Scenes.Menu();
		Frames(3);
		WorldGrid grid = menu.worldGrid.GetComponent<WorldGrid>();
		foreach (WorldCard2 card in menu.worldGrid.GetComponentsInChildren<WorldCard2>())
			Console.WriteLine("World card " + card.name + ": " + (card.worldUnlocked ? "open, stars " + card.totalStarsLabel.text : "locked, " + card.lockedText.text));
		Console.WriteLine("Total stars: " + grid.totalStars);

		menu.levelGrid.transform.Find("03.levelButton_03").Find("Button").SendMessage("OnClick");
		Console.WriteLine("Selected world " + grid.selectedWorldIndex + " level " + grid.selectedLevelIndex + " (" + grid.selectedWorld3StarsReq.text + ")");
		grid.LoadLevelButton();
		Frames(1);
		Console.WriteLine("Level started: store open " + menu.store.activeSelf + ", time scale " + Time.timeScale);
		menu.store.SendMessage("NextButton");
		menu.store.SendMessage("NextButton");
		Frames(1);
		Console.WriteLine("Next, Next: store open " + menu.store.activeSelf + ", time scale " + Time.timeScale + ", level started " + Profile.levelHasStarted);
	}
}
