using UnityEngine;

/// <summary>
/// The player's gold, gems and stat points, kept in PlayerPrefs, and whether the level has started.
/// </summary>
public static class Profile {
	public static bool levelHasStarted = false;

	public static void SetGold(int amount) {
		PlayerPrefs.SetInt("gold", amount);
	}

	public static void SetGem(int amount) {
		PlayerPrefs.SetInt("gem", amount);
	}

	public static void AddGold(int amount) {
		AddGold(amount, false);
	}

	public static void AddGold(int amount, bool save) {
		SetGold(PlayerPrefs.GetInt("gold", 0) + amount);
		if (save)
			PlayerPrefs.Save();
	}

	public static void AddGem(int amount) {
		SetGem(PlayerPrefs.GetInt("gem", 0) + amount);
	}

	/// <summary>
	/// Only the stars above those already saved for the level earn stat points, so call it before
	/// the new star count is saved.
	/// </summary>
	public static void AddLevelStatPoints(int level, string worldId, int stars) {
		int newStars = stars - DungeonManager.instance.GetLevelSave(level, worldId);
		PlayerPrefs.SetInt("statPoints", PlayerPrefs.GetInt("statPoints", 0) + newStars);
	}
}
