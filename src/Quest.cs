/// <summary>
/// Boss settings for one quest: name, combat stats and targeting.
/// </summary>
[System.Serializable]
public class Quest {
	public string bossName;

	public int health;
	public int armor;
	public int damage;
	public float attackCooldown;
	public Targeting targeting;
}
