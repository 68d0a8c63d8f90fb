/*
 * Hero copies name, stats and male flag from a Character; attacks send damage and that flag to
 * ArenaManager, which also handles its death.
 */
using UnityEngine;

public class Hero : Brawler {

	public bool male;
	public Loot holdingLoot;

	public void SetupCharacter(Character c){
		name = c.characterName;
		SetupStats(c.health,c.armor,c.damage,c.attackCooldown);
		male = c.male;
	}

	public override void Attack(){
		ArenaManager.AM.HeroAttack(damage,male);
	}

	// The dead hero stays in place.
	protected override void OnDeath(){
		ArenaManager.AM.HeroDeath(this);
	}
}
