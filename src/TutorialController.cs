using UnityEngine;

/// <summary>
/// Shows each tutorial step once and keeps the highest step shown under TUTORIAL_KEY.
/// </summary>
public class TutorialController : MonoBehaviour {
	public GameObject panel;
	public UILabel label;

	public void ShowTutorial(int step) {
		if (PlayerPrefs.GetInt("tutorialShown" + step, 0) == 1)
			return;
		PlayerPrefs.SetInt("tutorialShown" + step, 1);
		if (step > PlayerPrefs.GetInt(Constants.TUTORIAL_KEY, 0))
			PlayerPrefs.SetInt(Constants.TUTORIAL_KEY, step);
		label.text = Localization.instance.Get("STR_TUTORIAL_" + step);
		panel.SetActive(true);
	}
}
