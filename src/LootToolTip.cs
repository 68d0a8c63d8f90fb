/*
 * Fills a loot tooltip's title and tip text from a LootInfo, using child Texts looked up in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootToolTip : MonoBehaviour {

	private Text titleTxt;
	private Text tipTxt;

	private void Awake(){
		titleTxt = transform.FindChild("title").GetComponent<Text>();
		tipTxt = transform.FindChild("tip").GetComponent<Text>();
	}

	public void SetupToolTip(LootInfo info){
		titleTxt.text = info.lootName;
		tipTxt.text = info.tooltip;
	}
}
