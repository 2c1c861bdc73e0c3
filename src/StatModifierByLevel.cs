using System;

/// <summary>
/// A modifier whose amount grows with the item level: baseAmount at level 0, amountPerLevel more
/// for each level.
/// </summary>
[Serializable]
public class StatModifierByLevel {
	public StatType StatName;
	public StatModifierType ModifierType;
	public float baseAmount;
	public float amountPerLevel;

	public StatModifier TransformToStatModifier(int level, float duration) {
		return new StatModifier(StatName, ModifierType, baseAmount + amountPerLevel * level, duration);
	}
}
