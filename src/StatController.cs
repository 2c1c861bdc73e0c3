using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's stats: BUFF modifiers on HEALTH raise the maximum health, HEAL_FULL refills health to
/// that maximum, and timed modifiers drop out when their Duration has counted down to 0.
/// </summary>
public class StatController : MonoBehaviour {
	public float baseHealth = 100;
	public float health = 100;
	List<StatModifier> modifiers = new List<StatModifier>();

	public float MaxHealth {
		get {
			float max = baseHealth;
			foreach (StatModifier m in modifiers)
				if (m.StatName == StatType.HEALTH && m.ModifierType == StatModifierType.BUFF)
					max += m.Amount;
			return max;
		}
	}

	public void AddModifier(StatModifier modifier) {
		if (modifier.ModifierType == StatModifierType.HEAL_FULL)
			health = MaxHealth;
		else
			modifiers.Add(modifier);
	}

	/// <summary>Removes the first modifier equal to this one, as a rebuilt copy is.</summary>
	public void RemoveModifier(StatModifier modifier) {
		RemoveAt(modifiers.IndexOf(modifier));
	}

	void RemoveAt(int index) {
		if (index >= 0)
			modifiers.RemoveAt(index);
		health = System.Math.Min(health, MaxHealth);
	}

	// An expired modifier is removed itself, so an equal one that lasts stays.
	void Update() {
		for (int i = modifiers.Count - 1; i >= 0; i--) {
			StatModifier m = modifiers[i];
			if (m.Duration <= 0)
				continue;
			m.Duration -= Time.deltaTime;
			if (m.Duration <= 0)
				RemoveAt(i);
		}
	}
}
