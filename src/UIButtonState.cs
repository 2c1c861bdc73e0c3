using UnityEngine;

/// <summary>
/// Lit or dimmed look of a store category button.
/// </summary>
public class UIButtonState : MonoBehaviour {
	public Color dimmed = new Color(0.5f, 0.5f, 0.5f);

	public void SetEnable(bool on) {
		GetComponent<UISprite>().color = on ? Color.white : dimmed;
	}
}
