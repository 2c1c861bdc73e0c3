using UnityEngine;

/// <summary>
/// Counts progress per challenge type in PlayerPrefs and pays the current challenge once its goal is
/// reached. The current challenge (type, goal, reward) is set on the component.
/// </summary>
public class ChallengeManager : MonoBehaviour {
	public static ChallengeManager instance;

	public int challengeType;
	public int goal = 1;
	public int rewardGold;
	public int rewardGems;
	public string descriptionKey;

	void Awake() {
		instance = this;
	}

	public void AddCount(int amount, int type) {
		PlayerPrefs.SetInt("challengeCount" + type, PlayerPrefs.GetInt("challengeCount" + type, 0) + amount);
	}

	int Progress() {
		return PlayerPrefs.GetInt("challengeCount" + challengeType, 0);
	}

	/// <summary>
	/// Pays at most once per challenge: the paid one is remembered by its description key.
	/// </summary>
	public void CheckProgress() {
		if (Progress() < goal || PlayerPrefs.GetString("challengePaid", string.Empty) == descriptionKey)
			return;
		PlayerPrefs.SetString("challengePaid", descriptionKey);
		Localization loc = Localization.instance;
		PopUpManager.GetInstance().ShowChallengeMessage(loc.Get("STR_CHALLENGE_COMPLETE"), loc.Get(descriptionKey), PopUpManager.PopUpButtons.OK, null, string.Empty, rewardGold, rewardGems);
		Profile.AddGold(rewardGold);
		Profile.AddGem(rewardGems);
		PlayerPrefs.Save();
	}

	public void ShowCurrent() {
		Localization loc = Localization.instance;
		string message = loc.Get(descriptionKey) + "\n" + System.Math.Min(Progress(), goal) + "/" + goal;
		PopUpManager.GetInstance().ShowChallengeMessage(loc.Get("STR_CHALLENGE"), message, PopUpManager.PopUpButtons.OK, null, string.Empty, rewardGold, rewardGems);
	}
}
