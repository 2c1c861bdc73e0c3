using System;

/// <summary>
/// A change to one stat. A Duration above 0 counts down while it is on the player; 0 lasts until it
/// is removed. Two modifiers are equal when stat, type and amount match, so a rebuilt copy removes
/// the one that was added.
/// </summary>
[Serializable]
public class StatModifier {
	public StatType StatName;
	public StatModifierType ModifierType;
	public float Amount;
	public float Duration;

	public StatModifier(StatType stat, StatModifierType type, float amount, float duration) {
		StatName = stat;
		ModifierType = type;
		Amount = amount;
		Duration = duration;
	}

	public override bool Equals(object obj) {
		StatModifier other = obj as StatModifier;
		return other != null && other.StatName == StatName && other.ModifierType == ModifierType && other.Amount == Amount;
	}

	public override int GetHashCode() {
		return StatName.GetHashCode() ^ ModifierType.GetHashCode() ^ Amount.GetHashCode();
	}
}
