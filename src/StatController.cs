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

	public void RemoveModifier(StatModifier modifier) {
		modifiers.Remove(modifier);
		health = System.Math.Min(health, MaxHealth);
	}

	void Update() {
		foreach (StatModifier m in modifiers.ToArray()) {
			if (m.Duration <= 0)
				continue;
			m.Duration -= Time.deltaTime;
			if (m.Duration <= 0)
				RemoveModifier(m);
		}
	}
}
