using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour {

	#region Atributos
	[SerializeField] private GameObject debugButton;

	int teste;
	#endregion

	void Start() {

		Destroy (debugButton);

		// Notifications default to on when never saved. Both paths clear pending notifications; only
		// with notifications on is the reminder scheduled again, so menu visits do not stack them.
		if (PlayerPrefs.GetInt ("NOTIFICATIONS_ON", 1) == 1) {
			PushNotificationsAndroid.instance.clearLocalNotifications ();//Clear all on start
			PushNotificationsAndroid.instance.scheduleLocalNotification (Localization.instance.Get("STR_NOTIFICATION_WOSH"), 72000 );
		} else {
			PushNotificationsAndroid.instance.clearLocalNotifications();
		}

		StartCoroutine (ShowDailyReward ());

    }
    #region temporarios




    private IEnumerator ShowDailyReward()
    {
		// Waits until any popup on screen closes so the bonus does not overlap it.
		yield return new WaitForSeconds(0.15f);
		PopUpManager pop = PopUpManager.GetInstance();
		
		while(pop.inScreen)
			yield return null;
		
		if(utils.CheckForTomorrow(true)){
			Localization loc = Localization.instance;
			PopUpManager.GetInstance().ShowChallengeMessage(loc.Get("STR_DAILY_BONUS"), loc.Get("STR_DAILY_BONUS_MESSAGE"), PopUpManager.PopUpButtons.OK, null, string.Empty, 100, 0);
			// Gold is added right after the popup is shown, without waiting for OK.
			Profile.AddGold(100, true);
		}
		yield return null;
    }

	private void ChallengeShowCurrent(){
		ChallengeManager.instance.ShowCurrent();
	}

    private void DEBUGADS()
    {
    }
    #endregion
}
