using UnityEngine;

// This script is attached to a child of UI Camera with all the widgets
// The widgets are the slot clickable buttons and slot items icon/info/qt  

public class ItemSlots : MonoBehaviour
{
    /// <summary>
    /// Owns the three item slots: equips, unequips and uses items, and keeps modifiers, effects and
    /// slot widgets in step.
    /// </summary>
    GameObject playerTarget = null;
    GameObject globalsTarget = null;
    StatController playerStatCtrl = null;

    [HideInInspector]
    public GameObject closeButton = null;
    [HideInInspector]
    public GameObject itemSlotsGrid = null;

    StoreItem selectedItem = null;  // To be used with a second clicking procedure in the item slot buttons  
    string selectedItemID = null;
           
    StoreItem[] consumableItems = null; // This array holds all available consumable items
                                        // to equip, gathered from the scene's StoreItemCatalog
    bool inGame = false;

    // Item Slots has a max total of slots for itens to be equipped
    public static int ITEM_MAX_SLOTS = 3;

    // These are the items currently equipped
    public StoreItem[] equippedItems = new StoreItem[ITEM_MAX_SLOTS];
    [HideInInspector]
    public UISprite[] equippedItemsIcons = new UISprite[ITEM_MAX_SLOTS];
    [HideInInspector]
    public UILabel[] equippedItemsQtLabel = new UILabel[ITEM_MAX_SLOTS];
    [HideInInspector]
    public UISprite[] equippedItemsQtBg = new UISprite[ITEM_MAX_SLOTS];
    [HideInInspector]
    public GameObject[] equippedItemsBorder = new GameObject[ITEM_MAX_SLOTS];
    TweenColor[] equippedItemsBorderTween = new TweenColor[ITEM_MAX_SLOTS];
    GameObject[] instantiatedEffect = new GameObject[ITEM_MAX_SLOTS];

    /// <summary>
    /// True while a timed or whole-level item is active in that slot; a slot in use cannot be
    /// refilled or used again.
    /// </summary>
    bool[] itemInUse = new bool[ITEM_MAX_SLOTS];

    public TweenPosition panelTween = null;

    GameObject freeGoldButton = null;

    Color colorActive = new Color(1, 1, 1);
    Color colorGreyed = new Color(0.2f, 0.2f, 0.2f);
    Color colorBlack = new Color(0, 0, 0);

    #region SCRIPT BEHAVIOR
    void Awake()
    {
        panelTween = GetComponent<TweenPosition>();

        for (int i = 0; i < ITEM_MAX_SLOTS; i++)
        {
            // Expects every border to be set and to carry a TweenColor, or Awake throws.
            equippedItemsBorderTween[i] = equippedItemsBorder[i].GetComponent<TweenColor>();
        }
    }    
    // Use this for initialization
	void Start () 
    {
        // Reference to player gameobject and it's stat controller
        playerTarget = GameObject.FindWithTag("Player");
        // Reference to global script
        globalsTarget = GameObject.Find("_Main Camera");
        // Stat controller reference
        playerStatCtrl = playerTarget.GetComponent<StatController>();

        // Initialize in use items list
        for (int i = 0; i < itemInUse.Length; i++)
        {
            itemInUse[i] = false;
            equippedItemsBorderTween[i].enabled = false;
        }

        globalsTarget.SendMessage("ShowItemSlots", false);
	}

    #region PUBLIC METHODS
    public void NewGameStarted()
    {
        for (int i = 0; i < ITEM_MAX_SLOTS; i++)
        {
            if (itemInUse[i])
            {
                // Takes off modifiers left from the last run; the items stay equipped.
                RemoveModifier(i);
                itemInUse[i] = false;
            }
        }
    }

    // Update is called once per frame
	void Update () 
    {
        // Call it once to update slot show
        // When starting a new game
        if (!inGame && Time.timeScale > 0)
        {
            // A time scale above zero counts as play; the first frame after a pause refreshes the
            // slots once.
            inGame = true;
            UpdateSlotShow();
        }

        inGame = (Time.timeScale == 0) ? false : true;
   
        // To remove effect when its duration reaches 0
        for (int i = 0; i < ITEM_MAX_SLOTS; i++)
        {
            // Check only if the item is in use
            if (itemInUse[i])
            {
                // Only the itens with a duration of more than 0 can reach this first verification
                // To set item not in use
                // Any other items will use the removal method when called in UseConsumable(int slot)
                if (equippedItems[i].consumableDuration > 0 && 
                    equippedItems[i].consumableModifier.Duration <= 0)
                {
                    itemInUse[i] = false;
                    UpdateSlotShow();
                }
            }
        }
	}
    #endregion

    #region EQUIP ITENS ON SLOTS
    // These are the method used directly by the buttons in the menu
    void Slot1Button()
    {
        SlotButtons(0);
    }
    void Slot2Button()
    {
        SlotButtons(1);
    }
    void Slot3Button()
    {
        SlotButtons(2);
    }
    // This is the method that is used to identify which button used which slot
    // And in what situation
    void SlotButtons(int slot)
    {
        // 1. If we are in the equip/unequip situation
        if (!inGame)
        {
            // 2. We click on the slot when an item is selected
            if (selectedItem != null)
            {
                // If the slot is in use
                if (itemInUse[slot])
                {
                    // do nothing, it that case
                    return;
                }
                else
                {
                    // Equips only into a free slot when an item is waiting; an occupied but idle
                    // slot gets replaced by EquipConsumable.
                    EquipConsumable(selectedItem, slot);
                    selectedItem = null;
                    BorderGlow(false);
                }
            }
            // 3. We click on a slot empty
            // do nothing
        }
        // 2. If we are in game, so, the slots are in use situation
        else
        {
            // 2.1 If we select a slot with an item in it
            if (equippedItems[slot] != null)
            {
                // and use it
                UseConsumable(slot);
            }
            // 2.2 If we select an empty slot
            // do nothing
        }
    }
    // Close Item Slot panel button behavior
    void CloseButton()
    {
        globalsTarget.SendMessage("ShowItemSlots", false);
    }

    public void EquipConsumable(StoreItem item, int slot)
    {
        // Check for wrong slot values
        if (slot < 0 || slot >= ITEM_MAX_SLOTS)
        {
            // Out-of-range slots are logged and ignored.
            Debug.Log("(ItemSlots) Error: Trying to equip an item in an unusable slot(" + slot + ")", this);
            return;
        }

        // An item running in another slot stays there, as a slot in use cannot be changed
        int equippedSlot = FindEquippedSlot(item);
        if (equippedSlot >= 0 && itemInUse[equippedSlot])
            return;

        // Check if slot is filled, so set to default before updating
        if (equippedItems[slot] != null)
        {
            // It the item in slot is in use
            if (itemInUse[slot])
            {
                // Do nothing and just return out
                return;
            }
            else
            {
                // An idle item in the target slot is unequipped first so its modifier and effect
                // are removed.
                UnequipConsumable(slot);
            }
         }

        // Check if this same item is already equipped at another slot
        // We dont allow this
        for (int i = 0; i < ITEM_MAX_SLOTS; i++)
        {
            // The same item cannot sit in two slots, so an earlier copy is removed before
            // assigning.
            if (equippedItems[i] == item)
            {
                // Unequip the idle copy
                UnequipConsumable(i);
            }
        }

        // Assign new item to slot
        equippedItems[slot] = item;

        // Equip new Item
        if (Constants.gameMode != Constants.GAME_MODE.twilight &&
            Constants.gameMode != Constants.GAME_MODE.tournament &&
            Constants.gameMode != Constants.GAME_MODE.daily)
        {
            // In twilight, tournament and daily modes the item is placed in the slot without
            // calling EquipItem or refreshing its buy button.
            equippedItems[slot].EquipItem(slot);
            equippedItems[slot].UpdateBuyButton();
        }

        if (item.type == StoreItem.ItemType.Accessory)
        {
            // Accessories apply their modifier as soon as they are equipped; consumables wait for
            // UseConsumable.
            ActivateModifier(slot);
        }

        // Update Show Slots
        UpdateSlotShow();
    }

    // This is used with only one time clicking, so it automatically will try
    // to equip the item in the closest empty slot
    public void AutoEquipConsumable(StoreItem item)
    {
        // The first emtpy slot to put the item
        int firstEmptySlot = ITEM_MAX_SLOTS;
        // Loop from right to left, so we start with the rightmost slots
        for (int i = ITEM_MAX_SLOTS-1; i >= 0; i--)
        {
            // If this item is already in use
            if (equippedItems[i] == item)
            {
                // Update the border animation and stop here
                BorderGlow(false);
                // Already equipped: stop the glow and leave it where it is.
                return;
            }
            // Mark as the first empty slot found
            if (equippedItems[i] == null)
                firstEmptySlot = i;
        }

        // If we have found a slot empty
        if (firstEmptySlot < ITEM_MAX_SLOTS)
        {
            // Equip in closest available one
            EquipConsumable(item, firstEmptySlot);
            BorderGlow(false);
        }
        else // pop up border glow to alert the player
        {
            // No free slot: the borders glow so the player picks a slot by hand.
            BorderGlow(true);
        }        
    }

    public void UnequipConsumable(int slot)
    {
        if (equippedItems[slot] == null)
        {
            return;
        }
        // Remove accessory modifier
        if (equippedItems[slot].type == StoreItem.ItemType.Accessory)
        {
            // Accessory modifiers were applied on equip, so they must be removed before the slot
            // is cleared.
            RemoveModifier(slot);
        }
        equippedItems[slot].UnEquipItem();
        equippedItems[slot] = null;
        
        // Update Show Slots
        UpdateSlotShow();
    }

    public void SelectConsumable(StoreItem item)
    {
        // Show item slots
        selectedItem = item;
        // Requires a non-null item.
        selectedItemID = selectedItem.itemID;
        globalsTarget.SendMessage("ShowItemSlots", true);

        // Try a one time equip at first empty slot
        AutoEquipConsumable(item);
    }
    #endregion

    #region USE ITENS IN SLOTS
    public void UseConsumable(int slot)
    {
        StoreItem item = equippedItems[slot];
        
        // Only use if quantity is avaliable
        if (item.consumableCurrentQt > 0)
        {
            //  For items with special durarion types and if in use
            if ((item.consumableWholeLevel || item.consumableDuration > 0) && itemInUse[slot])
            {
                // Do nothing, we dont allow item use now, it's already running for its duration
                return;
            }
            else
            {
                // Update usage
                // check for a duration != 0
                if (item.consumableWholeLevel || item.consumableDuration > 0)
                {
                    itemInUse[slot] = true;
                }
                // If its a 0 duration time item, so, instantaneous effect
                // instantaneous is ok
            }

            // Activate effect for every types of items
            ActivateModifier(slot);            
            // Count drops only after the modifier is active; the new count is saved under the
            // item's own key.
            item.consumableCurrentQt--;
            if (item.consumableIsPotion == true)
                ChallengeManager.instance.AddCount(1, 4);
            else 
                ChallengeManager.instance.AddCount(1, 5);
            // Update Saved Values
            PlayerPrefs.SetInt(item.itemQtKey, item.consumableCurrentQt);
        }

	  // Saves even when the quantity was zero and nothing was used.
	  PlayerPrefs.Save();
        
        // Update ItemSlot widget
        UpdateSlotShow();
    }
    #endregion

    #region SLOT UPDATE/MODIFER/EFFECT SHOW
    public void ShowSlots(bool show)
    {
        // Update common data
        if (freeGoldButton == null && 
            Constants.gameMode != Constants.GAME_MODE.twilight && 
            Constants.gameMode != Constants.GAME_MODE.daily)
            freeGoldButton = GameObject.Find("ButtonFreeGemsGold");

        // Change layout depending on usage
        if (show)
        {
            if (freeGoldButton != null)
                freeGoldButton.SetActive(false);

            itemSlotsGrid.SetActive(true);
            closeButton.SetActive(true);
            panelTween.Play(true);
        }
        else
        {
            // Enable free gold button, if not in game
            if (freeGoldButton != null)
                freeGoldButton.SetActive(true);
            panelTween.Play(false);
            BorderGlow(false);
        }
        UpdateSlotShow();
    }
    // This method updates the state of the images on the slot buttons
    // Use it this way and for the right situation
    public void UpdateSlotShow()
    {
        // Loop through all slots update displays
        for (int i = 0; i < ITEM_MAX_SLOTS; i++)
        {
            // Basic state for displays
            equippedItemsQtBg[i].alpha = 0;
            equippedItemsQtLabel[i].text = string.Empty;
            equippedItemsIcons[i].color = colorBlack;

            // If we have any item there
            if (equippedItems[i] != null)
            {
                // To shorter the code line size a bit
                var item = equippedItems[i];
                // Every equipped item ID must have an icon entry, or the lookup throws.
                equippedItemsIcons[i].spriteName = IconDictionary.consumableID_IconsDct[item.itemID];
                // Normal state if the item is there
                equippedItemsIcons[i].color = colorActive;

                // If it's a consumable
                if (item.type == StoreItem.ItemType.Consumable)
                {                    
                    // Only consumables show a quantity; accessories keep the badge hidden.
                    equippedItemsQtBg[i].alpha = 0.7f;
                    equippedItemsQtLabel[i].text = item.consumableCurrentQt.ToString();
                }

                if (inGame)
                {
                    // If already in game, only use in consumables, but in case
                    // if something goes wrong we use this state machine almost verifying
                    // everything! #paranoia
                    if (item.type == StoreItem.ItemType.Consumable)
                    {
                        // If quantity is 0, grey item
                        if (item.consumableCurrentQt <= 0)
                            equippedItemsIcons[i].color = colorGreyed;

                        // If the item is in use  
                        if (itemInUse[i])
                            equippedItemsIcons[i].color = colorGreyed;
                    }
                }
                // Not in game so consumables waiting to equip
                else
                {
                    if (item.type == StoreItem.ItemType.Consumable)
                    {
                        // When in use, change color state to grey, because
                        // we cannot use, only unequip when playing
                        if (itemInUse[i])
                        {
                            equippedItemsIcons[i].color = colorGreyed;
                        }
                    }
                } //End: if (inGame)
            } //End: if (equippedItems[i] != null)
        } //End: for (int i = 0; i < ITEM_MAX_SLOTS; i++)

        // Update Close Button state display
        if (inGame)
        {
            // During play slots can only be used, so closing and glowing are turned off.
            closeButton.SetActive(false);
            BorderGlow(false);
        }
    }

    // This method is called inside the consumables effect, or to update player stats modifiers
    public void ActivateModifier(int slot)
    {
        // Create a clone to be used so the effect do not linger forever in your inventory
        if (equippedItems[slot].type == StoreItem.ItemType.Accessory)
        {
            // Accessories get a new modifier built from item level and duration on each
            // activation, instead of the shared stored one.
            equippedItems[slot].consumableModifier =
                equippedItems[slot].accessoryModifier.TransformToStatModifier(
                    equippedItems[slot].itemLevel,
                    equippedItems[slot].consumableDuration
                );
        }
        else
        {
            // If it's in game, so we want to update modifier duration
            equippedItems[slot].consumableModifier.Duration = equippedItems[slot].consumableDuration;
        }
        // Add modifier to player
        playerStatCtrl.AddModifier(equippedItems[slot].consumableModifier); 
        // Show Effect on player aura
        ActivateEffect(slot);
    }

    public void RemoveModifier(int slot)
    {
        // Remove effect/modifier
        playerStatCtrl.RemoveModifier(equippedItems[slot].consumableModifier);
        // The effect is destroyed at once; a modifier still counting down is removed too.
        RemoveEffect(slot);
    }

    void ActivateEffect(int slot)
    {
        // Activate the effect (Particle effect)
        if (equippedItems[slot].consumableEffect != null)
        {
            // Instantiate effect
            instantiatedEffect[slot] = (GameObject)Instantiate(equippedItems[slot].consumableEffect);

            // Set parent for movement attachment
            instantiatedEffect[slot].transform.parent = playerTarget.transform;

            // Update proper positioning
            instantiatedEffect[slot].transform.localPosition = new Vector3(0, equippedItems[slot].consumableEffectOffsetY, 0);

            // If it's an consumable
            if (equippedItems[slot].type == StoreItem.ItemType.Consumable)
            {
                // If it has a duration
                if (equippedItems[slot].consumableDuration > 0)
                {
                    // Remove effect once its duration has passed
                    RemoveEffect(slot, equippedItems[slot].consumableDuration);
                }
                // If it's an instantaneous effect (0 duration)
                else
                {
                    // Remove effect when finishes
                    RemoveEffect(slot, instantiatedEffect[slot].GetComponent<ParticleSystem>().duration);
                }
            }
        }

        // Play Audio 
        if (equippedItems[slot].consumableAudioEffect != null)
        {
            // We dont need to destroy the object later, because the "oneshot" object
            // is a brand new object and it will be destroyed when done playing
            audio.PlayOneShot(equippedItems[slot].consumableAudioEffect);
        }
    }

    // We set "0" to make the method run with out the optional "timeToRemove"
    void RemoveEffect(int slot)
    {
        // A delay of zero destroys the effect at the end of the current frame.
        RemoveEffect(slot, 0);
    }

    void RemoveEffect(int slot, float timeToRemove)
    {
        // Check if we found the effect previously
        if (instantiatedEffect[slot] != null)
        {
            // Remove Effect
            Destroy(instantiatedEffect[slot], timeToRemove);
        }
    }

    public void BorderGlow(bool play)
    {
        for (int i = 0; i < ITEM_MAX_SLOTS; i++)
        {
            if (play)
            {
                // Plays the glow forward on all three borders at once.
                equippedItemsBorderTween[i].Play(true);
            }
            else
            {
                // Stopping also resets the border colour, since disabling the tween would freeze
                // it mid-glow.
                equippedItemsBorder[i].GetComponent<UISprite>().color = colorActive;
                equippedItemsBorderTween[i].enabled = false;
            }
        }
    }

    public int FindEquippedSlot(StoreItem item)
    {
        for (int i = 0; i < ITEM_MAX_SLOTS; i++)
        {
            if (equippedItems[i] == item)
            {
                return i;
            } 
        }

        // -1 means the item is in no slot.
        return -1;
    }
    #endregion

    #endregion PUBLIC HELPFUL METHODS

}
