using System;
using UnityEngine;

public class utils {
	/// <summary>
	/// True when no day was saved or the saved day is before today; with save, today is stored.
	/// </summary>
	public static bool CheckForTomorrow(bool save) {
		string today = DateTime.Today.ToString("yyyyMMdd");
		string saved = PlayerPrefs.GetString("lastDay", string.Empty);
		if (save)
			PlayerPrefs.SetString("lastDay", today);
		return string.CompareOrdinal(saved, today) < 0;
	}
}
