/// <summary>
/// Serializable match record: name, trust, male flag and combat stats.
/// </summary>
[System.Serializable]
public class Character {
	public string characterName;
	public int trust;

	public int health;
	public int armor;
	public int damage;
	public float attackCooldown;
	public bool male;
}
