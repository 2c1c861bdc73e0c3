/*
 * Runs the store screen shown between levels. The screen switches between an item page and a skill
 * page, lights one tab button for the current section, and tells the item panel's StoreScroll
 * which section to snap to. Awake and Start remove buttons that the build flags rule out, shrink
 * the tab row on narrow screens, and open the skill page when the first-game key is still 0. Every
 * Show method follows the same order: set the fades, record currentState, swap the two store
 * roots, light one tab, then hide the back button while the "paused" pref is 1. NextButton reads
 * currentState and "paused" to decide what the continue action does.
 */
using UnityEngine;
using PlayPhone;


public class Store : MonoBehaviour {

	public GameObject itemStore; //this store holds all items
	public GameObject skillStore; //skill store for page 1 stuff
	/// <summary>
	/// Found by name in Start. ShowItemStore checks it for null because it may be called before
	/// Start has run.
	/// </summary>
	private TutorialController tutorialCtrl;
	/// <summary>
	/// Assigned in Start. ShowSkillStore needs it, so the first-game call at the end of Start must
	/// stay after this assignment.
	/// </summary>
	private StoreSkill storeSkill;
	/// <summary>
	/// The "_Main Camera" object. NextButton sends ResumeGame to it.
	/// </summary>
	private GameObject globalsTarget;

    public Transform buttonsGrid;

    public GameObject ButtonShop;
    public GameObject ButtonSkills;
    public GameObject ButtonPotions;
    public GameObject ButtonElements;
    public GameObject ButtonArmor;
    public GameObject ButtonWeapons;
    public GameObject ButtonPermanentEquipment;
    public GameObject ButtonCurrency;
    public GameObject ButtonGems;

    public GameObject freeGoldButton;
    public GameObject freeGemButton;

    public GameObject backButton;

    public GameObject fadeRight;
    public GameObject fadeLeft;
    public GameObject[] inGameHUD;

    /// <summary>
    /// Destroyed in Start only for the PlayPhone IAP build, after which itemsGrid is laid out
    /// again.
    /// </summary>
    public GameObject[] notInPlayphone;
    public UIGrid itemsGrid;

    /// <summary>
    /// Eight slots, filled by GetButtonsArray. ButtonShop is not among them; the gold page lights
    /// ButtonCurrency.
    /// </summary>
    private GameObject[] StoreButtons = new GameObject[8];

    private enum shopState { ItemShop, SkillShop }
    /// <summary>
    /// Written by every Show method. NextButton reads it to choose between going on to the skill
    /// page and resuming the game.
    /// </summary>
    private shopState currentState;
    
    /// <summary>
    /// Awake runs before Start. Because of that, the free-gold button is already hidden when Start
    /// builds the button array and lays out the rows.
    /// </summary>
    void Awake()
    {

        if (Constants.PAID_VERSION) {
            freeGoldButton.SetActive(false);
            // Lays the tab grid out again now that one of its children is hidden.
            buttonsGrid.GetComponent<UIGrid>().Reposition();
        } 

        if (!Constants.TAPJOY_OFFERS) {
            freeGemButton.SetActive(false);
        }

    }

    void Start () {
        // Must run before CheckButtonScale. An empty StoreButtons array would leave every slot
        // null, and no button would be scaled.
        GetButtonsArray();
        CheckButtonScale();

        globalsTarget = GameObject.Find("_Main Camera");
        storeSkill = skillStore.GetComponent<StoreSkill>();
        tutorialCtrl = GameObject.Find("Tutorial").GetComponent<TutorialController>();

        if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.Mock || Constants.IAP_VERSION == Constants.IAP_VERSIONS.IAPAble) {
            if (GameObject.Find("ButtonFreeGold") != null)
            {
                // DestroyImmediate removes the object at once, not at the end of the frame.
                DestroyImmediate(GameObject.Find("ButtonFreeGold"));
            }
           
        }

        if (Constants.IAP_VERSION == Constants.IAP_VERSIONS.PlayPhone) {
            foreach (GameObject notInPlayphoneButton in notInPlayphone) {
                // Immediate destruction lets the Reposition call below lay out the grid without
                // these children in the same frame.
                DestroyImmediate(notInPlayphoneButton);
            }
            itemsGrid.Reposition();
        }

        // Clears the pause flag on entry. The Show methods below therefore show the back button
        // unless something sets "paused" to 1 later.
        PlayerPrefs.SetInt("paused", 0);
        backButton.SetActive(true);

        //test to see if it is the first game that we've played
        //if it is, we're going to show the skill store first
        if (PlayerPrefs.GetInt(Constants.FIRST_GAME_KEY, 0) == 0) {
            //show skill store
            ShowSkillStore();
        }

	}


    /// <summary>
    /// Acts only when the camera aspect is at or below ASPECT_RATIO_3_4. In that case it narrows
    /// the grid cells to 61, moves the grid to y -13, and scales each filled StoreButtons slot to
    /// 0.6 on x and y. Wider screens keep the default layout.
    /// </summary>
    public void CheckButtonScale() {

        Vector4 Clip = GameObject.Find("01PanelItems").GetComponent<UIPanel>().clipRange;
        Clip.Set(GameObject.Find("01PanelItems").GetComponent<UIPanel>().clipRange.x, 0, GameObject.Find("01PanelItems").GetComponent<UIPanel>().clipRange.z, GameObject.Find("01PanelItems").GetComponent<UIPanel>().clipRange.w);

        float CameraAspectRatio = GameObject.Find("_Main Camera").GetComponent<Camera>().aspect;

        float ButtonScale = 0.6f;

        if (CameraAspectRatio <= Constants.ASPECT_RATIO_3_4) { /// iphone 3gs, iphone4, ipad1 and others that certainly have smaller resolution

            buttonsGrid.GetComponent<UIGrid>().cellWidth = 61;
            buttonsGrid.GetComponent<UIGrid>().Reposition();
            // The Vector2 converts implicitly to a Vector3, so z becomes 0 here.
            buttonsGrid.localPosition = new Vector2(buttonsGrid.localPosition.x, -13);

            for (int i = 0; i < StoreButtons.Length; i++) {

                // In the paid build slot 7 is never filled, so it is skipped.
                if (StoreButtons[i] != null) {
                    StoreButtons[i].transform.localScale = new Vector3(ButtonScale, ButtonScale, 1);
                }
                
            }

        }

    }




	/// <summary>
	/// Unlike the item pages, this page calls ActivateFade(false), which moves the side fades away.
	/// It also refreshes the skill detail panel through storeSkill.
	/// </summary>
	public void ShowSkillStore() {
		currentState = shopState.SkillShop;
		itemStore.SetActive(false);
		skillStore.SetActive(true);
		SetButtonActive (ButtonSkills);
        storeSkill.ShowDetailSkillPanel();
		ActivateFade(false);
		if (PlayerPrefs.GetInt("paused") == 1) {
			Debug.Log("paused");
			backButton.SetActive(false);
		}
		else {
			backButton.SetActive(true);
		}
	}

	/// <summary>
	/// Opens the item page on the potions tab. The panel snaps only once the tutorial key is above
	/// 8; with a value of 8 or less the scroll position is left as it is. fromGame is passed
	/// through to SnapToSequence. Tutorial step 9 is shown last, and only when tutorialCtrl exists.
	/// </summary>
	public void ShowItemStore(bool fromGame) {

		ActivateFade(true);

		currentState = shopState.ItemShop;
		itemStore.SetActive(true);
		skillStore.SetActive(false);
		SetButtonActive (ButtonPotions);


        if (PlayerPrefs.GetInt(Constants.TUTORIAL_KEY, 0) > 8) {
            GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToSequence(fromGame);
        }

        if (PlayerPrefs.GetInt("paused") == 1)
        {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else {
            backButton.SetActive(true);
        }
		
		//down here to stop errors
		//store is called before the tutorial controller exists
		if (tutorialCtrl != null) {
			tutorialCtrl.ShowTutorial(9);
		}

		
	}

	/// <summary>
	/// Each ShowItemStoreAndSnapTo method pairs one tab button with the matching StoreScroll snap.
	/// Unlike ShowItemStore, they snap regardless of the tutorial key and never trigger a tutorial
	/// step.
	/// </summary>
	public void ShowItemStoreAndSnapToElements() {
		
		ActivateFade(true);
		
		currentState = shopState.ItemShop;
		itemStore.SetActive(true);
		skillStore.SetActive(false);
		SetButtonActive (ButtonElements);
		GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToElements();

        if (PlayerPrefs.GetInt("paused") == 1) {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else {
            backButton.SetActive(true);
        }

	}

	public void ShowItemStoreAndSnapToPermanent() {
		
		ActivateFade(true);
		
		currentState = shopState.ItemShop;
		itemStore.SetActive(true);
		skillStore.SetActive(false);
		SetButtonActive (ButtonPermanentEquipment);
		GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToPermanentItems();

        if (PlayerPrefs.GetInt("paused") == 1) {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else {
            backButton.SetActive(true);
        }

	}


	public void ShowItemStoreAndSnapToWeapons() {
		
		ActivateFade(true);
		
		currentState = shopState.ItemShop;
		itemStore.SetActive(true);
		skillStore.SetActive(false);
		SetButtonActive (ButtonWeapons);
		GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToWeapons();

         if (PlayerPrefs.GetInt("paused") == 1) {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else {
            backButton.SetActive(true);
        }
		
		
	}


    public void ShowItemStoreAndSnapToArmor() {
		
		ActivateFade(true);
		
		currentState = shopState.ItemShop;
		itemStore.SetActive(true);
		skillStore.SetActive(false);
        SetButtonActive (ButtonArmor);
		GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToArmor();

         if (PlayerPrefs.GetInt("paused") == 1) {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else {
            backButton.SetActive(true);
        }

		
	}


    public void ShowItemStoreAndSnapToPotions() {
		
		ActivateFade(true);
		
		currentState = shopState.ItemShop;
		itemStore.SetActive(true);
		skillStore.SetActive(false);
        SetButtonActive (ButtonPotions);
		GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToPotions();

         if (PlayerPrefs.GetInt("paused") == 1) {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else {
            backButton.SetActive(true);
        }

		
	}

	public void ShowItemStoreAndSnapToGold() {
		
		ActivateFade(true);
		
		currentState = shopState.ItemShop;
		itemStore.SetActive(true);
		skillStore.SetActive(false);
        SetButtonActive (ButtonCurrency);
		GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToGold();

        if (PlayerPrefs.GetInt("paused") == 1) {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else {
            backButton.SetActive(true);
        }

		
	}

    /// <summary>
    /// In the paid build ButtonGems is not in StoreButtons. SetButtonActive then finds no slot with
    /// its name and disables every tab.
    /// </summary>
    public void ShowItemStoreAndSnapToGem() {
		
		ActivateFade(true);
		
		currentState = shopState.ItemShop;
		itemStore.SetActive(true);
		skillStore.SetActive(false);
        SetButtonActive (ButtonGems);
		GameObject.Find("01PanelItems").GetComponent<StoreScroll>().SnapToGem();

        if (PlayerPrefs.GetInt("paused") == 1) {
            Debug.Log("paused");
            backButton.SetActive(false);
        }
        else {
            backButton.SetActive(true);
        }

		
	}

	/// <summary>
	/// Refills StoreButtons on each call, then enables the one slot whose name equals the given
	/// button's name and disables the rest. For example, ButtonArmor enables slot 3 and disables
	/// slots 0–2 and 4–7. Null slots are skipped.
	/// </summary>
	private void SetButtonActive(GameObject button) {

        GetButtonsArray();

        for (int i = 0; i < StoreButtons.Length; i++) {

            if (StoreButtons[i] != null) {
                if (StoreButtons[i].name != button.name) {
                    StoreButtons[i].GetComponent<UIButtonState>().SetEnable(false);
                }
                else {
                    StoreButtons[i].GetComponent<UIButtonState>().SetEnable(true);
                }
            }
        }
	}

	/// <summary>
	/// On the item page while paused, it resumes the game and clears the flag. On the item page
	/// when not paused, it moves on to the skill page. On the skill page, it resumes, marks the
	/// level as started, and clears the flag.
	/// </summary>
	private void NextButton() {

        switch (currentState) {

            case shopState.ItemShop:

				if (PlayerPrefs.GetInt("paused") == 1) 
				{
					globalsTarget.SendMessage ("ResumeGame");
					PlayerPrefs.SetInt ("paused", 0);
				}
				else 
				{
					ShowSkillStore();
				}
				
				break;

			

			case shopState.SkillShop:
				globalsTarget.SendMessage ("ResumeGame");
				// WorldGrid.LoadLevelButton sets this back to false before the next level loads.
				Profile.levelHasStarted = true;
				PlayerPrefs.SetInt ("paused", 0);
				break;
			
         
        }

	}

    /// <summary>
    /// The slot order fixes which button each index holds. Slot 7 is assigned only outside the paid
    /// build, so there it stays null.
    /// </summary>
    private void GetButtonsArray() {
        StoreButtons[0] = ButtonPotions;
        StoreButtons[1] = ButtonElements;
   	    StoreButtons[2] = ButtonWeapons;
   	    StoreButtons[3] = ButtonArmor;
        StoreButtons[4] = ButtonPermanentEquipment;
        StoreButtons[5] = ButtonCurrency;
        StoreButtons[6] = ButtonSkills;
        
        if (!Constants.PAID_VERSION) {
            StoreButtons[7] = ButtonGems;
        }
        
        
    }
	
	/// <summary>
	/// Item pages anchor both fades at a relative y offset of 0. The skill page sets 10, moving
	/// them away from their anchor position.
	/// </summary>
	private void ActivateFade(bool activated) {
		
		if (activated) {
			fadeRight.GetComponent<UIAnchor>().relativeOffset.y = 0;
			fadeLeft.GetComponent<UIAnchor>().relativeOffset.y = 0;
			
		}
		else {
			fadeRight.GetComponent<UIAnchor>().relativeOffset.y = 10;
			fadeLeft.GetComponent<UIAnchor>().relativeOffset.y = 10;
			
			
		}
		
		
	}

    private void NextpeerDashboard() {
      
    }


}
