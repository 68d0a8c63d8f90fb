/*
 * DropLoot parents each copy to this object, sets it up from the table and keeps it in a list;
 * CheckIfAllLootIsGiven reads that list, and DistributeLoot posts ArenaEnd before destroying the
 * manager along with its item children.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays out one Loot item per living hero; its "button" child ('Distribute loot') shows once every
/// item has a hero.
/// </summary>
public class LootManager : MonoBehaviour {

	private EventManager EM;
	public GameObject lootPrefab;
	public LootInfo[] lootTable;
	public float lootSpacing = 120f;

	private GameObject button;
	private List<Loot> loot = new List<Loot>();

	private void Awake(){
		EM = FindObjectOfType<EventManager>();
		button = transform.FindChild("button").gameObject;
		button.SetActive(false);
	}

	public void DropLoot(int count){
		for(int i = 0;i < count;i++){
			GameObject lGO = Instantiate(lootPrefab);
			Transform lTrans = lGO.transform;
			lTrans.SetParent(transform);
			lTrans.localScale = Vector3.one;
			// Centers the row on this object: with count 3 and spacing 120, x comes out -120, 0,
			// 120.
			lTrans.localPosition = new Vector3((i - (count - 1) / 2f) * lootSpacing,0f,0f);

			Loot l = lTrans.GetComponent<Loot>();
			l.SetupLoot(lootTable[i % lootTable.Length]);
			loot.Add(l);
		}
	}

	public void DeactivateButton(){
		button.SetActive(false);
	}

	public void CheckIfAllLootIsGiven(){
		foreach(Loot l in loot){
			// An empty list passes this check, so with no items the button shows at once.
			if(l.currentHero == null)
				return;
		}
		button.SetActive(true);
	}

	public void DistributeLoot(){
		EM.PostNotification(EventType.ArenaEnd,this);
		Destroy(gameObject);
	}
}
