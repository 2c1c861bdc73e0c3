using System.Collections.Generic;

/// <summary>
/// The slot icon (sprite name) of each item id the store items carry.
/// </summary>
public class IconDictionary {
	public static Dictionary<string, string> consumableID_IconsDct = new Dictionary<string, string> {
		{ "POTION_HEALTH", "icon_potion_health" },
		{ "POTION_STRENGTH", "icon_potion_strength" },
		{ "ELEMENT_FIRE", "icon_element_fire" },
		{ "RING_HEALTH", "icon_ring_health" },
	};
}
