/// <summary>
/// Names the stat and the two modifier kinds that modifiers carry.
/// </summary>
public enum StatType {
	HEALTH
}

public enum StatModifierType {
	BUFF,
	HEAL_FULL
}
