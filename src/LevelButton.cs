using UnityEngine;

/// <summary>
/// A level on a world card: open or locked, with up to three stars.
/// </summary>
public class LevelButton : MonoBehaviour {
	public UISprite[] stars = new UISprite[3];
	public Color lockedColor = new Color(0.3f, 0.3f, 0.3f);
	public bool unlocked;

	public void SetButtonActive() {
		unlocked = true;
		GetComponent<UISprite>().color = Color.white;
	}

	public void SetButtonInactive() {
		unlocked = false;
		GetComponent<UISprite>().color = lockedColor;
		AddStars(0);
	}

	public void AddStars(int count) {
		for (int i = 0; i < stars.Length; i++)
			stars[i].enabled = i < count;
	}
}
