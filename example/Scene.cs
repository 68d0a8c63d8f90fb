/*
 * Build goes in a fixed order: reset the host, fill matches, make an inactive prefab holder and an
 * inactive canvas, add each manager under the canvas and set its fields, then switch the canvas
 * on. AddComponent runs Awake only on objects active in the hierarchy, so no script wakes before
 * its fields are set. Prefab scripts wake only when Instantiate makes an active copy.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The host's part: builds in code the scene that the engine's editor would hold, with the
/// inspector values the scripts read. Prefabs sit under the inactive "Prefabs" holder; the art is
/// blank placeholders.
/// </summary>
public static class Scene {

	/// <summary>
	/// Program prints these names and looks a match up by characterName; trust indexes
	/// ChatManager's response tables.
	/// </summary>
	public static List<Character> matches;
	/// <summary>
	/// Kept so Program can instantiate a pause menu and call ExitButton on the prefab's own
	/// PauseMenu.
	/// </summary>
	public static GameObject pauseMenuPrefab;

	public static void Build(){
		// Destroys every root left by an earlier Build, so a second Build does not double the
		// scene.
		Host.Reset();
		// Arguments run name, trust, male, health, armor, damage, cooldown; Ana has trust 4, 300
		// health, 5 armor and deals 40 every second.
		matches = new List<Character>{
			Match("Ana",4,false,300,5,40,1f),
			Match("Bo",3,true,300,5,40,1f),
			Match("Cy",2,false,40,0,5,2f),
			Match("Dex",1,true,40,0,5,2f),
			Match("Eve",0,false,60,1,10,1.5f)
		};

		Transform prefabs = new GameObject("Prefabs").transform;
		prefabs.gameObject.SetActive(false);
		// The whole scene sits on the canvas, which wakes every script at once when it turns on.
		GameObject canvas = new GameObject("Canvas");
		canvas.SetActive(false);
		canvas.AddComponent<Canvas>();

		Make("EventManager",canvas.transform).AddComponent<EventManager>();

		AudioManager audio = Make("Audio",canvas.transform).AddComponent<AudioManager>();
		audio.musicPlayer = Make("Music",audio.transform).AddComponent<AudioSource>();
		string[] clipNames = { "SkillSelect", "OgreYell", "MaleAttack", "FemaleAttack", "LootDrop", "Death", "Victory", "GameOver", "GiveLootFail", "GiveLoot", "BossKill", "TutorialWindow" };
		audio.clips = new Clipperino[clipNames.Length];
		for(int i = 0;i < clipNames.Length;i++)
			audio.clips[i] = new Clipperino{ clipName = clipNames[i], clip = new AudioClip{ name = clipNames[i] }, volume = 0.5f };
		audio.hitClips = new AudioClip[]{ new AudioClip{ name = "Hit1" }, new AudioClip{ name = "Hit2" }, new AudioClip{ name = "Hit3" } };

		// TutorialWindow.Awake looks these two children up by name, and Program's gotit acts only
		// while the button child is active.
		GameObject window = Make("TutorialWindow",prefabs);
		Label("text",window.transform,"");
		Label("button",window.transform,"Got it");
		window.AddComponent<TutorialWindow>();
		TutorialManager TM = Make("TutorialManager",canvas.transform).AddComponent<TutorialManager>();
		TM.windowPrefab = window;
		TM.canvasTrans = canvas.transform;

		Make("ChatManager",canvas.transform).AddComponent<ChatManager>();
		// With partySize 2, PartyManager posts HeroesFound when the second member joins.
		Make("PartyManager",canvas.transform).AddComponent<PartyManager>().partySize = 2;
		Make("SpellManager",canvas.transform).AddComponent<SpellManager>();

		GameObject arena = Make("Arena",canvas.transform);
		// Stays asleep when the canvas turns on, because SetActive only reaches children whose own
		// flag is on; QuestManager.LeaveRoom switches it on.
		arena.SetActive(false);
		ArenaManager AM = arena.AddComponent<ArenaManager>();
		Make("Background",arena.transform).AddComponent<Image>();
		Make("BossSection",arena.transform);
		Make("HeroSection",arena.transform);
		AM.fadeTime = 1f;
		AM.bossOutY = 400f;
		AM.bossInY = 100f;
		AM.heroOutY = -400f;
		AM.heroInY = -100f;
		AM.heroesX = new float[]{ -100f, 100f };
		AM.PlayerSection = Label("PlayerSection",arena.transform,"Skills and mana").gameObject;
		AM.PlayerSection.SetActive(false);
		// Hidden at first; Program's start verb acts only while this object is active.
		AM.startButtonGO = Label("StartButton",arena.transform,"Start quest").gameObject;
		AM.startButtonGO.SetActive(false);
		AM.gameOverScreen = Make("GameOverScreen",arena.transform);
		AM.gameOverScreen.SetActive(false);
		AM.gameOverTitle = Label("Title",AM.gameOverScreen.transform,"");
		AM.winText = Label("WinText",AM.gameOverScreen.transform,"Every quest is done. The realm is safe!").gameObject;
		AM.heroPrefab = Make("Hero",prefabs);
		AM.heroPrefab.AddComponent<Hero>();
		AM.bossPrefab = Make("Boss",prefabs);
		AM.bossPrefab.AddComponent<Boss>();

		GameObject toolTip = Make("LootToolTip",prefabs);
		Label("title",toolTip.transform,"");
		Label("tip",toolTip.transform,"");
		toolTip.AddComponent<LootToolTip>();
		GameObject loot = Make("Loot",prefabs);
		Make("image",loot.transform).AddComponent<Image>();
		loot.AddComponent<Loot>().tooltipPrefab = toolTip;
		AM.lootManagerPrefab = Make("LootManager",prefabs);
		// LootManager.Awake finds this child by the name button and hides it.
		Label("button",AM.lootManagerPrefab.transform,"Distribute loot");
		LootManager LM = AM.lootManagerPrefab.AddComponent<LootManager>();
		LM.lootPrefab = loot;
		// DropLoot picks entries by index modulo two, so a third item is a Health Potion again.
		LM.lootTable = new LootInfo[]{
			new LootInfo{ lootName = "Health Potion", tooltip = "Heals 50 health", potSprite = new Sprite{ name = "red pot" } },
			new LootInfo{ lootName = "Mana Potion", tooltip = "Restores 30 mana", potSprite = new Sprite{ name = "blue pot" } }
		};

		// The menu is itself a Text, so an instance puts its line on screen for Program to print.
		pauseMenuPrefab = Label("PauseMenu",prefabs,"Paused: resume or exit").gameObject;
		pauseMenuPrefab.AddComponent<PauseMenu>();

		QuestManager QM = Make("QuestManager",canvas.transform).AddComponent<QuestManager>();
		QM.arena = arena;
		// LeaveRoom reads quests[level - 1], so level 1 meets the first boss and level 2 the
		// Dragon.
		QM.quests = new Quest[]{
			new Quest{ bossName = "Ahhhhhh!", health = 200, armor = 5, damage = 30, attackCooldown = 2f, targeting = Targeting.MostArmor },
			new Quest{ bossName = "Dragon", health = 300, armor = 10, damage = 25, attackCooldown = 2.5f, targeting = Targeting.AoE }
		};

		canvas.SetActive(true);
	}

	private static Character Match(string n, int trust, bool male, int health, int armor, int damage, float cooldown){
		return new Character{ characterName = n, trust = trust, male = male, health = health, armor = armor, damage = damage, attackCooldown = cooldown };
	}

	private static GameObject Make(string n, Transform parent){
		GameObject go = new GameObject(n);
		go.transform.SetParent(parent);
		return go;
	}

	private static Text Label(string n, Transform parent, string text){
		Text t = Make(n,parent).AddComponent<Text>();
		t.text = text;
		return t;
	}
}
