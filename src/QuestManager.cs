using UnityEngine;
using System.Collections;

/// <summary>
/// Singleton; level is the number of the current quest, counting from 1.
/// </summary>
public class QuestManager : MonoBehaviour {

	private static QuestManager qM;
	public static QuestManager QM{
		get{return qM;}
		set{}
	}

	private EventManager EM;
	public Quest[] quests;
	public int level;
	public GameObject arena;

	private void Awake(){
		if(qM != null){
			Destroy(gameObject);
			return;
		}
		qM = this;

		EM = FindObjectOfType<EventManager>();
	}

	void Start () {
		EM.AddListener(EventType.LevelStart, OnLevelStart);
		StartCoroutine(FirstLevel());
	}

	// Waits a frame, so that every script has started and listens.
	private IEnumerator FirstLevel(){
		yield return null;
		EM.PostNotification(EventType.LevelStart,this);
	}

	private void OnLevelStart(EventType eventType, Component sender, object param){
		level++;
	}

	public void PickupQuest(){
		EM.PostNotification(EventType.QuestPickup,this);
	}

	public void LeaveRoom(){
		EM.PostNotification(EventType.LevelEnd,this);
		arena.SetActive(true);
		ArenaManager.AM.SetupArena(quests[level - 1]);
	}
}
