using UnityEngine;

/// <summary>
/// Base of Hero and Boss: the cooldown that queues an attack, and damage less armor.
/// </summary>
public abstract class Brawler : MonoBehaviour {

	public bool dead;
	public int health;
	public int armor;
	public int damage;
	public float attackCooldown;
	private float cooldownTime;

	public void AttackCooldown(float t){
		if(dead)
			return;
		cooldownTime += t;
		if(cooldownTime >= attackCooldown){
			cooldownTime -= attackCooldown;
			ArenaManager.AM.brawlersReadyToAttack.Add(this);
		}
	}

	public void Damage(int d){
		if(dead)
			return;
		if(d > armor)
			health -= d - armor;
		if(health <= 0){
			health = 0;
			dead = true;
			OnDeath();
		}
	}

	protected void SetupStats(int h, int a, int d, float cooldown){
		health = h;
		armor = a;
		damage = d;
		attackCooldown = cooldown;
	}

	public abstract void Attack();

	protected abstract void OnDeath();
}
