/// <summary>
/// Ways a boss picks targets: all, most armor, or random.
/// </summary>
public enum Targeting {
	AoE,
	MostArmor,
	Random
}
