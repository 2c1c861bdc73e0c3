/*
 * Wires free-gold buttons to a Tapjoy offer wall or to a confirm popup whose Yes answer plays a
 * rewarded video through AdsManager.
 */
using UnityEngine;

public class FreeGoldButton : MonoBehaviour {
	public TapJoy tapjoy;
	public static ButtonAction actionOK;

	void Start() {
		if(GameObject.Find("TapjoyManager") != null)
		{
			tapjoy = GameObject.Find("TapjoyManager").GetComponent<TapJoy>();
		}
		// Checked second, so when both manager objects exist the Android one's TapJoy wins.
		if(GameObject.Find("TapjoyAndroidManager") != null)
		{
			tapjoy = GameObject.Find("TapjoyAndroidManager").GetComponent<TapJoy>();
		}
	}

	public void FreeGold() {
		tapjoy.ShowOfferWall();
	}

	public void FreeGoldVungle() {
		// actionOK is static, so each call replaces the action that any earlier popup set up.
		actionOK = new ButtonAction();
		actionOK.Init(GameObject.Find("ButtonFreeGoldVungle"), "ShowVideo", null);

		string message = string.Format(Localization.instance.Get("STR_MAT_WATCH_VIDEO_QUESTION"), Constants.VUNGLE_GOLD_REWARD);
		PopUpManager.GetInstance().Show(Localization.instance.Get("STR_MAT_WATCH_VIDEO_TITLE"), message, PopUpManager.PopUpButtons.YesNo, actionOK);
	}

	public void FreeGoldVungleInGame() {
		actionOK = new ButtonAction();
		// Targets this object, so Yes calls ShowVideo here rather than on the menu's
		// ButtonFreeGoldVungle object.
		actionOK.Init(this.gameObject, "ShowVideo", null);

		string message = string.Format(Localization.instance.Get("STR_MAT_WATCH_VIDEO_QUESTION"), Constants.VUNGLE_GOLD_REWARD);
		PopUpManager.GetInstance().Show(Localization.instance.Get("STR_MAT_WATCH_VIDEO_TITLE"), message, PopUpManager.PopUpButtons.YesNo, actionOK);
	}

	public void ShowVideo() {
		AdsManager.ShowRewardedVideo ();
	}
}
