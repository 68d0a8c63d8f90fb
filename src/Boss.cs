/*
 * Boss takes name, stats and targeting from a Quest; its attacks go to ArenaManager, and death
 * destroys it, then posts BossDeath.
 */
using UnityEngine;

public class Boss : Brawler {

	private EventManager EM;
	public Targeting targeting;

	private void Awake(){
		EM = FindObjectOfType<EventManager>();
	}

	public void SetupBoss(Quest q){
		name = q.bossName;
		SetupStats(q.health,q.armor,q.damage,q.attackCooldown);
		targeting = q.targeting;
	}

	public override void Attack(){
		ArenaManager.AM.BossAttack(damage);
	}

	protected override void OnDeath(){
		Die();
		EM.PostNotification(EventType.BossDeath,this);
	}

	public void Die(){
		dead = true;
		Destroy(gameObject);
	}
}
