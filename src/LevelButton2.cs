using UnityEngine;

/// <summary>
/// A level on the shared level grid: a click on an open one selects its level. The level index is
/// read from the parent's name, "03.levelButton_03" being the third level.
/// </summary>
public class LevelButton2 : LevelButton {
	public WorldGrid worldGrid;

	void OnClick() {
		if (unlocked) {
			int levelIndex = int.Parse(transform.parent.name.Substring(1, 1)) - 1;
			worldGrid.SelectLevel(levelIndex);
			PlayerPrefs.SetInt("lastLevelIndex", levelIndex);
			PlayerPrefs.Save();
		}
	}
}
