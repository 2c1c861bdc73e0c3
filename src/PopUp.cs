using UnityEngine;

public class PopUp : MonoBehaviour {
	
	private PopUpManager popUpManager;
	
	public float tempWidth;
	private bool withAction = false;
	private ButtonAction confirmationAction;

	public UILabel titleLabel;
	public UILabel descriptionLabel;
	public GameObject okButton;
	public GameObject yesButton;
	public GameObject noButton;
	public GameObject cancelButton;

	// The popup starts closed; PopUpManager opens it.
	void Awake(){
		popUpManager = PopUpManager.GetInstance();
		popUpManager.popUp = this;
		gameObject.SetActive(false);
	}

	public void CreatePopUp(string title, string description, float width)
	{		
	}	

	public void CreateFrame(float frameWidth, float frameHeight)
	{
	}
	

	/// <summary>
	/// Manda a PopUp criar a janela, onde tb tem os parametros
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="description">Description.</param>
	/// <param name="width">Width.</param>
	/// <param name="textOffset">Text offset.</param>
	/// <param name="action">Action.</param>
	public void CreatePopUpButtons(string title, string description, float width, float textOffset, ButtonAction action)
	{
		// Marks a pending confirmation action. The overload below neither sets nor clears this
		// flag, so only OnDismiss resets it.
		withAction = true;
		confirmationAction = action;

		CreatePopUpButtons(title, description, width, textOffset);
	}

	public void CreatePopUpButtons(string title, string description, float width, float textOffset){
		titleLabel.text = title;
		descriptionLabel.text = description;
	}


	public void OnSelectSoundClick()
	{
		OnSelect();
	}

	public void OnSelect()
	{
	}
	
	public void OnDismiss () {
		if (withAction) {
			// Only the flag is reset; confirmationAction keeps its value.
			withAction = false; 
		}
		gameObject.SetActive(false);
	}
	
	//Chamar esse metodo do objeto spawnado
	// The popup closes before the action runs, so a popup the action opens stays on screen.
	public void Confirm () {
		Debug.Log ("Confirm");
		ButtonAction action = withAction ? confirmationAction : null;
		OnDismiss();
		if (action != null)
			action.Send();
	}
}
