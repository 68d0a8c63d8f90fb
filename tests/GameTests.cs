/*
 * Drives the game entirely through typed commands passed to Program.Act, then checks both the
 * console text and the scene's objects. Console.Out is pointed at a StringWriter, and Said reads
 * and empties it, so every Play returns only what was printed during its own commands. xUnit makes
 * a new instance for each test, so each one gets a freshly built scene and a fresh writer. ToArena
 * and FirstFight chain the opening moves: two replies, a wait past the reply delay, the door, the
 * heroes' entry, then two dismissed windows and a 30 s fight.
 */
using UnityEngine;
using System;
using System.IO;
using System.Linq;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

/// <summary>
/// One test for each part of the game, each on a new scene, played with the typed actions of the
/// example. The tests of this class run one after another, as they share the stand-in's scene and
/// the console.
/// </summary>
public class GameTests {

	/// <summary>
	/// Collects everything the game writes to the console until Said empties it.
	/// </summary>
	private StringWriter output = new StringWriter();

	public GameTests(){
		Console.SetOut(output);
		Scene.Build();
		// Advances the newly built scene by 0.1 s before any command is typed.
		Host.Run(0.1f);
	}

	private string Play(params string[] lines){
		foreach(string line in lines)
			Program.Act(line);
		return Said();
	}

	private string Said(){
		string said = output.ToString();
		// Clearing here keeps each result to new text, so a DoesNotContain check cannot be fooled
		// by earlier output.
		output.GetStringBuilder().Clear();
		return said;
	}

	// Ana and Bo join, the door opens the arena and its heroes have slid in.
	private void ToArena(string first = "reply Ana 1", string second = "reply Bo 2"){
		// 3.1 s is just past the 3 s delay before a reply takes effect, so both heroes are in the
		// party before the door is used.
		Play(first, second, "wait 3.1", "door", "wait 4");
	}

	private string FirstFight(){
		ToArena();
		// The two gotit commands close the arena's tutorial windows, which is what makes the start
		// button appear.
		return Play("gotit", "gotit", "start", "wait 30");
	}

	[Fact]
	public void ArenaSetsUpThePartyThenTheStartButton(){
		ToArena();
		Hero[] heroes = Object.FindObjectsOfType<Hero>();
		Assert.Equal(new[]{ "Ana", "Bo" }, heroes.Select(h => h.name));
		for(int i = 0;i < heroes.Length;i++)
			Assert.Equal(new Vector3(ArenaManager.AM.heroesX[i], ArenaManager.AM.heroInY, 0f), heroes[i].transform.localPosition);
		Assert.True(ArenaManager.AM.PlayerSection.activeSelf);
		Assert.Equal(0f, SpellManager.SM.mana);
		Assert.False(ArenaManager.AM.startButtonGO.activeSelf);
		Play("gotit", "gotit");
		Assert.True(ArenaManager.AM.startButtonGO.activeSelf);
	}

	[Fact]
	public void BattleEndsInLootVictoryOrGameOver(){
		string fight = FirstFight();
		Assert.Contains("OgreYell", fight);
		Assert.Contains("MaleAttack", fight);
		Assert.Contains("FemaleAttack", fight);
		Assert.Contains("sound: Hit", fight);
		Assert.Null(Object.FindObjectOfType<Boss>());
		Assert.True(SpellManager.SM.mana > 0f);
		Play("gotit", "gotit");
		Assert.Equal(2, Object.FindObjectsOfType<Loot>().Length);

		// The last quest: no arena tutorial on night two, and the boss's death wins the game.
		Play("drag 1 -100 -100", "drag 2 100 -100", "distribute", "wait 3");
		ToArena("reply Ana 1", "reply Bo 2");
		// On the second night the start button is shown at once because no arena tutorial appears.
		Assert.True(ArenaManager.AM.startButtonGO.activeSelf);
		string won = Play("start", "wait 60");
		Assert.Contains("Victory", won);
		Assert.DoesNotContain("OgreYell", won);
		Assert.Equal("Congratulations!", ArenaManager.AM.gameOverTitle.text);
		Assert.True(ArenaManager.AM.winText.activeSelf);

		// A weak party: Cy by Tonight Only, Dex by a Seduce that works.
		Scene.Build();
		Host.Run(0.1f);
		// Fixing the seed makes Dex's Seduce succeed, so the weak party is the same on every run.
		Random.InitState(1);
		ToArena("reply Cy 2", "reply Dex 2");
		Assert.Equal(2, Object.FindObjectsOfType<Hero>().Length);
		string lost = Play("gotit", "gotit", "start", "wait 30");
		Assert.Contains("GameOver", lost);
		Assert.Equal("GAME OVER", ArenaManager.AM.gameOverTitle.text);
		Assert.False(ArenaManager.AM.winText.activeSelf);
		Assert.Empty(Object.FindObjectsOfType<Hero>());
	}

	[Fact]
	public void BossHitsByTargetingLessArmor(){
		ToArena();
		Play("gotit", "gotit", "start");
		Hero ana = Object.FindObjectsOfType<Hero>()[0];
		Hero bo = Object.FindObjectsOfType<Hero>()[1];
		Boss boss = Object.FindObjectOfType<Boss>();
		bo.armor = 10;
		boss.targeting = Targeting.MostArmor;
		ArenaManager.AM.BossAttack(30);
		// Damage is the attack less the target's armor: Bo, with armor 10, takes 30 − 10 = 20 and
		// drops from 300 to 280, while Ana is untouched.
		Assert.Equal((300, 280), (ana.health, bo.health));
		bo.armor = 5;
		ArenaManager.AM.BossAttack(30);
		// Ana loses 25 here, so her armor works out to 5, and this tie with Bo's 5 goes to her.
		Assert.Equal((275, 280), (ana.health, bo.health));
		boss.targeting = Targeting.AoE;
		ArenaManager.AM.BossAttack(30);
		// AoE hits both heroes for 25.
		Assert.Equal((250, 255), (ana.health, bo.health));
		ana.dead = true;
		ArenaManager.AM.BossAttack(30);
		boss.targeting = Targeting.Random;
		ArenaManager.AM.BossAttack(30);
		// Dead Ana is passed over by both AoE and Random, so Bo alone takes 25 twice and goes from
		// 255 to 205.
		Assert.Equal((250, 205), (ana.health, bo.health));
	}

	[Fact]
	public void LootGoesToOneLivingHeroEachThenClosesTheArena(){
		Play("reply Cy 1", "wait 3.1");
		FirstFight();
		Play("gotit", "gotit");
		string hover = Play("hover 1");
		Assert.Contains("> Health Potion", hover);
		Assert.Contains("> Heals 50 health", hover);
		Play("unhover 1");
		Assert.Null(Object.FindObjectOfType<LootToolTip>());

		Play("drag 1 400 400");
		// A drop away from every hero sends the loot back to its slot at -60.
		Assert.Equal(new Vector3(-60f, 0f, 0f), Object.FindObjectsOfType<Loot>()[0].transform.position);
		string given = Play("drag 1 -100 -100");
		Assert.Contains("GiveLoot ", given);
		// The Distribute prompt stays hidden while any loot remains ungiven.
		Assert.DoesNotContain("Distribute loot", given);
		Loot second = Object.FindObjectsOfType<Loot>()[1];
		// A hero who already holds a loot refuses a second one, and the loot returns to 60.
		Assert.Contains("GiveLootFail", Play("drag 2 -100 -100"));
		Assert.Equal(new Vector3(60f, 0f, 0f), second.transform.position);
		Hero bo = Object.FindObjectsOfType<Hero>()[1];
		bo.dead = true;
		// A dead hero cannot receive loot either.
		Assert.Contains("GiveLootFail", Play("drag 2 100 -100"));
		Assert.Equal(new Vector3(60f, 0f, 0f), second.transform.position);
		bo.dead = false;
		Assert.Contains("> Distribute loot", Play("drag 2 100 -100"));

		Play("distribute", "wait 1.5");
		// After distributing and waiting 1.5 s, the arena closes, the heroes are removed, the
		// level rises to 2, and the party and cooldown lists are emptied.
		Assert.False(QuestManager.QM.arena.activeSelf);
		Assert.Empty(Object.FindObjectsOfType<Hero>());
		Assert.Equal(2, QuestManager.QM.level);
		Assert.Empty(Object.FindObjectOfType<PartyManager>().partyMembers);
		Assert.Empty(Object.FindObjectOfType<PartyManager>().matchesOnCooldown);
	}

	[Fact]
	public void ChatRepliesChangeTrustCooldownAndParty(){
		Random.InitState(1);
		// Seed 1 fixes which opening line Ana's chat picks.
		Assert.StartsWith("Ana: I had a really nice time the other night", Play("chat Ana"));
		string bo = Play("chat Bo");
		Assert.Contains("1. <b>Charm</b> Gain 1 trust", bo);
		Assert.Contains("2. <b>Flaunt</b> Take on tonight's quest, but lose 1 trust", bo);
		Assert.Contains("3. <b>Send Dirk Pic</b>", bo);
		// Eve offers only the Dirk Pic reply; removing \r lets the check pass with either newline
		// style.
		Assert.StartsWith("Eve: \n1. <b>Send Dirk Pic</b>", Play("chat Eve").Replace("\r", ""));

		Random.InitState(2);
		// Seed 2 makes this Seduce fail.
		Assert.Contains("Dex was not seduced", Play("reply Dex 2"));

		// Each reply's effect comes 3 s later.
		PartyManager PM = Object.FindObjectOfType<PartyManager>();
		int found = 0;
		Object.FindObjectOfType<EventManager>().AddListener(EventType.HeroesFound, (t, s, p) => found++);
		Random.InitState(1);
		// Each row gives a reply, then the trust that results from a starting trust of 2, then
		// whether the character joins the party or goes on cooldown, e.g. Charm raises 2 to 3 and
		// adds a cooldown, while Flaunt drops it to 1 and joins.
		var effects = new (Response reply, int trust, bool party, bool cooldown)[]{
			(Response.Seduce, 0, true, false), (Response.Ignore, 1, false, true), (Response.Charm, 3, false, true), (Response.BootyCall, 0, true, false),
			(Response.Flaunt, 1, true, false), (Response.Chill, 2, true, false), (Response.DirkPic, 0, false, false)
		};
		foreach(var e in effects){
			Character c = new Character{ trust = 2 };
			ChatManager.CM.InitiateResponse(e.reply, c, (self, answer, confirmation) => {});
			Host.Run(2.9f);
			Assert.Equal(2, c.trust);
			// The change shows up only between 2.9 s and 3.1 s after the reply.
			Host.Run(0.2f);
			Assert.Equal((e.trust, e.party, e.cooldown), (c.trust, PM.partyMembers.Contains(c), PM.matchesOnCooldown.Contains(c)));
		}
		// Across all seven replies, HeroesFound is posted exactly once.
		Assert.Equal(1, found);
	}

	[Fact]
	public void TutorialWindowsFollowTheEvening(){
		string levelStart = Play("wait 2");
		Assert.Contains("alone on a Thursday night", levelStart);
		// The opening window has no Got it button.
		Assert.DoesNotContain("Got it", levelStart);
		string questPickup = Play("questlog");
		Assert.Contains("New Quest!", questPickup);
		Assert.Contains("> Got it", questPickup);
		Assert.Contains("grab your iStone", Play("gotit"));
		Assert.Contains("stats of available heroes", Play("phone"));
		Assert.Contains("below your standards", Play("gotit"));
		Assert.Contains("quest page as a reference", Play("gotit"));
		Assert.Contains("full party", Play("reply Ana 1", "reply Bo 2", "wait 3.1"));
		Play("door");
		Assert.Null(Object.FindObjectOfType<TutorialWindow>());

		Assert.Contains("attack automatically", Play("wait 4"));
		Assert.Contains("casualties", Play("gotit", "gotit", "start", "wait 30"));
		Assert.Contains("Each quest rewards loot", Play("gotit"));
		Assert.Contains("Another night, another quest", Play("gotit", "drag 1 -100 -100", "drag 2 100 -100", "distribute", "wait 2"));
	}

	[Fact]
	public void PauseStopsTheGamesTime(){
		// While paused, 3 s pass without the window that otherwise appears after 2 s.
		Play("pause", "wait 3");
		Assert.Null(Object.FindObjectOfType<TutorialWindow>());
		Play("resume", "wait 2");
		Assert.NotNull(Object.FindObjectOfType<TutorialWindow>());
		Assert.Null(Object.FindObjectOfType<PauseMenu>());
		Play("exit");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void AudioPlaysNamedClipsOnTheirSources(){
		AudioManager.AM.clips[0].volume = 0.8f;
		AudioManager.AM.PlayClip("SkillSelect");
		Assert.Equal("sound: SkillSelect at 0.8", Said().Trim());
		AudioManager.AM.PlayClip("Victory", true);
		// Passing true stops the music first, and Victory plays at its own volume of 0.5.
		Assert.Equal("sound: Music stops\nsound: Victory at 0.5", Said().Trim().Replace("\r", ""));
		AudioManager.AM.PlayClip("Nope");
		Assert.Equal("error: Clip Nope not found", Said().Trim());
		AudioManager.AM.PlayHit();
		// PlayHit chooses one of the three hit clips at 0.25.
		Assert.Matches("^sound: Hit[123] at 0.25$", Said().Trim());
	}

	[Fact]
	public void EventsReachTheirListenersInOrderUntilRemoved(){
		EventManager EM = Object.FindObjectOfType<EventManager>();
		string heard = "";
		OnEvent first = (t, s, p) => heard += "1" + p;
		EM.AddListener(EventType.ArenaEnd, first);
		EM.AddListener(EventType.ArenaEnd, (t, s, p) => heard += "2" + p);
		EM.AddListener(EventType.BossDeath, (t, s, p) => heard += "boss");
		EM.PostNotification(EventType.ArenaEnd, null, "x");
		EM.RemoveListener(EventType.ArenaEnd, first);
		EM.PostNotification(EventType.ArenaEnd, null, "y");
		// Listeners run in the order they were added, a removal affects only later posts, and the
		// BossDeath listener never hears ArenaEnd.
		Assert.Equal("1x2x2y", heard);
	}
}
