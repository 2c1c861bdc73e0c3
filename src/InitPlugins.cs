using System;
using UnityEngine;
using Heyzap; 

/// <summary>
/// Runs once at startup: chooses the language, wires both ad listeners, restores gold and gems,
/// starts analytics, then leaves for the first scene.
/// </summary>
public class InitPlugins : MonoBehaviour
{
	public float[] introLabelDelay = new float[3];
    public string language = "English";	
	[HideInInspector]
    public GameObject intro;
    [HideInInspector]
	public UILabel introLabel;
    [HideInInspector]
	public GameObject introTapLabel;
    [HideInInspector]
	public GameObject loading;
    bool introDone = false;
	#region UNITY AWAKE/AWAKE
	void Awake() 
    {
        // Matches any Portuguese variant by substring; every other system language keeps the
        // inspector value.
        if (Application.systemLanguage.ToString().Contains("Portuguese"))
        {
            language = "Portuguese";
        }
        // Written on every launch, so a stored choice is always replaced by the detected or
        // inspector language.
        PlayerPrefs.SetString("Language", language);
    }

	// Use this for initialization
	void Start () 
    {
        if (Constants.CHEATS_ON)
        {
            for (int w = 0; w < 6; w++)
            {
                for (int i = 0; i < 10; i++)
                {
                    // With i from 0 to 9 the key only reads "level_0" + i for one-digit levels,
                    // e.g. "level_07_world_003"; w runs 0 to 5.
                    PlayerPrefs.SetInt("level_0" + i + "_world_00" + w, 3);
                }
            }
        }

        // Initialize Heyzap SDK
        // For the vungle free gold and the cross-promo interstitial ads
        HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_DISABLE_AUTOMATIC_FETCHING);
        // HZVideoAd.Fetch() - Fetches a looping video ad.  Only used with the Advanced SDK.
        HZVideoAd.fetch();
        // HZVideoAd.setDisplayListener(AdDisplayListener listener) - Sets a listener for ad show/hide/failures.
        HZVideoAd.setDisplayListener((state, tag) => {
                // Automatic fetching is off, so a new video is fetched after each show or failure
                // or the next request has nothing ready.
                if (state == "failed" || state == "show")
                {
                    // Whenever an ad is shown or an error has occurs, we want to fetch a new ad.
			        HZVideoAd.fetch();
                }

                if (state == "audio_starting")
                {
                    // Mute your game's audio here.
                    AudioListener.pause = true;
			    }
			    if (state == "audio_finished")
                {
                    // Unmute your game's audio here.
                    AudioListener.pause = false;
			    }
                // The reward is paid only on "hide" and only when the request was for free gold,
                // so interstitial closes pay nothing.
                if (state == "hide" && AdsManager.type == AdsManager.Type.freegold)
                {
                    Profile.AddGold(Constants.VUNGLE_GOLD_REWARD);
                    // The camera may not exist in every scene; the message is optional for the
                    // receiver too.
                    if(GameObject.Find("_Main Camera") != null)
                        GameObject.Find("_Main Camera").SendMessage("UpdateGoldUI", SendMessageOptions.DontRequireReceiver);
                    PopUpManager.GetInstance().Show(
                        Localization.instance.Get("STR_MAT_WATCH_VIDEO_TITLE"), 
                        string.Format(Localization.instance.Get("STR_MAT_WATCH_VIDEO_REWARD"), Constants.VUNGLE_GOLD_REWARD), 
                        PopUpManager.PopUpButtons.Cancel
                    );
			    }
                // If the video ad failed to display
                if (state == "failed")
                {
                    if (AdsManager.type ==  AdsManager.Type.freegold)
                        PopUpManager.GetInstance().Show(
                            Localization.instance.Get("STR_MAT_WATCH_VIDEO_TITLE"), 
                            Localization.instance.Get("STR_MAT_VIDEO_NOT_AVAILABLE"), 
                            PopUpManager.PopUpButtons.Cancel
                        );
                    // When a video fails while the last request was a plain ad, it falls back to an
                    // interstitial ad.
                    if (AdsManager.type == AdsManager.Type.showad)
                        HZInterstitialAd.show();
                }
            }
        );
        // HZInterstitialAd.Fetch() - Fetches a interstitial ad.  Only used with the Advanced SDK.
        HZInterstitialAd.fetch();
        // HZInterstitialAd.setDisplayListener(AdDisplayListener listener) - Sets a listener for ad show/hide/failures.
        HZInterstitialAd.setDisplayListener((state, tag) => {
                // Refetches with the same tag so the next show for that placement has an ad
                // loaded.
                if (state == "failed" || state == "show")
                {
                    // Whenever an ad is shown or an error has occurs, we want to fetch a new ad.
                    HZInterstitialAd.fetch(tag);
                }

                if (state == "audio_starting")
                {
                    // Mute your game's audio here.
                    AudioListener.pause = true;
                }
                if (state == "audio_finished")
                {
                    // Unmute your game's audio here.
                    AudioListener.pause = false;
                }
            }
        );

        
        // Falls back to the start amounts only when the keys were never saved, then saves so they
        // persist.
        Profile.SetGold(PlayerPrefs.GetInt("gold", Constants.START_GOLD_AMOUNT));
        Profile.SetGem(PlayerPrefs.GetInt("gem", Constants.START_GEM_AMOUNT));
        PlayerPrefs.Save();
        PushNotificationsAndroid.instance.clearLocalNotifications();

		// Initialize Google Analytics
		EasyAnalytics.Instance.trackerWithTrackingId(Constants.GOOGLE_ANALYTICS_ANDROID_ID);
        EasyAnalytics.Instance.setStartSession(true);
        EasyAnalytics.Instance.sendView("/DemonsAndDungeons");

        // Keep game awake on all scenes!
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // Must run last: loading a level ends this scene, so anything set up after it would belong
        // to the next scene.
        LoadGame();
	}
    void LoadGame()
    {
        loading.SetActive(true);
		intro.SetActive(false);
        
        // Reset on every launch, so the lock never carries over between sessions.
        PlayerPrefs.SetInt(Constants.TOURNAMENT_DRAW_LOCKED_KEY, 0);
        // A zero or missing first-game flag sends a new player straight into the first dungeon
        // instead of the menu.
        if(PlayerPrefs.GetInt(Constants.FIRST_GAME_KEY, 0) == 0)
            Application.LoadLevel("dungeon 1");
        else
            Application.LoadLevel("menu_new");
    }
	#endregion
}
