/*
 * The LevelStart listener, added in Start after Awake has found EventManager, empties both lists;
 * AddPartyMember posts HeroesFound when the list reaches partySize.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Tonight's party and the matches on cooldown; both are cleared when the next night starts.
/// </summary>
public class PartyManager : MonoBehaviour {

	private EventManager EM;
	public int partySize;
	public List<Character> partyMembers = new List<Character>();
	public List<Character> matchesOnCooldown = new List<Character>();

	private void Awake(){
		EM = FindObjectOfType<EventManager>();
	}

	void Start () {
		EM.AddListener(EventType.LevelStart, OnLevelStart);
	}

	private void OnLevelStart(EventType eventType, Component sender, object param){
		partyMembers.Clear();
		matchesOnCooldown.Clear();
	}

	public void AddPartyMember(Character c){
		partyMembers.Add(c);
		// Equality, not at-least, so members added beyond partySize post nothing more.
		if(partyMembers.Count == partySize)
			EM.PostNotification(EventType.HeroesFound,this);
	}

	public void PlaceMatchOnCooldown(Character c){
		matchesOnCooldown.Add(c);
	}

	public void PickupPhone(){
		EM.PostNotification(EventType.PickupPhone,this);
	}
}
