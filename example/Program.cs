using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

/// <summary>
/// The host's part and the program's start: builds the scene, then turns each typed line into the
/// call that the player's click would make.
/// </summary>
public static class Program {

	const string verbs = "verbs: wait S, look, questlog, phone, chat NAME, reply NAME N, gotit, door, start, hover N, unhover N, drag N X Y, distribute, pause, resume, exit";

	public static void Main(){
		Scene.Build();
		Host.Run(0.1f);
		Console.WriteLine("A quiet Thursday night in your room. Your matches: " + string.Join(", ", Scene.matches.Select(m => m.characterName)) + "\n" + verbs);
		string line;
		while(!Application.quitRequested && (line = Console.ReadLine()) != null){
			try{
				Act(line);
			}catch(Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is InvalidOperationException){
				Console.WriteLine(verbs);
			}
		}
	}

	/// <summary>
	/// One typed action; it prints what the stand-in prints and every text that it brings on screen.
	/// </summary>
	public static void Act(string line){
		List<(Text, string)> before = Texts();
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string verb = w.Length > 0 ? w[0] : "";
		// A click comes in a frame of its own: what the last one made has started, and the game
		// goes on from the click in the frame after.
		bool click = verb != "wait" && verb != "look";
		if(click)
			Host.Frame();
		switch(verb){
		case "wait": Host.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
		case "look": Console.Write(Host.Screen()); break;
		case "questlog": QuestManager.QM.PickupQuest(); break;
		case "phone": UnityEngine.Object.FindObjectOfType<PartyManager>().PickupPhone(); break;
		case "door": QuestManager.QM.LeaveRoom(); break;
		case "chat": Chat(Match(w[1])); break;
		case "reply": Reply(Match(w[1]), int.Parse(w[2])); break;
		case "gotit": if(Shown(UnityEngine.Object.FindObjectOfType<TutorialWindow>())) TutorialManager.TM.GotIt(); break;
		case "start": if(ArenaManager.AM != null && ArenaManager.AM.startButtonGO.activeInHierarchy) ArenaManager.AM.StartQuest(); break;
		case "hover": Item(w[1]).HoverOn(); break;
		case "unhover": Item(w[1]).HoverOff(); break;
		case "drag":
			Loot l = Item(w[1]);
			l.StartDrag();
			Input.mousePosition = new Vector3(float.Parse(w[2], CultureInfo.InvariantCulture), float.Parse(w[3], CultureInfo.InvariantCulture), 0f);
			Host.Frame();
			l.EndDrag();
			break;
		case "distribute":
			LootManager LM = UnityEngine.Object.FindObjectOfType<LootManager>();
			if(Shown(LM)) LM.DistributeLoot();
			break;
		case "pause": UnityEngine.Object.Instantiate(Scene.pauseMenuPrefab); break;
		case "resume": Menu().ResumeButton(); break;
		case "exit": Scene.pauseMenuPrefab.GetComponent<PauseMenu>().ExitButton(); break;
		default: Console.WriteLine(verbs); break;
		}
		if(click)
			Host.Frame();
		foreach((Text, string) t in Texts())
			if(!before.Contains(t))
				Console.WriteLine("> " + t.Item2);
	}

	static List<(Text, string)> Texts(){
		return UnityEngine.Object.FindObjectsOfType<Text>().Where(t => !string.IsNullOrEmpty(t.text)).Select(t => (t, t.text)).ToList();
	}

	// A match in tonight's party or on cooldown is not in the phone's list tonight.
	static Character Match(string n){
		PartyManager PM = UnityEngine.Object.FindObjectOfType<PartyManager>();
		Character c = Scene.matches.First(m => m.characterName == n);
		if(PM.partyMembers.Contains(c) || PM.matchesOnCooldown.Contains(c)){
			Console.WriteLine(n + " is busy tonight");
			return null;
		}
		return c;
	}

	static void Chat(Character c){
		if(c == null)
			return;
		Console.WriteLine(c.characterName + ": " + ChatManager.CM.InitalMessage(c.trust));
		Response[] options = ChatManager.CM.responseByTrust[c.trust];
		for(int i = 0;i < options.Length;i++)
			Console.WriteLine((i + 1) + ". " + ChatManager.CM.OptionString(options[i]));
	}

	static void Reply(Character c, int n){
		if(c == null)
			return;
		ChatManager.CM.InitiateResponse(ChatManager.CM.responseByTrust[c.trust][n - 1], c, (self, answer, confirmation) =>
			Console.WriteLine("You: " + self + "\n" + c.characterName + ": " + answer + "\n" + confirmation));
	}

	static Loot Item(string n){
		return UnityEngine.Object.FindObjectsOfType<Loot>()[int.Parse(n) - 1];
	}

	static PauseMenu Menu(){
		PauseMenu menu = UnityEngine.Object.FindObjectOfType<PauseMenu>();
		if(menu == null)
			throw new InvalidOperationException("not paused");
		return menu;
	}

	static bool Shown(Component c){
		return c != null && c.transform.FindChild("button").gameObject.activeInHierarchy;
	}
}
