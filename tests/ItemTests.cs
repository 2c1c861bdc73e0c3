/*
 * Tests item slots and item buffs. ItemSlotsTests opens a level's store through InStore, which
 * fills the shared fields every test reads, then equips items by sending store clicks and slot
 * button messages, and uses them once Play has started the game. The player's MaxHealth and health
 * show which stat modifiers are on at each step. ItemBuffsTests and ArmorTests build small objects
 * by hand and check how buffs and armor pieces follow enabling, level changes and hits.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemSlotsTests : GameTest
{
	/// <summary>
	/// The icon tint the tests expect on a slot whose item is in use or spent, as opposed to white.
	/// </summary>
	static readonly Color Greyed = new Color(0.2f, 0.2f, 0.2f);
	/// <summary>
	/// Set by InStore, so every ItemSlotsTests test must call it first.
	/// </summary>
	MenuScene menu;
	ItemSlots slots;
	StoreItem potion, strength, fire, ring;
	StatController player;

	/// <summary>The menu with a level started: the store is open and the game paused.</summary>
	void InStore()
	{
		menu = Menu();
		slots = menu.itemSlots.GetComponent<ItemSlots>();
		player = menu.player.GetComponent<StatController>();
		// Loading a level opens the store with the game paused, the state in which store clicks
		// equip items.
		menu.worldGrid.GetComponent<WorldGrid>().LoadLevelButton();
		Frames(1);
		potion = menu.potion;
		ring = menu.ring;
		// Strength and fire are found by the names of their store objects.
		strength = GameObject.Find("02POTION_STRENGTH").GetComponent<StoreItem>();
		fire = GameObject.Find("03ELEMENT_FIRE").GetComponent<StoreItem>();
	}

	void Play()
	{
		menu.store.SendMessage("NextButton");
		menu.store.SendMessage("NextButton");
		Frames(1);
	}

	/// <summary>
	/// True only when every slot border's TweenColor runs, which the tests expect while all slots
	/// are full and an item waits to be placed.
	/// </summary>
	static bool Glowing(ItemSlots slots)
	{
		return slots.equippedItemsBorder.All(b => b.GetComponent<TweenColor>().enabled);
	}

	[Fact]
	public void StoreClicksEquipIntoTheLeftmostFreeSlotAndASlotClickPlacesTheWaitingItem()
	{
		InStore();
		// The slots bar starts off screen at y -100; the first store click opens it, and after 20
		// frames it has slid to the origin.
		Assert.Equal(new Vector3(0, -100, 0), menu.itemSlots.transform.localPosition);
		potion.SendMessage("OnClick");
		Assert.True(slots.closeButton.activeSelf && slots.itemSlotsGrid.activeSelf);
		Frames(20);
		Assert.Equal(Vector3.zero, menu.itemSlots.transform.localPosition);
		Assert.Same(potion, slots.equippedItems[0]);
		Assert.Equal("icon_potion_health", slots.equippedItemsIcons[0].spriteName);
		Assert.Equal("3", slots.equippedItemsQtLabel[0].text);
		Assert.Equal("Equipped", potion.buyButtonLabel.text);

		strength.SendMessage("OnClick");
		fire.SendMessage("OnClick");
		// With slots 1 to 3 taken by potion, strength and fire, the ring has no free slot, so it
		// waits and the borders glow.
		ring.SendMessage("OnClick");
		Assert.Equal(new[] { potion, strength, fire }, slots.equippedItems);
		Assert.True(Glowing(slots));

		// Slot 2 receives the waiting ring in place of strength: strength's saved slot becomes -1,
		// the ring adds 20 to the base 100, and the quantity background hides since the ring has
		// no count.
		slots.SendMessage("Slot2Button");
		Assert.Equal(new[] { potion, ring, fire }, slots.equippedItems);
		Assert.False(Glowing(slots));
		Assert.Equal(-1, PlayerPrefs.GetInt("POTION_STRENGTH_slot"));
		Assert.Equal(120, player.MaxHealth);
		Assert.Equal(0, slots.equippedItemsQtBg[1].alpha);

		// Moving the ring to slot 1 leaves slot 2 empty and keeps MaxHealth at 120, so its
		// modifier is not applied twice; unequipping slot 0 takes it off to 100.
		ring.SendMessage("OnClick");
		slots.SendMessage("Slot1Button");
		Assert.Equal(new[] { ring, null, fire }, slots.equippedItems);
		Assert.Equal(120, player.MaxHealth);
		slots.UnequipConsumable(0);
		Assert.Equal(100, player.MaxHealth);

		slots.SendMessage("CloseButton");
		Frames(20);
		Assert.Equal(new Vector3(0, -100, 0), menu.itemSlots.transform.localPosition);
	}

	[Fact]
	public void SpecialModesPlaceItemsWithoutEquippingThem()
	{
		InStore();
		Constants.gameMode = Constants.GAME_MODE.twilight;
		// In twilight mode the potion is placed in slot 0, but no slot key is saved, so the -5
		// default comes back.
		potion.SendMessage("OnClick");

		Assert.Same(potion, slots.equippedItems[0]);
		Assert.Equal(-5, PlayerPrefs.GetInt("POTION_HEALTH_slot", -5));
	}

	[Fact]
	public void SlotClicksInAGameUseTheItems()
	{
		InStore();
		// A prefab with a 0.5 s particle duration: its instance under the player must be there
		// right after use and gone 30 frames (0.6 s) later.
		GameObject effect = Scenes.Make("Sparkles");
		effect.AddComponent<ParticleSystem>().duration = 0.5f;
		Host.Prefab(effect);
		potion.consumableEffect = effect;
		potion.consumableAudioEffect = new AudioClip();
		potion.SendMessage("OnClick");
		strength.SendMessage("OnClick");
		fire.SendMessage("OnClick");
		Play();
		Assert.False(slots.closeButton.activeSelf);

		// The health potion raises health from 10 to 100, and its count drops from 3 to 2 in both
		// the saved key and the label.
		player.health = 10;
		slots.SendMessage("Slot1Button");
		Assert.Equal(100, player.health);
		Assert.Equal(2, PlayerPrefs.GetInt("01POTION_HEALTH_qt"));
		Assert.Equal("2", slots.equippedItemsQtLabel[0].text);
		Assert.NotNull(menu.player.transform.Find("Sparkles(Clone)"));
		// Using an item plays exactly one sound through the slots' AudioSource.
		Assert.Single(menu.itemSlots.GetComponent<AudioSource>().played);
		Frames(30);
		Assert.Null(menu.player.transform.Find("Sparkles(Clone)"));

		// While paused the ring takes the idle potion's slot. Its modifier equals the strength
		// potion's, and the potion's running out takes only its own off.
		Time.timeScale = 0;
		Frames(1);
		ring.SendMessage("OnClick");
		slots.SendMessage("Slot1Button");
		Time.timeScale = 1;
		Frames(1);
		// Only the ring's 20 is on here; the potion it replaced was idle, so it had no modifier to
		// take off.
		Assert.Equal(120, player.MaxHealth);
		slots.SendMessage("Slot2Button");
		slots.SendMessage("Slot2Button");
		Assert.Equal(1, strength.consumableCurrentQt);
		Assert.Equal(140, player.MaxHealth);
		Assert.Equal(Greyed, slots.equippedItemsIcons[1].color);
		// Eleven one-second frames outlast the strength effect: MaxHealth falls back to 120 and
		// the icon turns white again.
		Frames(11, 1f);
		Assert.Equal(120, player.MaxHealth);
		Assert.Equal(Color.white, slots.equippedItemsIcons[1].color);
		slots.SendMessage("Slot2Button");
		// The next use runs more than 6 seconds but less than 11; afterwards the icon stays grey.
		Frames(6, 1f);
		Assert.Equal(140, player.MaxHealth);
		Frames(5, 1f);
		Assert.Equal(120, player.MaxHealth);
		Assert.Equal(Greyed, slots.equippedItemsIcons[1].color);

		slots.SendMessage("Slot3Button");
		slots.SendMessage("Slot3Button");
		// Using fire twice brings MaxHealth to 125 and leaves challenge counters 4 and 5 at 3 and
		// 1.
		Assert.Equal(125, player.MaxHealth);
		Assert.Equal(3, PlayerPrefs.GetInt("challengeCount4"));
		Assert.Equal(1, PlayerPrefs.GetInt("challengeCount5"));

		// A paused store keeps the running item in its slot, as target or as the item moved; the next game takes its modifier off.
		Time.timeScale = 0;
		Frames(1);
		potion.SendMessage("OnClick");
		slots.SendMessage("Slot3Button");
		// The running fire item keeps slot 3 when the potion is aimed at it, and is not moved when
		// it is the item sent to slot 1.
		Assert.Same(fire, slots.equippedItems[2]);
		fire.SendMessage("OnClick");
		slots.SendMessage("Slot1Button");
		Frames(1);
		Assert.Equal(new[] { ring, strength, fire }, slots.equippedItems);
		// NewGameStarted takes the fire modifier off, dropping MaxHealth from 125 to 120.
		slots.NewGameStarted();
		Assert.Equal(120, player.MaxHealth);
	}
}

public class ItemBuffsTests : GameTest
{
	/// <summary>
	/// Gives the player one health buff of 10 plus 5 per level; after a frame the level-0 buff is
	/// on, so health starts at 110.
	/// </summary>
	static StatController Player(out ItemBuffs buffs)
	{
		GameObject player = Scenes.Make("warrior_opt");
		StatController stats = player.AddComponent<StatController>();
		buffs = Scenes.Make("Buffs").AddComponent<ItemBuffs>();
		buffs.buffsByLevel = new[] { new StatModifierByLevel { StatName = StatType.HEALTH, ModifierType = StatModifierType.BUFF, baseAmount = 10, amountPerLevel = 5 } };
		Frames(1);
		return stats;
	}

	[Fact]
	public void EnabledBuffsScaleWithTheSetLevelHealBeforeALevelAndComeOffWhenDisabled()
	{
		ItemBuffs buffs;
		StatController stats = Player(out buffs);
		Assert.Equal(110, stats.health);
		stats.health = 50;
		buffs.enabled = false;
		// The level is set while disabled, so enabling applies 10 + 5 × 2 = 20: MaxHealth 120, and
		// health 50 is healed to 120 because no level has started.
		buffs.SetItemLevel(2);
		buffs.enabled = true;
		Assert.Equal(120, stats.MaxHealth);
		Assert.Equal(120, stats.health);

		// Disabling takes the 20 off again, and health is brought down with MaxHealth to 100.
		buffs.enabled = false;
		Assert.Equal(100, stats.MaxHealth);
		Assert.Equal(100, stats.health);
	}

	[Fact]
	public void AStartedLevelInAnotherModeGetsNoHeal()
	{
		ItemBuffs buffs;
		StatController stats = Player(out buffs);
		stats.health = 50;
		// With a level started in tournament mode, enabling raises MaxHealth to 110 but leaves
		// health at 50.
		Profile.levelHasStarted = true;
		Constants.gameMode = Constants.GAME_MODE.tournament;
		buffs.enabled = false;
		buffs.enabled = true;
		Assert.Equal(110, stats.MaxHealth);
		Assert.Equal(50, stats.health);

		// In ARENA mode activating the mods heals, with the level still started.
		Constants.gameMode = Constants.GAME_MODE.ARENA;
		buffs.ActivateStatMods(0);
		Assert.Equal(120, stats.health);
	}
}

public class ArmorTests : GameTest
{
	[Fact]
	public void PiecesFollowTheArmorAndFlashOnHit()
	{
		GameObject player = Scenes.Make("Player");
		player.tag = "Player";
		player.AddComponent<StatController>();
		Armor armor = Scenes.Make("Armor", player).AddComponent<Armor>();
		armor.armorPiecesMaterial = new Material();
		armor.armorPiecesHitMaterial = new Material();
		armor.armorPiecesTexture = new Texture2D();
		armor.armorPieces = new[] { Scenes.Make("Helmet", player), Scenes.Make("Chest", player) };
		foreach (GameObject piece in armor.armorPieces)
		{
			piece.AddComponent<MeshRenderer>();
			piece.SetActive(false);
		}
		// After one frame the armor has switched on every piece and set its texture on both the
		// normal and the hit material.
		Frames(1);
		Assert.True(armor.armorPieces.All(p => p.activeSelf));
		Assert.Same(armor.armorPiecesTexture, armor.armorPiecesMaterial.textures[0]);
		Assert.Same(armor.armorPiecesTexture, armor.armorPiecesHitMaterial.textures[0]);

		// A hit swaps every piece to the hit material; six frames later they are back on the
		// normal one.
		armor.SendMessage("HitFlash");
		Assert.True(armor.armorPieces.All(p => p.renderer.material == armor.armorPiecesHitMaterial));
		Frames(6);
		Assert.True(armor.armorPieces.All(p => p.renderer.material == armor.armorPiecesMaterial));

		// Disabling the armor hides all its pieces.
		armor.enabled = false;
		Assert.DoesNotContain(armor.armorPieces, p => p.activeSelf);
	}
}
