using UnityEngine;

/// <summary>
/// Opens the scene's PopUp with a title, a text and the buttons asked for. The PopUp registers itself
/// here when it wakes.
/// </summary>
public class PopUpManager {
	public enum PopUpButtons { OK, YesNo, Cancel }

	static PopUpManager instance;
	public PopUp popUp;

	public static PopUpManager GetInstance() {
		if (instance == null)
			instance = new PopUpManager();
		return instance;
	}

	public bool inScreen {
		get { return popUp != null && popUp.gameObject.activeSelf; }
	}

	public void Show(string title, string message, PopUpButtons buttons) {
		Show(title, message, buttons, null);
	}

	public void Show(string title, string message, PopUpButtons buttons, ButtonAction action) {
		Show(title, message, buttons, action, string.Empty, 0f);
	}

	/// <summary>
	/// reward, when not empty, is a line shown under the message.
	/// </summary>
	public void Show(string title, string message, PopUpButtons buttons, ButtonAction action, string reward, float textOffset) {
		popUp.gameObject.SetActive(true);
		popUp.okButton.SetActive(buttons == PopUpButtons.OK);
		popUp.yesButton.SetActive(buttons == PopUpButtons.YesNo);
		popUp.noButton.SetActive(buttons == PopUpButtons.YesNo);
		popUp.cancelButton.SetActive(buttons == PopUpButtons.Cancel);
		if (!string.IsNullOrEmpty(reward))
			message += "\n" + reward;
		popUp.CreatePopUpButtons(title, message, popUp.tempWidth, textOffset, action);
	}

	/// <summary>
	/// Shows a challenge or bonus with its reward: the item named, then the gold and gems amounts.
	/// </summary>
	public void ShowChallengeMessage(string title, string message, PopUpButtons buttons, ButtonAction action, string item, int gold, int gems) {
		Localization loc = Localization.instance;
		string reward = item;
		if (gold > 0)
			reward += (reward.Length > 0 ? " " : "") + string.Format(loc.Get("STR_REWARD_GOLD"), gold);
		if (gems > 0)
			reward += (reward.Length > 0 ? " " : "") + string.Format(loc.Get("STR_REWARD_GEMS"), gems);
		Show(title, message, buttons, action, reward, 0f);
	}
}
