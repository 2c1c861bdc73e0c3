/*
 * Applies an item's level-scaled stat modifiers to the player's StatController while the component
 * is enabled, and removes them when it is disabled.
 */
using UnityEngine;

public class ItemBuffs : MonoBehaviour {
	public GameObject thePlayer;
	public StatModifier[] buffs;
	public StatModifierByLevel[] buffsByLevel;
	public StatController statController;
	public int currentLevel = 0;

	void Awake()
	{
		// Falls back to the inspector-assigned thePlayer when no warrior_opt object exists.
		if(GameObject.Find("warrior_opt") != null)
		{
			thePlayer = GameObject.Find("warrior_opt");
		}

		statController = thePlayer.GetComponent<StatController>();
		if(statController != null)
		{
		}
	}

	public void SetItemLevel(int level)
	{
		// Stores the level only; modifiers already applied keep their old level until the next
		// disable and enable.
		currentLevel = level;
	}

	// The buffs are on the player while the component is enabled, at the level last set.
	void OnEnable()
	{
		ActivateStatMods(currentLevel);
	}
	
	void OnDisable()
	{
		DeactivateStatMods(currentLevel);
	}

	public void ActivateStatMods(int level)
	{
		foreach(StatModifierByLevel buff in buffsByLevel)
		{			
			statController.AddModifier(buff.TransformToStatModifier(level, 0));

			// Before a level starts, or in dungeon, boss and arena modes, a health buff also adds
			// a HEAL_FULL modifier with the same amount.
			if(!Profile.levelHasStarted || Constants.gameMode == Constants.GAME_MODE.DUNGEON || Constants.gameMode == Constants.GAME_MODE.BOSS || Constants.gameMode == Constants.GAME_MODE.ARENA)
			{
				if(buff.ModifierType == StatModifierType.BUFF && buff.StatName == StatType.HEALTH)
				{
					statController.AddModifier(new StatModifier(StatType.HEALTH, StatModifierType.HEAL_FULL, buff.TransformToStatModifier(level, 0).Amount, 0));
				}
			}
		}
	}

	public void DeactivateStatMods(int level)
	{
		foreach(StatModifierByLevel buff in buffsByLevel)
		{
			statController.RemoveModifier(buff.TransformToStatModifier(level, 0));
		}
	}
}
