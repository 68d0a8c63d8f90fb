/*
 * Runs one arena fight as a chain of coroutines. SetupArena fades the background in, spawns one
 * hero per party member and slides each in, then waits for the tutorial manager to call back and
 * show the start button. StartQuest spawns and slides in the boss, starts mana, and begins the
 * Battle/Battling loop: cooldowns tick until some brawler is queued in brawlersReadyToAttack, the
 * first one in the queue attacks, there is a pause of attackTime, and the loop repeats. BossDeath
 * and ArenaEnd events from the EventManager lead to loot, a win screen or the exit slides, and
 * GameOver runs at most once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ArenaManager : MonoBehaviour {

	/// <summary>
	/// Holds the first instance, which is set in Awake. The AM setter is empty, so assignments
	/// through AM are ignored.
	/// </summary>
	private static ArenaManager aM;
	public static ArenaManager AM{
		get{return aM;}
		set{}
	}

	private EventManager EM;
	private PartyManager PM;
	private TutorialManager TM;
	private AudioManager AudioM;

	private Image background;
	public float fadeTime;
	private List<Hero> heroes = new List<Hero>();
	private Boss boss;
	private Transform bossSection;
	private Transform heroSection;

	public GameObject gameOverScreen;
	public GameObject winText;
	public Text gameOverTitle;
	private Quest quest;

	public float bossOutY;
	public float bossInY;
	public float heroOutY;
	public float heroInY;
	public float[] heroesX;

	public GameObject startButtonGO;
	public GameObject PlayerSection;
	public GameObject bossPrefab;
	public GameObject heroPrefab;
	public GameObject lootManagerPrefab;

	/// <summary>
	/// Turn queue. Battling waits while it is empty and serves only index 0, so brawlers attack in
	/// the order they were added.
	/// </summary>
	public List<Brawler> brawlersReadyToAttack = new List<Brawler>();
	public float attackTime = 1f;

	/// <summary>
	/// Set by GameOver so that a later win or loss call does nothing. No shown code resets it.
	/// </summary>
	private bool gameOver;



	private void Awake(){
		// A later instance destroys itself before it looks up any references.
		if(aM != null){
			Destroy(gameObject);
			return;
		}
		aM = this;

		EM = FindObjectOfType<EventManager>();
		PM = FindObjectOfType<PartyManager>();
		TM = FindObjectOfType<TutorialManager>();
		AudioM = FindObjectOfType<AudioManager>();

		background = transform.FindChild("Background").GetComponent<Image>();

		bossSection = transform.FindChild("BossSection");
		heroSection = transform.FindChild("HeroSection");
	}

	// Use this for initialization
	void Start () {
		// Registered in Start, after every Awake has run. OnDestroy removes the same two
		// listeners.
		EM.AddListener(EventType.BossDeath, DropLoot);
		EM.AddListener(EventType.ArenaEnd, OnArenaEnd);
	}

	public void SetupArena(Quest q){
		quest = q;
		// The quest is stored now because StartBattle reads it only after the start button is
		// pressed.
		StartCoroutine(ArenaSequence());
	}

	private IEnumerator ArenaSequence(){ // go through the parties' hero stats
		heroes.Clear();
		brawlersReadyToAttack.Clear();

		yield return StartCoroutine(Fade(true));
		// heroesX needs an entry for every party member. Each hero finishes its 0.5 s slide before
		// the next one spawns, so four heroes take about 2 s.
		for(int i = 0;i < PM.partyMembers.Count;i++){

			GameObject hGO = Instantiate(heroPrefab);
			Transform hTrans = hGO.transform;
			hTrans.SetParent(heroSection);
			hTrans.localScale = Vector3.one;
			hTrans.localPosition = new Vector3(heroesX[i],heroOutY,0f);

			Hero h = hTrans.GetComponent<Hero>();
			h.SetupCharacter(PM.partyMembers[i]);
			heroes.Add(h);

			yield return StartCoroutine(SlideInBrawler(heroInY,hTrans));
		}
		PlayerSection.SetActive(true);
		// Mana stays at zero until StartBattle calls StartMana.
		SpellManager.SM.mana = 0; 
		yield return new WaitForSeconds(1.5f); // wait for mana circle tutorial
		TM.StartQuestTut(ShowStartButton);

	}

	private void ShowStartButton(){
		startButtonGO.SetActive(true);
	}

	/// <summary>
	/// perc is the fraction of time left, and it is flipped for a fade-in. For example, with
	/// fadeTime 2, after 0.5 s perc is 0.75, so a fade-in alpha is 0.25 and a fade-out alpha is
	/// 0.75. A fadeTime of zero skips the loop.
	/// </summary>
	private IEnumerator Fade(bool fadeIn){
		float timeRemaining = fadeTime;

		while(timeRemaining > 0){
			float perc = timeRemaining / fadeTime;

			if(fadeIn)
				perc = 1f - perc;

			background.color = new Color(1f,1f,1f,perc);
			timeRemaining -= Time.deltaTime;

			yield return null;
		}

		// A fade-out finishes by deactivating the whole arena object.
		if(!fadeIn)
			gameObject.SetActive(false);
	}

	/// <summary>
	/// Moves linearly over a fixed 0.5 s from the current y to yPos. For example, from -400 to 0,
	/// after 0.25 s perc is 0.5 and y is -200. A slide-in snaps to yPos at the end, while a
	/// slide-out destroys the object instead.
	/// </summary>
	private IEnumerator SlideInBrawler(float yPos, Transform brawlerTrans, bool slideIn = true){
		float startY = brawlerTrans.localPosition.y;
		float xPos = brawlerTrans.localPosition.x;

		float timeRemaining = 0.5f;
		while(timeRemaining > 0){
			float perc = timeRemaining / 0.5f;

			float y = startY * perc + yPos * (1f-perc);
			brawlerTrans.localPosition = new Vector3(xPos,y,0f);

			timeRemaining -= Time.deltaTime;
			yield return null;
		}
		if(slideIn){
			brawlerTrans.localPosition = new Vector3(xPos,yPos,0f);
		}else{
			Destroy(brawlerTrans.gameObject);
		}
	}

	public void StartQuest(){
		AudioM.PlayClip("SkillSelect");
		startButtonGO.SetActive(false);
		StartCoroutine(StartBattle());
	}

	private IEnumerator StartBattle(){
		GameObject bGO = Instantiate(bossPrefab);
		Transform bTrans = bGO.transform;
		bTrans.SetParent(bossSection);
		bTrans.localScale = Vector3.one;
		bTrans.localPosition = new Vector3(0f,bossOutY,0f);

		boss = bTrans.GetComponent<Boss>();
		boss.SetupBoss(quest);

		if(quest.bossName == "Ahhhhhh!"){
			AudioM.PlayClip("OgreYell");
		}

		yield return StartCoroutine(SlideInBrawler(bossInY,bTrans));
		yield return new WaitForSeconds(1.5f);

		SpellManager.SM.StartMana();
		Battle();
	}

	/// <summary>
	/// Starts one Battling round, and only if the boss and at least one hero are alive. Returning
	/// inside the loop keeps it to a single coroutine rather than one per living hero. Battling
	/// calls Battle again, which forms the loop.
	/// </summary>
	public void Battle(){
		if(boss.dead)
			return;
		foreach(Hero h in heroes){
			if(!h.dead){
				StartCoroutine(Battling());
				return;
			}
		}
	}

	private IEnumerator Battling(){
		// Cooldowns advance by frame time only while the queue is empty. During an attack and the
		// attackTime wait they are paused.
		while(brawlersReadyToAttack.Count == 0){
			float t = Time.deltaTime;
			boss.AttackCooldown(t);
			foreach(Hero h in heroes){
				h.AttackCooldown(t);
			}
			yield return null;
		}

		Brawler attacker = brawlersReadyToAttack[0];

		// If the boss is dead, the attacker stays queued and the next Battle call stops the loop.
		if(boss != null && !boss.dead){
			brawlersReadyToAttack.RemoveAt(0);
			attacker.Attack();
		}
		yield return new WaitForSeconds(attackTime);
		Battle();
	}

	public void HeroAttack(int damage, bool male){
		boss.Damage(damage);
		if(male){
			AudioM.PlayClip("MaleAttack");
		}else{
			AudioM.PlayClip("FemaleAttack");
		}
	}

	public void BossAttack(int damage){
		AudioM.PlayHit();
		// Keeps living heroes sorted by armor, highest first, inserting each before the first hero
		// with less armor. For armors 3, 5, 3 in hero order this gives 5, then the first 3, then
		// the second 3, so ties keep their original order.
		List<Hero> orderedByArmor = new List<Hero>();
		foreach(Hero h in heroes){
			if(h.dead)
				continue;
			int index = orderedByArmor.Count;
			for(int i = 0;i < orderedByArmor.Count;i++){
				if(h.armor > orderedByArmor[i].armor){
					index = i;
					break;
				}
			}
			orderedByArmor.Insert(index,h);
		}

		switch(boss.targeting){
		case Targeting.AoE:
			foreach(Hero h in orderedByArmor){
				h.Damage(damage);
			}
			break;
		case Targeting.MostArmor:
			orderedByArmor[0].Damage(damage);
			break;
		case Targeting.Random:
			// The integer Random.Range excludes its upper bound, so any living hero can be picked.
			orderedByArmor[Random.Range(0,orderedByArmor.Count)].Damage(damage);
			break;
		}
	}

	/// <summary>
	/// On BossDeath, either ends the game as a win or hands ShowLoot to the tutorial manager to
	/// call later.
	/// </summary>
	private void DropLoot(EventType eventType, Component sender, object param){
		if(QuestManager.QM.level == QuestManager.QM.quests.Length){
			GameOver(true);
			return; // game's over if this is the last quest
		}
		TM.OnArenaEnd(ShowLoot);
	}

	private void ClearToolTips(){
		SpellToolTip[] toolTips = FindObjectsOfType<SpellToolTip>();
		// Destroys every SpellToolTip in the scene before loot is shown.
		for(int i = toolTips.Length - 1;i >= 0;i--){
			Destroy(toolTips[i].gameObject);
		}
	}

	private void ShowLoot(){
		AudioM.PlayClip("LootDrop");
		ClearToolTips();
		PlayerSection.SetActive(false);

		GameObject lmGO = Instantiate(lootManagerPrefab);
		Transform lmTrans = lmGO.transform;
		lmTrans.SetParent(transform);
		lmTrans.localPosition = Vector3.zero;
		lmTrans.localScale = Vector3.one;

		LootManager LM = lmTrans.GetComponent<LootManager>();
		int heroesAlive = 0;
		foreach(Hero h in heroes){
			if(!h.dead)
				heroesAlive++;
		}
		// The LootManager receives the count of living heroes.
		LM.DropLoot(heroesAlive);

	}

	public void OnArenaEnd(EventType eventType, Component sender, object param){
		// Each slide-out coroutine already holds its transform, so the lists can be cleared right
		// away.
		for(int i = heroes.Count - 1; i >= 0;i--){
			StartCoroutine(SlideInBrawler(heroOutY, heroes[i].transform,false));
		}

		StartCoroutine(Fade(false));
		EM.PostNotification(EventType.LevelStart,this);
		heroes.Clear();
		brawlersReadyToAttack.Clear();
	}

	public void HeroDeath(Hero hero){
		AudioM.PlayClip("Death");
		// Removes the dead hero from the queue so it doesn't take a turn. The game is lost only
		// when every hero is dead while the boss still lives.
		if(brawlersReadyToAttack.Contains(hero)){
			brawlersReadyToAttack.Remove(hero);
		}
		foreach(Hero h in heroes){
			if(!h.dead)
				return;
		}
		if(!boss.dead){
			GameOver(false);
		}
	}

	private void GameOver(bool win){
		if(gameOver){
			return;
		}
		gameOver = true;
		// Stops Battling and any running slides or fades before the exit slides start.
		StopAllCoroutines();
		if(boss!=null)
			boss.Die();
		for(int i = heroes.Count - 1; i >= 0;i--){
			if(heroes[i]!=null)
			StartCoroutine(SlideInBrawler(heroOutY, heroes[i].transform,false));
		}
		PlayerSection.SetActive(false);
		if(win){
			AudioM.PlayClip("Victory");
		}else{
			AudioM.PlayClip("GameOver");
		}
		StartCoroutine(ShowGameOverScreen(win));
	}

	private IEnumerator ShowGameOverScreen(bool win){
		// The 3 s delay outlasts the 0.5 s hero slide-outs.
		yield return new WaitForSeconds(3f);
		gameOverScreen.SetActive(true);
		if(win){
			gameOverTitle.text = "Congratulations!";
			winText.SetActive(true);
		}else{
			gameOverTitle.text = "GAME OVER";
			winText.SetActive(false);
		}
	}

	private void OnDestroy(){
		// A second instance is destroyed in Awake before it finds the event manager.
		if(EM == null)
			return;
		EM.RemoveListener(EventType.BossDeath, DropLoot);
		EM.RemoveListener(EventType.ArenaEnd, OnArenaEnd);
	}

}
