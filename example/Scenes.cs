// The host's part: builds the game's two scenes with the objects their scripts look up, as Unity would
// load them from the scene files that are not here. No game logic lives here.
using UnityEngine;

/// <summary>
/// The menu scene's objects that the run drives afterwards: worldGrid, levelGrid and store are read
/// by Program, and potion and ring are kept from the store build.
/// </summary>
public class MenuScene
{
	public GameObject camera, dungeon, bossRoom, exitRoom, worldGrid, levelGrid, popUp, tutorial, itemSlots, store, player, freeGold;
	public StoreItem potion, ring;
}

public static class Scenes
{
	/// <summary>
	/// A null parent leaves the object at the scene root. Names matter, because scripts find
	/// objects by name, such as "ItemSlots" in Globals and StoreItem.
	/// </summary>
	public static GameObject Make(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Returns the added component rather than the object. A null parent gives a root object, as
	/// for the selected world's labels.
	/// </summary>
	static T Label<T>(string name, GameObject parent) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	/// <summary>The first scene: InitPlugins with its intro and loading objects.</summary>
	public static InitPlugins Startup()
	{
		InitPlugins init = Make("InitPlugins").AddComponent<InitPlugins>();
		init.intro = Make("Intro", init.gameObject);
		init.loading = Make("Loading", init.gameObject);
		// Only the loading object starts inactive; the intro is left active.
		init.loading.SetActive(false);
		return init;
	}

	/// <summary>"menu_new": the world and level select, the store, the item slots and the dungeon.</summary>
	public static MenuScene Menu()
	{
		MenuScene s = new MenuScene();
		// Each enemy is registered under "Prefabs/" plus its name. Globals.PreloadBoss loads a
		// boss from that same path, so "BossLich" there needs "Prefabs/BossLich" here.
		foreach (string enemy in new[] { "Skeleton", "Bat", "Orc", "Ghost", "BossSkeleton", "BossOrc", "BossLich" })
			Host.Prefab(Make(enemy), "Prefabs/" + enemy);

		s.camera = Make("_Main Camera");
		// The "MainCamera" tag is what Unity's Camera.main looks for.
		s.camera.tag = "MainCamera";
		s.camera.AddComponent<Camera>();
		Globals globals = s.camera.AddComponent<Globals>();
		ChallengeManager challenge = s.camera.AddComponent<ChallengeManager>();
		// CheckProgress reads "challengeCount4", so after AddCount(1, 4) three times the goal of 3
		// is met. It then pays 100 gold once, remembered under "STR_CHALLENGE_USE_POTIONS".
		challenge.challengeType = 4;
		challenge.goal = 3;
		challenge.rewardGold = 100;
		challenge.descriptionKey = "STR_CHALLENGE_USE_POTIONS";
		Make("_MapCamera").transform.position = new Vector3(0, 50, 0);
		Make("BackButtonHandler").AddComponent<BackButtonHandler>();

		s.player = Make("Player");
		// The "Player" tag and the StatController are what receive the potions' modifiers.
		s.player.tag = "Player";
		s.player.AddComponent<StatController>();
		s.player.AddComponent<Collider>();

		// The dungeon, its rooms and the teleport in the exit room.
		s.dungeon = Make("Dungeon");
		DungeonManager dm = s.dungeon.AddComponent<DungeonManager>();
		coDungeonImplementorDinky implementor = s.dungeon.AddComponent<coDungeonImplementorDinky>();
		s.dungeon.AddComponent<csRuntimeGenerator>();
		dm.worldsTextAsset = new TextAsset[3];
		for (int i = 0; i < 3; i++)
			dm.worldsTextAsset[i] = (TextAsset)Resources.Load("Worlds/world_00" + i, typeof(TextAsset));
		s.exitRoom = Make("ExitRoom");
		s.bossRoom = Make("BossRoom");
		s.bossRoom.transform.position = new Vector3(100, 0, 0);
		// With the boss room at x 100, the spawn point sits at (100, 1, 5) in the world.
		Make("PlayerSpawnPoint", s.bossRoom).transform.localPosition = new Vector3(0, 1, 5);
		dm.exitRooms = new[] { s.exitRoom };
		dm.bossRooms = new[] { s.bossRoom };
		// The implementor gets the same two rooms as DungeonManager.
		// csRuntimeGenerator.GenerateRuntimeDungeon activates exactly these.
		implementor.Exit = s.exitRoom;
		implementor.BossRoom = s.bossRoom;
		GameObject fade = Make("ScreenFade");
		fade.AddComponent<UISprite>();
		// The fade takes 0.5 seconds, and it starts inactive like the rooms.
		fade.AddComponent<TweenColor>().duration = 0.5f;
		fade.SetActive(false);
		// As a child of the exit room, the teleport stays inactive until generation activates that
		// room.
		GameObject teleport = Make("BossTeleport", s.exitRoom);
		teleport.AddComponent<Collider>();
		teleport.AddComponent<BossTeleport>().screenFade = fade;
		s.exitRoom.SetActive(false);
		// Both rooms stay off until GenerateRuntimeDungeon turns them on.
		s.bossRoom.SetActive(false);

		// The popup, the tutorial and the main menu.
		s.popUp = Make("PopUp");
		PopUp popUp = s.popUp.AddComponent<PopUp>();
		popUp.titleLabel = Label<UILabel>("Title", s.popUp);
		popUp.descriptionLabel = Label<UILabel>("Description", s.popUp);
		popUp.okButton = Make("ButtonOK", s.popUp);
		popUp.yesButton = Make("ButtonYes", s.popUp);
		popUp.noButton = Make("ButtonNo", s.popUp);
		popUp.cancelButton = Make("ButtonCancel", s.popUp);
		// No, Cancel and OK are tagged "BackButton"; Yes is left untagged.
		popUp.noButton.tag = popUp.cancelButton.tag = popUp.okButton.tag = "BackButton";
		foreach (GameObject button in new[] { popUp.okButton, popUp.yesButton, popUp.noButton, popUp.cancelButton })
		{
			UIButtonMessage message = button.AddComponent<UIButtonMessage>();
			message.target = s.popUp;
			// Yes sends "Confirm" to the popup, and the other three send "OnDismiss".
			message.functionName = button == popUp.yesButton ? "Confirm" : "OnDismiss";
		}
		s.tutorial = Make("Tutorial");
		TutorialController tutorial = s.tutorial.AddComponent<TutorialController>();
		tutorial.label = Label<UILabel>("Label", s.tutorial);
		// The panel is the label's own object, so when ShowTutorial activates the panel, the text
		// appears. It starts hidden.
		tutorial.panel = tutorial.label.gameObject;
		tutorial.panel.SetActive(false);
		GameObject menu = Make("MainMenu");
		MainMenu mainMenu = menu.AddComponent<MainMenu>();
		// MainMenu's non-public debugButton field is set through reflection to a DebugButton child
		// of the menu.
		typeof(MainMenu).GetField("debugButton", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(mainMenu, Make("DebugButton", menu));
		Make("TapjoyManager").AddComponent<TapJoy>();
		s.freeGold = Make("ButtonFreeGoldVungle");
		s.freeGold.AddComponent<FreeGoldButton>();

		// World select: the card prefab, the world grid in its draggable panel, the level grid.
		GameObject panel = Make("WorldPanel");
		panel.AddComponent<UIDraggablePanel>();
		s.worldGrid = Make("WorldGrid", panel);
		s.worldGrid.AddComponent<UIGrid>();
		WorldGrid grid = s.worldGrid.AddComponent<WorldGrid>();
		// grid.grid points at the WorldGrid's own object inside the draggable panel.
		grid.grid = s.worldGrid;
		grid.selectedWorldName = Label<UILabel>("SelectedWorldName", null);
		grid.selectedWorld3StarsReq = Label<UILabel>("ThreeStarsReq", null);
		GameObject card = Make("WorldCard");
		WorldCard2 worldCard = card.AddComponent<WorldCard2>();
		Label<UILabel>("label_world_name", Make("Card", card));
		worldCard.background = Label<UISprite>("Background", card).gameObject;
		worldCard.border = Make("Border", card);
		worldCard.lockedSprite = Label<UISprite>("Locked", card);
		worldCard.lockedText = Label<UILabel>("LockedText", card);
		worldCard.starSprite = Label<UISprite>("Star", card);
		worldCard.lockedBar = Label<UISprite>("LockedBar", card);
		worldCard.totalStarsLabel = Label<UILabel>("TotalStars", card);
		Host.Prefab(card);
		grid.card = card;
		s.levelGrid = Make("LevelGrid");
		s.levelGrid.AddComponent<UIGrid>();
		// The "0" prefix keeps the level number as the parent name's second character only while i
		// is a single digit, which MAX_LEVELS 8 keeps. LevelButton2 parses Substring(1, 1) minus
		// 1, so "03.levelButton_03" selects level index 2.
		for (int i = 1; i <= Constants.MAX_LEVELS; i++)
		{
			GameObject button = Make("Button", Make("0" + i + ".levelButton_0" + i, s.levelGrid));
			button.AddComponent<UISprite>();
			LevelButton2 level = button.AddComponent<LevelButton2>();
			level.worldGrid = grid;
			// These fill the three entries of LevelButton.stars, which AddStars enables up to the
			// star count.
			for (int star = 0; star < 3; star++)
				level.stars[star] = Label<UISprite>("Star" + star, button);
		}

		BuildItemSlots(s);
		// BuildStore takes globals so it can set globals.store.
		BuildStore(s, globals);
		return s;
	}

	static void BuildItemSlots(MenuScene s)
	{
		s.itemSlots = Make("ItemSlots");
		s.itemSlots.AddComponent<AudioSource>();
		// The slots slide from y -100 up to 0 in 0.25 seconds.
		TweenPosition tween = s.itemSlots.AddComponent<TweenPosition>();
		tween.from = new Vector3(0, -100, 0);
		tween.to = Vector3.zero;
		tween.duration = 0.25f;
		ItemSlots slots = s.itemSlots.AddComponent<ItemSlots>();
		slots.itemSlotsGrid = Make("SlotsGrid", s.itemSlots);
		slots.closeButton = Make("CloseButton", s.itemSlots);
		// Slots are named Slot1 onward, while their icon, count, background and border go into
		// index i of each ItemSlots array.
		for (int i = 0; i < ItemSlots.ITEM_MAX_SLOTS; i++)
		{
			GameObject slot = Make("Slot" + (i + 1), slots.itemSlotsGrid);
			slots.equippedItemsIcons[i] = Label<UISprite>("Icon", slot);
			slots.equippedItemsQtLabel[i] = Label<UILabel>("Qt", slot);
			slots.equippedItemsQtBg[i] = Label<UISprite>("QtBg", slot);
			slots.equippedItemsBorder[i] = Make("Border", slot);
			slots.equippedItemsBorder[i].AddComponent<UISprite>();
			TweenColor glow = slots.equippedItemsBorder[i].AddComponent<TweenColor>();
			// Each border's glow tweens toward an orange-gold colour.
			glow.to = new Color(1, 0.8f, 0.2f);
		}
	}

	/// <summary>
	/// The object name and itemQtKey keep the ordering prefix. For "01POTION_HEALTH" the key is
	/// "01POTION_HEALTH_qt", while callers then reset itemID without the prefix.
	/// </summary>
	static StoreItem Item(GameObject parent, string id, StoreItem.ItemType type, int quantity)
	{
		StoreItem item = Make(id, parent).AddComponent<StoreItem>();
		item.itemID = id;
		item.itemQtKey = id + "_qt";
		item.type = type;
		item.consumableCurrentQt = quantity;
		item.buyButtonLabel = Label<UILabel>("BuyLabel", item.gameObject);
		return item;
	}

	static void BuildStore(MenuScene s, Globals globals)
	{
		s.store = Make("Store");
		Store store = s.store.AddComponent<Store>();
		// ShowStore and ResumeGame in Globals toggle this object and the time scale.
		globals.store = s.store;
		store.itemStore = Make("ItemStore", s.store);
		store.skillStore = Make("SkillStore", s.store);
		store.skillStore.AddComponent<StoreSkill>().detailSkillPanel = Make("SkillDetail", store.skillStore);
		// The skill detail panel stays hidden until ShowDetailSkillPanel.
		store.skillStore.GetComponent<StoreSkill>().detailSkillPanel.SetActive(false);
		store.buttonsGrid = Make("ButtonsGrid", s.store).transform;
		store.buttonsGrid.gameObject.AddComponent<UIGrid>();
		GameObject[] buttons = new GameObject[9];
		string[] names = { "ButtonShop", "ButtonSkills", "ButtonPotions", "ButtonElements", "ButtonArmor", "ButtonWeapons", "ButtonPermanentEquipment", "ButtonCurrency", "ButtonGems" };
		for (int i = 0; i < names.Length; i++)
		{
			buttons[i] = Make(names[i], store.buttonsGrid.gameObject);
			buttons[i].AddComponent<UISprite>();
			// UIButtonState.SetEnable colours the UISprite on the same object, so each button
			// needs both components.
			buttons[i].AddComponent<UIButtonState>();
		}
		store.ButtonShop = buttons[0];
		store.ButtonSkills = buttons[1];
		store.ButtonPotions = buttons[2];
		store.ButtonElements = buttons[3];
		store.ButtonArmor = buttons[4];
		store.ButtonWeapons = buttons[5];
		store.ButtonPermanentEquipment = buttons[6];
		store.ButtonCurrency = buttons[7];
		store.ButtonGems = buttons[8];
		store.freeGoldButton = Make("ButtonFreeGemsGold", store.buttonsGrid.gameObject);
		store.freeGemButton = Make("ButtonFreeGems", store.buttonsGrid.gameObject);
		store.backButton = Make("ButtonBack", s.store);
		store.backButton.tag = "BackButton";
		store.fadeRight = Label<UIAnchor>("FadeRight", s.store).gameObject;
		store.fadeLeft = Label<UIAnchor>("FadeLeft", s.store).gameObject;
		// An empty HUD list leaves nothing to hide while the store is open.
		store.inGameHUD = new GameObject[0];

		// The item page: its scrolling panel, and the items in name order, potions first.
		GameObject items = Make("01PanelItems", store.itemStore);
		items.AddComponent<UIPanel>();
		StoreScroll scroll = items.AddComponent<StoreScroll>();
		store.itemsGrid = Make("ItemsGrid", items).AddComponent<UIGrid>();
		GameObject list = store.itemsGrid.gameObject;
		s.potion = Item(list, "01POTION_HEALTH", StoreItem.ItemType.Consumable, 3);
		// Unprefixed ids match IconDictionary keys and give slot keys such as
		// "POTION_HEALTH_slot".
		s.potion.itemID = "POTION_HEALTH";
		s.potion.consumableIsPotion = true;
		// HEAL_FULL is not stored: StatController.AddModifier refills health to MaxHealth.
		s.potion.consumableModifier = new StatModifier(StatType.HEALTH, StatModifierType.HEAL_FULL, 0, 0);
		StoreItem strength = Item(list, "02POTION_STRENGTH", StoreItem.ItemType.Consumable, 2);
		strength.itemID = "POTION_STRENGTH";
		strength.consumableIsPotion = true;
		strength.consumableDuration = 10;
		// While it lasts this raises MaxHealth from 100 to 120. StatController.Update drops it
		// after 10 seconds.
		strength.consumableModifier = new StatModifier(StatType.HEALTH, StatModifierType.BUFF, 20, 10);
		StoreItem fire = Item(list, "03ELEMENT_FIRE", StoreItem.ItemType.Consumable, 1);
		fire.itemID = "ELEMENT_FIRE";
		fire.consumableWholeLevel = true;
		// A Duration of 0 never counts down, so this buff stays until it is removed.
		fire.consumableModifier = new StatModifier(StatType.HEALTH, StatModifierType.BUFF, 5, 0);
		s.ring = Item(list, "04RING_HEALTH", StoreItem.ItemType.Accessory, 1);
		s.ring.itemID = "RING_HEALTH";
		s.ring.itemLevel = 2;
		// At item level 2, TransformToStatModifier gives 10 + 5 × 2 = 20 health.
		s.ring.accessoryModifier = new StatModifierByLevel { StatName = StatType.HEALTH, ModifierType = StatModifierType.BUFF, baseAmount = 10, amountPerLevel = 5 };
		GameObject gold = Make("05GOLD_PACK", list);
		GameObject gems = Make("06GEM_PACK", list);
		store.notInPlayphone = new[] { gems };
		scroll.firstPotion = s.potion.transform;
		scroll.firstElement = fire.transform;
		// The ring is the only accessory, so the weapon, armor and permanent categories all snap
		// to it.
		scroll.firstWeapon = scroll.firstArmor = scroll.firstPermanentItem = s.ring.transform;
		scroll.firstGold = gold.transform;
		scroll.firstGem = gems.transform;
		// Repositioning after every item is added sets the localPosition.x values that StoreScroll
		// negates when it snaps.
		store.itemsGrid.Reposition();
		// Globals.ShowStore reactivates the store and sets the time scale to 0.
		s.store.SetActive(false);
	}
}
