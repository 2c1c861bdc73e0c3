using UnityEngine;

/// <summary>
/// On the store's item panel: springs the panel so a category's first item sits at its left edge.
/// </summary>
public class StoreScroll : MonoBehaviour {
	public Transform firstPotion;
	public Transform firstElement;
	public Transform firstWeapon;
	public Transform firstArmor;
	public Transform firstPermanentItem;
	public Transform firstGold;
	public Transform firstGem;

	public void SnapToPotions() { SnapTo(firstPotion.localPosition.x); }
	public void SnapToElements() { SnapTo(firstElement.localPosition.x); }
	public void SnapToWeapons() { SnapTo(firstWeapon.localPosition.x); }
	public void SnapToArmor() { SnapTo(firstArmor.localPosition.x); }
	public void SnapToPermanentItems() { SnapTo(firstPermanentItem.localPosition.x); }
	public void SnapToGold() { SnapTo(firstGold.localPosition.x); }
	public void SnapToGem() { SnapTo(firstGem.localPosition.x); }

	/// <summary>
	/// From a game the list opens on the potions, else at its start.
	/// </summary>
	public void SnapToSequence(bool fromGame) {
		if (fromGame)
			SnapToPotions();
		else
			SnapTo(0);
	}

	void SnapTo(float x) {
		SpringPanel.Begin(gameObject, new Vector3(-x, transform.localPosition.y, transform.localPosition.z), 8f);
	}
}
