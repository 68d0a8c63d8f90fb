/*
 * A draggable loot item inside a LootManager that follows the mouse while dragged. On release, the
 * first Hero within the scaled dropRadius receives it; otherwise it snaps back to its start
 * position. Hero and Loot point at each other through holdingLoot and currentHero: Drop sets both
 * and asks the LootManager to check, and StartDrag clears both. A tooltip shows on hover and after
 * a successful drop.
 */
using UnityEngine;
using UnityEngine.UI;

public class Loot : MonoBehaviour {

	public GameObject tooltipPrefab;
	private GameObject currentTooltip;

	public LootInfo info;

	private Image potImg;

	private bool dragging;
	private Vector3 anchor;

	public Hero currentHero;

	private LootManager LM;

	private Canvas canvas;

	/// <summary>
	/// Given in canvas units and multiplied by scaleFactor. At a scale of 2 this is 170.
	/// </summary>
	private float dropRadius = 85f;

	private void Awake(){

		potImg = transform.FindChild("image").GetComponent<Image>();

	}

	// Use this for initialization
	void Start () {
		// Captured on the first frame so that failed drops return here.
		anchor = transform.position;
		canvas = FindObjectOfType<Canvas>();
	}
	
	// Update is called once per frame
	void Update () {

		if(dragging){
			transform.position = Input.mousePosition;
		}

	}

	public void SetupLoot(LootInfo l){
		info = l;
		potImg.sprite = info.potSprite;
		// The item must already be parented under the LootManager when this runs.
		LM = transform.parent.GetComponent<LootManager>();
	}

	private void CreateTooltip(){
		
		currentTooltip = Instantiate(tooltipPrefab);
		Transform ttTrans = currentTooltip.transform;
		ttTrans.SetParent(transform.parent);
		ttTrans.localScale = Vector3.one;

		ttTrans.position = transform.position + new Vector3(0f,75f,0f) * canvas.scaleFactor;
		ttTrans.GetComponent<LootToolTip>().SetupToolTip(info);
	}

	public void HoverOn(){
		CreateTooltip();

	}

	public void HoverOff(){
		Destroy(currentTooltip);

	}


	public void StartDrag(){
		LM.DeactivateButton();
		dragging = true;
		Destroy(currentTooltip);
		// Picking up a given item frees that hero to receive another one.
		if(currentHero != null){
			currentHero.holdingLoot = null;
			currentHero = null;
		}
	}

	public void EndDrag(){
		dragging = false;

		// The first hero in range takes the drop; if none is in range the item returns to its anchor.
		Hero[] heroes = FindObjectsOfType<Hero>();
		foreach(Hero h in heroes){
			float heroDist = Vector3.Distance(transform.position, h.transform.position);
			if(heroDist <= dropRadius * canvas.scaleFactor){
				Drop(h);
				return;
			}
		}
		ReturnToAnchor();
	}

	private void ReturnToAnchor(){
		transform.position = anchor;
	}

	public void Drop(Hero h){
		if(!CanGiveHero(h)){
			ReturnToAnchor();
			AudioManager.AM.PlayClip("GiveLootFail");
			return;
		}
		AudioManager.AM.PlayClip("GiveLoot");
		currentHero = h;
		h.holdingLoot = this;
		LM.CheckIfAllLootIsGiven();

		transform.position = h.transform.position;
		CreateTooltip();
	}

	/// <summary>
	/// A hero holds at most one item and must be alive.
	/// </summary>
	private bool CanGiveHero(Hero h){
		if(h.holdingLoot != null)
			return false;
		if(h.dead)
			return false;
		return true;
	}

}
