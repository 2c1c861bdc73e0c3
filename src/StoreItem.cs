using UnityEngine;

/// <summary>
/// An item on the store page. Its quantity is read from PlayerPrefs under itemQtKey and its equipped
/// slot is kept under its id; a click hands it to the item slots.
/// </summary>
public class StoreItem : MonoBehaviour {
	public enum ItemType { Consumable, Accessory }

	public string itemID;
	public string itemQtKey;
	public ItemType type;
	public int itemLevel;

	public int consumableCurrentQt;
	public float consumableDuration;
	public bool consumableWholeLevel;
	public bool consumableIsPotion;
	public StatModifier consumableModifier;
	public StatModifierByLevel accessoryModifier;

	public GameObject consumableEffect;
	public float consumableEffectOffsetY;
	public AudioClip consumableAudioEffect;

	public UILabel buyButtonLabel;

	void Awake() {
		consumableCurrentQt = PlayerPrefs.GetInt(itemQtKey, consumableCurrentQt);
	}

	public void EquipItem(int slot) {
		PlayerPrefs.SetInt(itemID + "_slot", slot);
	}

	public void UnEquipItem() {
		PlayerPrefs.SetInt(itemID + "_slot", -1);
		UpdateBuyButton();
	}

	public void UpdateBuyButton() {
		bool equipped = PlayerPrefs.GetInt(itemID + "_slot", -1) >= 0;
		buyButtonLabel.text = Localization.instance.Get(equipped ? "STR_EQUIPPED" : "STR_EQUIP");
	}

	void OnClick() {
		GameObject.Find("ItemSlots").GetComponent<ItemSlots>().SelectConsumable(this);
	}
}
