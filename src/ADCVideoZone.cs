/*
 * Pairs an ad zone id string with a zone type naming a menu and its skip or no-reward variant,
 * both set together by the constructor.
 */
using UnityEngine;

public enum ADCVideoZoneType {
	MainMenu,
	OptionsMenu,
	SkipMainMenu,
	SkipOptionsMenu,
	NoRewardMainMenu,
	NoRewardOptionMenu,
	NoRewardSkipMainMenu,
	NoRewardSkipOptionMenu,
}

public class ADCVideoZone {
	public ADCVideoZoneType zoneType = ADCVideoZoneType.MainMenu;
	public string zoneId = string.Empty;
	
	public ADCVideoZone(string newZoneId, ADCVideoZoneType newVideoZoneType) {	
		this.zoneId = newZoneId;
		this.zoneType = newVideoZoneType;
	}
}
