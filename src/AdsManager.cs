/*
 * Gates ad display behind the paid-version and ads flags, counts interstitial requests in
 * PlayerPrefs, and records in type whether the last request was an interstitial or a rewarded
 * video.
 */
using UnityEngine;
using Heyzap;

public class AdsManager : MonoBehaviour
{
    public enum Type
    {
        showad,
        freegold
    }

    /// <summary>
    /// Static and shared by all callers, so type reports whichever kind of ad was requested last.
    /// </summary>
    private static Type m_type = Type.showad;
    public static Type type
    {
        get
        {
            return m_type;
        }
    }


    public static void ShowAds(string placement)
    {
        if (Constants.PAID_VERSION) return;

        if (!Constants.SHOW_ADS)
            return;

        int totalMatches = PlayerPrefs.GetInt("totalMatches", 0);
        m_type = Type.showad;

        bool adShown = false;
        // totalMatches is read before the increment, so the first two calls (counts 0 and 1)
        // request nothing and each later call requests.
        if (totalMatches > 1 && totalMatches % 1 == 0 && !adShown)
        {
            PlayhavenPlugin.instance.Request(placement);
            adShown = true;
        }

        totalMatches++;
        PlayerPrefs.SetInt("totalMatches", totalMatches);
        PlayerPrefs.Save();
    }

    public static void ShowRewardedVideo()
    {
        if (Constants.PAID_VERSION) return;

        if (!Constants.SHOW_ADS)
            return;

        m_type = Type.freegold;
        if (HZVideoAd.isAvailable())
        {
            HZVideoAd.show();
        }
        else
        {
            HZVideoAd.fetch();
            PopUpManager.GetInstance().Show(Localization.instance.Get("STR_MAT_WATCH_VIDEO_TITLE"), Localization.instance.Get("STR_MAT_VIDEO_NOT_AVAILABLE"), PopUpManager.PopUpButtons.OK);
        }
    }

}
