using UnityEngine;

/// <summary>
/// Sends Escape or Space to the open popup, forge or about panel's back button, otherwise to any
/// tagged back button, otherwise to pause.
/// </summary>
public class BackButtonHandler : MonoBehaviour
{
	GameObject popUp;
	GameObject forge;
	GameObject about;
	GameObject pauseButton;
	GameObject tutorial;

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space))
		{
			// Looked up on each key press, so panels created or destroyed since the last press are
			// still found.
			popUp = GameObject.Find("PopUp");
			forge = GameObject.Find("ItemForge");
			about = GameObject.Find("Panel_about");
			pauseButton = GameObject.Find("btnPause");

			//Check if popup is active
			if (popUp != null && popUp.activeSelf)
			{
				SendClick(FindFirstChildActiveBackButton(popUp));
			}
			//Check if forge is active
			else if (forge != null && forge.activeSelf)
			{
				SendClick(FindFirstChildActiveBackButton(forge));
			}
			//Check if about is active
			else if(about != null && about.activeSelf)
			{
				SendClick(FindFirstChildActiveBackButton(about));
			}
			//Else find back button and send click or pause
			else
			{
				GameObject backButton = GameObject.FindWithTag("BackButton");
				//Check for back button
				if (backButton != null)
				{
					SendClick(backButton);
				}
				//Pause button
				else if (pauseButton != null && Time.timeScale != 0)
				{
					SendClick(pauseButton);
				}
			}
		}
	}

	// A panel without an active back button gets no click.
	private void SendClick(GameObject button)
	{
		if (button != null)
			button.SendMessage("Send", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Returns the first active BackButton-tagged transform under go, go included, in hierarchy
	/// order, or null when none is found.
	/// </summary>
	private GameObject FindFirstChildActiveBackButton(GameObject go)
	{
		foreach (Transform trans in go.transform.GetComponentsInChildren<Transform>())
		{
			if (trans.tag == "BackButton" && trans.gameObject.activeSelf)
			{
				return trans.gameObject;
			}
		}

		return null;
	}
}
